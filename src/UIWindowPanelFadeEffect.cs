/*
 * Fades one UIPanel's alpha instead of each widget's, taking the panel from the window target when
 * none is assigned. It drops the widget-list subscription, since original alphas are not used.
 */
using UnityEngine;

    public class UIWindowPanelFadeEffect : UIWindowFadeEffect
    {
        [SerializeField]
        private UIPanel panel;

        public override void Init()
        {
            base.Init();

            if (!panel)
            {
                panel = window.Target.GetComponent<UIPanel>();
            }

            if (!panel)
            {
                Debug.LogError(string.Format("Error: '{0}' has no Panel attached", name));
            }

            window.OnWidgetListUpdated -= window_OnWidgetListUpdated;
        }

        protected override void OnFadeUpdate()
        {
            // Alpha is not clamped here.
            panel.alpha = currentAlpha;
        }
    }
