/*
 * Fades the window's widgets by tweening this component's currentAlpha between from and to. Every
 * update copies currentAlpha into each widget, clamped to an upper limit. The limit is the
 * widget's original alpha when preserveAlpha is set, otherwise to. Original alphas are recorded
 * from the window's OnWidgetListUpdated event, which Init subscribes to.
 */
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

    public class UIWindowFadeEffect : UIWindowEffect
    {
        [SerializeField] private float from;
        [SerializeField] private float to = 1f;
        [SerializeField] private bool preserveAlpha = true;

        /// <summary>
        /// Alpha of each widget when first reported; it is overwritten only on a forced update.
        /// </summary>
        private Dictionary<UIWidget, float> defaultAlphaValues = new Dictionary<UIWidget, float>();

        public override void Init()
        {
            base.Init();

            window.OnWidgetListUpdated += window_OnWidgetListUpdated;
        }

        protected void window_OnWidgetListUpdated(UIAnimatedWindow sender, List<UIWidget> widgets, bool forceUpdate)
        {
            widgets.ForEach(delegate(UIWidget w)
            {
                if (!defaultAlphaValues.ContainsKey(w))
                {
                    defaultAlphaValues.Add(w, w.alpha);
                }
                else if (forceUpdate)
                {
                    defaultAlphaValues[w] = w.alpha;
                }
            });
        }

        /// <summary>
        /// Public because HOTween animates it by the name "currentAlpha"; renaming it breaks the
        /// tween.
        /// </summary>
        [HideInInspector]
        public float currentAlpha;

        public override void Play()
        {
            var parms = new TweenParms();
            parms.Prop("currentAlpha", to);
            parms.OnUpdate(OnFadeUpdate);

            BuildTween(this, parms, false);
        }

        public override void PlayImmediate()
        {
            // Fires the same start and complete events as the tweened path, without animating.
            CallOnStart(false);

            currentAlpha = to;
            OnFadeUpdate();

            CallOnComplete(false);
        }

        public override void PlayReverse()
        {
            var parms = new TweenParms();
            parms.Prop("currentAlpha", from);
            parms.OnUpdate(OnFadeUpdate);

            BuildTween(this, parms, true);
        }

        public override void PlayReverseImmediate()
        {
            CallOnStart(true);

            currentAlpha = from;
            OnFadeUpdate();

            CallOnComplete(true);
        }

        protected virtual void OnFadeUpdate()
        {
            window.Widgets.ForEach(delegate(UIWidget w)
            {
                // With preserveAlpha, every widget must already have been reported through
                // OnWidgetListUpdated. Example: original 0.6, from 0, currentAlpha 1 gives alpha
                // 0.6.
                var maxAlpha = (preserveAlpha) ? defaultAlphaValues[w] : to;
                w.alpha = Mathf.Clamp(currentAlpha, from, maxAlpha);
            });
        }
    }
