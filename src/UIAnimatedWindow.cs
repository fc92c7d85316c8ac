/*
 * Extends the basic window so that the enabled UIWindowEffect components on the same GameObject
 * play the show and hide. Show and Hide start every effect forward or in reverse and count the
 * OnComplete callbacks. Only when the last one reports does effect_OnComplete set visibility,
 * restore colliders and raise the completion handlers. Colliders under target are switched off
 * while hiding and set back to their recorded defaults on show. Widget-list changes are forwarded
 * to OnWidgetListUpdated listeners.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIAnimatedWindow : UIWindow
{
    public enum StartType
    {
        Fast,
        Animated
    }

    public delegate void DataUpdateHandler(UIAnimatedWindow sender, List<UIWidget> widgets, bool forceUpdate);
    public event DataUpdateHandler OnWidgetListUpdated;

    [SerializeField]
    private StartType startMode;

    [SerializeField]
    protected EaseType ease;

    [SerializeField]
    protected bool realTime;

    [SerializeField]
    protected float delay;

    [SerializeField]
    protected float animTime = 1f;

    [SerializeField]
    private bool preserveColliders = true;

    private List<UIWindowEffect> effects;
    private int finishedEffects;
    protected bool isAnimating;
    protected List<UIWidget> widgets;
    protected List<Collider> colliders;

    /// <summary>
    /// Holds each collider's enabled state from when it was first recorded, so a show restores a
    /// collider that was meant to be off rather than enabling it.
    /// </summary>
    private Dictionary<Collider, bool> defaultColliderStates = new Dictionary<Collider, bool>();

    public float Delay
    {
        get { return delay; }
    }

    public float AnimTime
    {
        get { return animTime; }
    }

    public EaseType Ease
    {
        get { return ease; }
    }

    public bool RealTime
    {
        get { return realTime; }
    }

    public virtual bool IsAnimating
    {
        get { return isAnimating; }
    }

    public List<UIWidget> Widgets
    {
        get { return widgets; }
        set { widgets = value; }
    }

    public List<Collider> Colliders
    {
        get { return colliders; }
        set { colliders = value; }
    }

    // --------------------------------------------------------------------------------------------

    // ** Unity functions **

    protected override void Awake()
    {
        id = System.Guid.NewGuid();

        if (!target)
        {
            target = gameObject;
        }

        // Only effects enabled at Awake take part; an effect enabled later is never added.
        effects = GetComponents<UIWindowEffect>().Where(e => e.enabled).ToList();
        effects.ForEach(e => e.Init());

        // Both lists are built before CallInitHandler raises OnInit.
        UpdateWidgetList();
        UpdateColliderList();

        CallInitHandler();
    }

    protected override void Start()
    {
        if (startsVisible)
        {
            switch (startMode)
            {
                case StartType.Fast:
                    // A zero animation time makes Show use PlayImmediate, so the window is fully
                    // shown at once.
                    Show(0, 0);
                    break;
                case StartType.Animated:
                    // Snapping to the hidden state first makes the animated Show run from the
                    // reverse end of each effect.
                    Hide(0, 0);
                    Show();
                    break;
            }
        }
        else
        {
            // base.Start then sets isVisible from startsVisible and deactivates target.
            Hide(0, 0);
            base.Start();
        }
    }

    // --------------------------------------------------------------------------------------------

    public override void Show()
    {
        // With no effects the show is immediate: colliders are restored and base.Show raises the
        // completion handler straight away.
        if(effects != null && effects.Count == 0)
        {
            isAnimating = false;
            CallShowStartedHandler();
            ToggleColliders(true);
            base.Show();
            return;
        }

        if (!target.activeSelf)
        {
            target.SetActive(true);
        }

        isVisible = false;
        isAnimating = true;

        CallShowStartedHandler();

        // Resets the count for this run; effect_OnComplete compares it with effects.Count.
        finishedEffects = 0;

        effects.ForEach(e =>
        {
            // Removing the handler before adding it keeps at most one subscription per effect when
            // Show or Hide is called repeatedly.
            e.OnComplete -= effect_OnComplete;
            e.OnComplete += effect_OnComplete;

            if (animTime == 0)
            {
                e.PlayImmediate();
            }
            else
            {
                e.Play();
            }
        });
    }

    public virtual void Show(float animTime, float delay = 0)
    {
        // The override lasts only for this call; once Show returns, AnimTime and Delay report the
        // stored values again.
        float storedAnimTime = this.animTime;
        float storedDelay = this.delay;
        this.animTime = animTime;
        this.delay = delay;
        Show();
        this.animTime = storedAnimTime;
        this.delay = storedDelay;
    }

    public override void Hide()
    {
        // Colliders are switched off before any animation starts, so they are already off while
        // the hide plays.
        ToggleColliders(false);

        if (effects != null && effects.Count == 0)
        {
            isAnimating = false;
            CallHideStartedHandler();
            base.Hide();
            return;
        }

        if (!target.activeSelf)
        {
            target.SetActive(true);
        }

        isVisible = false;
        isAnimating = true;

        CallHideStartedHandler();

        finishedEffects = 0;

        effects.ForEach(e =>
        {
            e.OnComplete -= effect_OnComplete;
            e.OnComplete += effect_OnComplete;

            if (animTime == 0)
            {
                e.PlayReverseImmediate();
            }
            else
            {
                e.PlayReverse();
            }
        });
    }

    public virtual void Hide(float animTime, float delay = 0)
    {
        float storedAnimTime = this.animTime;
        float storedDelay = this.delay;
        this.animTime = animTime;
        this.delay = delay;
        Hide();
        this.animTime = storedAnimTime;
        this.delay = storedDelay;
    }

    // --------------------------------------------------------------------------------------------

    private void effect_OnComplete(UIWindowEffect sender, bool reverse)
    {
        // Each effect unsubscribes itself once it is done, so every later run must subscribe
        // again, as Show and Hide do.
        sender.OnComplete -= effect_OnComplete;

        // With three effects, the first two calls return here; the third brings the count to 3 and
        // finishes the transition.
        if (++finishedEffects != effects.Count)
        {
            return;
        }

        isAnimating = false;

        if (!reverse)
        {
            isVisible = true;
            ToggleColliders(true);
            CallShowHandler();
        }
        else
        {
            // Deactivation waits until the reverse animation has finished.
            if (disableOnHidden)
            {
                target.SetActive(false);
            }
            CallHideHandler();
        }
    }

    // --------------------------------------------------------------------------------------------

    public void UpdateWidgetList(bool forceUpdate = false)
    {
        widgets = target.GetComponentsInChildren<UIWidget>(true).ToList();

        NotifyWidgetListUpdated(widgets, forceUpdate);
    }

    /// <summary>
    /// The stored widgets list is left unchanged; the given list is only passed on to listeners.
    /// </summary>
    public void UpdateWidgetList(List<UIWidget> widgets, bool forceUpdate = false)
    {
        NotifyWidgetListUpdated(widgets, forceUpdate);
    }

    public void UpdateWidget(UIWidget widget, bool forceUpdate = false)
    {
        List<UIWidget> widgets = new List<UIWidget>();
        widgets.Add(widget);

        NotifyWidgetListUpdated(widgets, forceUpdate);
    }

    private void NotifyWidgetListUpdated(List<UIWidget> widgets, bool forceUpdate)
    {
        if (OnWidgetListUpdated != null)
        {
            OnWidgetListUpdated(this, widgets, forceUpdate);
        }
    }

    public void UpdateColliderList(bool forceUpdate = false)
    {
        colliders = target.GetComponentsInChildren<Collider>(true).ToList();

        CheckColliderList(colliders, forceUpdate);
    }

    public void UpdateColliderList(List<Collider> colliders, bool forceUpdate = false)
    {
        CheckColliderList(colliders, forceUpdate);
    }

    public void UpdateCollider(Collider collider, bool forceUpdate = false)
    {
        List<Collider> colliders = new List<Collider>();
        colliders.Add(collider);

        CheckColliderList(colliders, forceUpdate);
    }

    private void CheckColliderList(List<Collider> colliders, bool forceUpdate)
    {
        colliders.ForEach(c =>
        {
            // A collider seen for the first time records its current enabled state; a known
            // collider is overwritten only when forceUpdate is set.
            if (!defaultColliderStates.ContainsKey(c))
            {
                defaultColliderStates.Add(c, c.enabled);
            }
            else if (forceUpdate)
            {
                defaultColliderStates[c] = c.enabled;
            }
        });
    }

    public void ToggleColliders(bool enabled)
    {
        // Drops destroyed colliders, which Unity's overloaded comparison treats as null.
        colliders = colliders.Where(c => c != null).ToList();
        colliders.ForEach(c =>
        {
            // With preserveColliders, a collider recorded as disabled stays disabled on show;
            // hiding disables every listed collider either way.
            bool defaultState = preserveColliders ? defaultColliderStates[c] : enabled;
            c.enabled = enabled ? defaultState : false;
        });
    }
}
