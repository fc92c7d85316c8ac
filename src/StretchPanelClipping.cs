using UnityEngine;

    /// <summary>
    /// Stretches component's clipping depending on UIRoot scalling style and preferences.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIPanel))]
    public class StretchPanelClipping : Stretch
    {
        private UIPanel panel;

        /// <summary>
        /// Do the stretching only once to save cpu cycles.
        /// </summary>
        public bool runOnlyOnce;

        /// <summary>
        /// The stretch style.
        /// </summary>
        public Style style = Style.Both;

        /// <summary>
        /// New relative size may be up-/downscaled depending on current screen width.
        /// Example: For screen with height 768px:
        /// x=1 => full width;
        /// x=0.5 => 50% width;
        /// x=0.25 => 25% width;
        /// </summary>
        public Vector2 relativeSize = Vector2.one;
        
        /// <summary>
        /// New size may be up-/downscaled relative to current scale.
        /// Example: If current width of panel is 500px, then new width will be 800px in case offsetSize is 300px;
        /// </summary>
        public Vector2 offsetSize = Vector2.zero;

        /// <summary>
        /// New relative center may be up-/downscaled depending on current screen width.
        /// Example: For screen with height 768px:
        /// x=1 => center 768px horizontally;
        /// x=0.5 => center 384px horizontally;
        /// x=0.25 => center 192px horizontally;
        /// </summary>
        public Vector2 relativeCenter = Vector2.zero;

        /// <summary>
        /// The stretch style.
        /// </summary>
        public enum Style
        {
            /// <summary>
            /// No stretching.
            /// </summary>
            None,
            /// <summary>
            /// Stretch clipping width accordingly.
            /// </summary>
            Horizontal,
            /// <summary>
            /// Stretch clipping height accordingly.
            /// </summary>
            Vertical,
            /// <summary>
            /// Stretch clipping horizontally and vertically.
            /// </summary>
            Both
        };

        protected override void Awake()
        {
            base.Awake();

            panel = GetComponent<UIPanel>();
        }

        public override void DoStretch()
        {
            if (style == Style.None)
                return;
            
            var clip = panel.baseClipRegion;
            var aspect = (float)Screen.width / Screen.height;

            if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible)
            {
                clip.x = relativeCenter.x * Screen.width;
                clip.y = relativeCenter.y * Screen.height;
            }
            else
            {
                clip.x = relativeCenter.x * aspect * uiRoot.activeHeight;
                clip.y = relativeCenter.y * uiRoot.activeHeight;
            }

            if (style == Style.Both || style == Style.Horizontal)
            {
                if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible)
                    clip.z = Mathf.RoundToInt(uiRoot.pixelSizeAdjustment * Screen.width * relativeSize.x + offsetSize.x);
                else
                    clip.z = Mathf.RoundToInt(aspect * uiRoot.activeHeight * relativeSize.x + offsetSize.x);
            }

            if (style == Style.Both || style == Style.Vertical)
            {
                if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible)
                    clip.w = Mathf.RoundToInt(uiRoot.pixelSizeAdjustment * Screen.height * relativeSize.y + offsetSize.y);
                else
                    clip.w = Mathf.RoundToInt(uiRoot.activeHeight * relativeSize.y + offsetSize.y);
            }

            panel.baseClipRegion = clip;

            if (runOnlyOnce && Application.isPlaying)
                Destroy(this);
        }
    }
