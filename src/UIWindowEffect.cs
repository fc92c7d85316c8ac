/*
 * Abstract base for HOTween effects on a UIAnimatedWindow. Init must run before any play call,
 * since it fetches the window whose settings every tween reads. Subclasses build TweenParms and
 * pass them through the BuildTween overloads. These add the window's delay, ease and time mode,
 * wire the callbacks to raise the effect's events with a reverse flag, and reuse a single tweener.
 * Disabling the component stops the tween and clears all event subscribers.
 */
using UnityEngine;

using Holoville.HOTween;

    /// <summary>
    /// Base class for window tween effects.
    /// </summary>
    [RequireComponent(typeof (UIAnimatedWindow))]
    public abstract class UIWindowEffect : MonoBehaviour
    {
        /// <summary>
        /// The parent window.
        /// </summary>
        protected UIAnimatedWindow window;

        /// <summary>
        /// The tween component.
        /// </summary>
        protected Tweener tweener;

        public delegate void EventHandler(UIWindowEffect sender);

        /// <summary>
        /// reverse tells handlers whether the forward or the reverse animation raised the event.
        /// </summary>
        public delegate void StateEventHandler(UIWindowEffect sender, bool reverse);

        public event EventHandler OnPlay;

        public event EventHandler OnPause;

        public event StateEventHandler OnStart;

        public event StateEventHandler OnComplete;

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Subscribers are dropped here, so listeners must subscribe again after the component is
        /// re-enabled.
        /// </summary>
        protected virtual void OnDisable()
        {
            Stop();
            DisposeEvents();
        }

        /// <summary>
        /// Initializes the effect.
        /// </summary>
        public virtual void Init()
        {
            window = GetComponent<UIAnimatedWindow>();
        }

        /// <summary>
        /// Plays the animation.
        /// </summary>
        public abstract void Play();

        /// <summary>
        /// Plays the animation (immediately).
        /// </summary>
        public abstract void PlayImmediate();

        /// <summary>
        /// Plays the animation reverse.
        /// </summary>
        public abstract void PlayReverse();

        /// <summary>
        /// Plays the animation reverse (immediately).
        /// </summary>
        public abstract void PlayReverseImmediate();

        /// <summary>
        /// Stops (kills) the animation.
        /// </summary>
        public virtual void Stop()
        {
            // Kills only a tween that has not finished; a finished one is kept for reuse.
            if (tweener != null && !tweener.isComplete)
                HOTween.Kill(tweener.intId);
        }

        /// <summary>
        /// Uses the window's AnimTime and Target.
        /// </summary>
        protected void BuildTween(TweenParms parms, bool reverse)
        {
            BuildTween(window.AnimTime, parms, reverse);
        }

        protected void BuildTween(object target, TweenParms parms, bool reverse)
        {
            BuildTween(target, window.AnimTime, parms, reverse);
        }

        /// <summary>
        /// Uses window.Target as the tween target.
        /// </summary>
        protected void BuildTween(float animTime, TweenParms parms, bool reverse)
        {
            BuildTween(window.Target, animTime, parms, reverse);
        }

        protected void BuildTween(object target, float animTime, TweenParms parms, bool reverse)
        {
            parms.Delay(window.Delay);
            parms.Ease(window.Ease);
            // With RealTime set, the tween ignores Time.timeScale.
            parms.UpdateType(window.RealTime ? UpdateType.TimeScaleIndependentUpdate : UpdateType.Update);

            // The closure captures reverse, so the event reports the direction the tween was built
            // with.
            parms.OnStart(delegate
            {
                CallOnStart(reverse);
            });

            parms.OnPlay(CallOnPlay);
            parms.OnPause(CallOnPause);

            parms.OnComplete(delegate
            {
                CallOnComplete(reverse);
            });

            // Keeps the tweener after it completes so the next build can reuse it.
            parms.AutoKill(false);
            
            if (tweener == null || tweener.destroyed)
            {
                tweener = HOTween.To(target, animTime, parms);
            }
            else
            {
                // ResetAndChangeParms takes no target, so a reused tweener keeps the target it was
                // first built with.
                tweener.ResetAndChangeParms(Holoville.HOTween.TweenType.To, animTime, parms);
            }
        }

        protected virtual void CallOnStart(bool reverse)
        {
            if (OnStart != null)
                OnStart(this, reverse);
        }

        protected void CallOnPlay()
        {
            if (OnPlay != null)
                OnPlay(this);
        }

        protected void CallOnPause()
        {
            if (OnPause != null)
                OnPause(this);
        }

        protected virtual void CallOnComplete(bool reverse)
        {
            if (OnComplete != null)
                OnComplete(this, reverse);
        }

        /// <summary>
        /// Clears every subscriber of all four events.
        /// </summary>
        public void DisposeEvents()
        {
            OnStart = null;
            OnPlay = null;
            OnPause = null;
            OnComplete = null;
        }
    }
