/*
 * A basic window that shows and hides a target GameObject at once, tracks whether it is visible,
 * and raises start and completion events. Each event also fires the WindowTriggers set in the
 * inspector whose type matches; a trigger calls a named method on a target GameObject through
 * SendMessage. UIAnimatedWindow reuses the protected Call…Handler methods to raise these events at
 * its own timing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIWindow : MonoBehaviour
{
    /// <summary>
    /// An inspector-edited record that pairs a window event with a method name to send to a
    /// GameObject; it is read-only at runtime.
    /// </summary>
    [Serializable]
    public class WindowTrigger
    {
        public enum TriggerType
        {
            ShowStarted, HideStarted,
            ShowCompleted, HideCompleted,
        }

        [SerializeField]
        private GameObject target;
        [SerializeField]
        private string functionName;
        [SerializeField]
        private SendMessageOptions options;

        /// <summary>
        /// A new trigger fires on show completion by default.
        /// </summary>
        [SerializeField]
        private TriggerType trigger = TriggerType.ShowCompleted;
        public GameObject Target
        {
            get { return target; }
        }

        public string FunctionName
        {
            get { return functionName; }
        }

        public TriggerType Trigger
        {
            get { return trigger; }
        }

        public SendMessageOptions Options
        {
            get { return options; }
        }
    }

    public delegate void WindowHandler(UIWindow sender);
    public delegate void ShowHandler(UIWindow sender);
    public delegate void HideHandler(UIWindow sender);

    public event WindowHandler OnInit;
    public event ShowHandler OnShowStarted;
    public event ShowHandler OnShow;
    public event HideHandler OnHideStarted;
    public event HideHandler OnHide;

    /// <summary>
    /// Awake assigns a new Guid, so each window instance gets a distinct id for the run.
    /// </summary>
    protected Guid id;

    private bool initialized;
    [SerializeField]
    protected GameObject target;
    [SerializeField]
    protected bool startsVisible;
    protected bool isVisible;
    [SerializeField]
    protected bool disableOnHidden = true;
    [SerializeField]
    private List<WindowTrigger> triggers;

    public Guid Id
    {
        get { return id; }
    }

    public bool Initialized
    {
        get { return initialized; }
    }

    public GameObject Target
    {
        get { return target; }
    }

    public bool StartsVisible
    {
        get { return startsVisible; }
        set { startsVisible = value; }
    }

    public bool DisableOnHidden
    {
        get { return disableOnHidden; }
        set { disableOnHidden = value; }
    }

    public bool IsVisible
    {
        get { return isVisible; }
    }

    protected virtual void Awake()
    {
        id = Guid.NewGuid();

        // Falls back to this GameObject when no target is assigned.
        if (!target)
        {
            target = gameObject;
        }

        CallInitHandler();
    }

    protected virtual void Start()
    {
        // Initial visibility comes from startsVisible; a window that starts hidden has its target
        // deactivated.
        isVisible = startsVisible;
        if (!startsVisible)
        {
            target.SetActive(false);
        }
    }

    public virtual void Show()
    {
        if (!target.activeSelf)
        {
            target.SetActive(true);
        }

        // The plain Show has no animation, so it raises completion straight away and never raises
        // a started event.
        isVisible = true;
        CallShowHandler();
    }

    public virtual void Hide()
    {
        isVisible = false;
        // The handlers run before deactivation, while the target is still active.
        CallHideHandler();

        if (disableOnHidden)
        {
            target.SetActive(false);
        }
    }

    // ** events **

    protected void CallInitHandler()
    {
        // Set before OnInit is raised, so listeners already see Initialized as true.
        initialized = true;
        if (OnInit != null)
        {
            OnInit(this);
        }
    }

    protected void CallShowStartedHandler()
    {
        if (OnShowStarted != null)
        {
            OnShowStarted(this);
        }
        CallTriggers(WindowTrigger.TriggerType.ShowStarted);
    }

    protected void CallShowHandler()
    {
        if (OnShow != null)
        {
            OnShow(this);
        }
        CallTriggers(WindowTrigger.TriggerType.ShowCompleted);
    }

    protected void CallHideStartedHandler()
    {
        if (OnHideStarted != null)
        {
            OnHideStarted(this);
        }
        CallTriggers(WindowTrigger.TriggerType.HideStarted);
    }

    protected void CallHideHandler()
    {
        if (OnHide != null)
        {
            OnHide(this);
        }
        CallTriggers(WindowTrigger.TriggerType.HideCompleted);
    }

    public void DisposeEvents()
    {
        // OnInit is left as it is; only the four show and hide events are cleared.
        OnShowStarted = null;
        OnShow = null;
        OnHideStarted = null;
        OnHide = null;
    }

    // call triggers set inside this window

    protected void CallTriggers(WindowTrigger.TriggerType triggerType)
    {
        // Every trigger of the matching type fires, in list order; its SendMessage options decide
        // whether a missing receiver is reported as an error.
        var validTriggers = triggers.Where(t => t.Trigger == triggerType);
        foreach (WindowTrigger trigger in validTriggers)
        {
            trigger.Target.SendMessage(trigger.FunctionName, trigger.Options);
        }
    }
}
