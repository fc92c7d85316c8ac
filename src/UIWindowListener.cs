/*
 * Mirrors the show and hide starts of the window on this GameObject. When that window starts
 * showing, it shows the listed animated windows and activates the listed GameObjects; when it
 * starts hiding, it hides and deactivates them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIWindow))]
public class UIWindowListener : MonoBehaviour
{
    [SerializeField]
    private List<UIAnimatedWindow> toggleWindows;
    [SerializeField]
    private List<GameObject> toggleGameObjects;

    private UIWindow window;
    private bool initialized;

    private void Awake()
    {
        window = GetComponent<UIWindow>();
    }

    private void OnEnable()
    {
        // Until Start has subscribed, OnEnable skips subscribing, so the first enable does not add
        // the handlers twice; later re-enables subscribe again after OnDisable removed them.
        if (!initialized)
        {
            return;
        }

        window.OnShowStarted += window_OnShowStarted;
        window.OnHideStarted += window_OnHideStarted;
    }

    private void OnDisable()
    {
        window.OnShowStarted -= window_OnShowStarted;
        window.OnHideStarted -= window_OnHideStarted;
    }

    private IEnumerator Start()
    {
        // wait for other windows to start up!
        yield return new WaitForEndOfFrame();

        window.OnShowStarted += window_OnShowStarted;
        window.OnHideStarted += window_OnHideStarted;

        initialized = true;
    }

    private void window_OnShowStarted(UIWindow sender)
    {
        // Unity's bool test skips empty or destroyed entries.
        toggleWindows.ForEach(w => { if (w) w.Show(); });
        toggleGameObjects.ForEach(g => { if (g && !g.activeSelf) g.gameObject.SetActive(true); });
    }

    private void window_OnHideStarted(UIWindow sender)
    {
        toggleWindows.ForEach(w => { if (w) w.Hide(); });
        toggleGameObjects.ForEach(g => { if (g && g.activeSelf) g.gameObject.SetActive(false); });
    }
}
