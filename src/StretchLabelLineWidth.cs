using UnityEngine;

    /// <summary>
    /// Stretches label line width depending on UIRoot scalling style and preferences.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(UILabel))]
    public class StretchLabelLineWidth : Stretch
    {
        private UILabel label;

        /// <summary>
        /// The stretch style.
        /// </summary>
        public Style style;

        /// <summary>
        /// New size may be up-/downscaled relative to current scale.
        /// Example: If current width of panel is 500px, then new width will be 800px in case offsetSize is 300px;
        /// </summary>
        public float offsetSize;

        /// <summary>
        /// New relative size may be up-/downscaled depending on current screen width.
        /// Example: For screen with height 768px:
        /// x=1 => full width;
        /// x=0.5 => 50% width;
        /// x=0.25 => 25% width;
        /// </summary>
        public float relativeSize = 1f;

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
            /// Stretch line width accordingly.
            /// </summary>
            Horizontal
        };

        protected override void Awake()
        {
            base.Awake();

            label = GetComponent<UILabel>();
        }

        public override void DoStretch()
        {
            if (style == Style.None)
                return;

            var aspect = (float)Screen.width / Screen.height;

            label.width = Mathf.RoundToInt(aspect * uiRoot.activeHeight * relativeSize + offsetSize);
        }
    }
