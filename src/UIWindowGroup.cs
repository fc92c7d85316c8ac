/*
 * Drives a list of animated windows together, passing Show and Hide to each one and reporting
 * their combined visibility and animation state. An optional start mode shows or hides the whole
 * group once, after a frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIWindowGroup : MonoBehaviour
{
    public enum StartMode
    {
        None,
        Show,
        Hide,
    }
    [SerializeField]
    private List<UIAnimatedWindow> windows;
    [SerializeField]
    private StartMode startMode;

    public bool IsVisible
    {
        // Every window must be visible; an empty list counts as visible, since 0 equals 0.
        get { return windows.Count(w => w.IsVisible) == windows.Count; }
    }

    public bool IsAnyVisible
    {
        // Any returns false for an empty list, so the group is then not visible by this measure.
        get { return windows.Any(w => w.IsVisible); }
    }

    public bool IsAnimating
    {
        get { return windows.Count(w => w.IsAnimating) == windows.Count; }
    }

    public bool IsAnyAnimating
    {
        get { return windows.Any(w => w.IsAnimating); }
    }
    
    // --------------------------------------------------------------------------------------------

    private IEnumerator Start()
    {
        // wait for other windows to start up!
        yield return new WaitForEndOfFrame();

        // This runs after waiting for the end of the frame, so it normally overrides the initial
        // state each window set in its own Start.
        switch (startMode)
        {
            case StartMode.Show:
                Show();
                break;
            case StartMode.Hide:
                Hide();
                break;
            case StartMode.None:
                break;
        }
    }

    public virtual void Show()
    {
        windows.ForEach(w =>
                {
                    w.Show();
                });
    }

    public virtual void Show(float animTime)
    {
        windows.ForEach(w =>
                {
                    // The group overload only sets the animation time; the delay is always 0 for
                    // each window.
                    w.Show(animTime, 0);
                });
    }

    public virtual void Hide()
    {
        windows.ForEach(w =>
                {
                    w.Hide();
                });
    }

    public virtual void Hide(float animTime)
    {
        windows.ForEach(w =>
                {
                    w.Hide(animTime, 0);
                });
    }
}
