using UnityEngine;

    /// <summary>
    /// Stretches collider size depending on UIRoot scalling style and preferences.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(BoxCollider))]
    public class StretchCollider : Stretch
    {
        private BoxCollider boxCollider;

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
        /// The stretch style.
        /// </summary>
        public enum Style
        {
            /// <summary>
            /// No stretching.
            /// </summary>
            None,
            /// <summary>
            /// Stretch collider width accordingly.
            /// </summary>
            Horizontal,
            /// <summary>
            /// Stretch collider height accordingly.
            /// </summary>
            Vertical,
            /// <summary>
            /// Strech width and height.
            /// </summary>
            Both
        };

        protected override void Awake()
        {
            base.Awake();

            boxCollider = GetComponent<BoxCollider>();
        }

        public override void DoStretch()
        {
            if (style == Style.None)
                return;

            var size = boxCollider.size;

            var aspect = (float)Screen.width / Screen.height;

            if (style == Style.Both || style == Style.Horizontal)
            {
                if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible)
                    size.x = Mathf.RoundToInt(uiRoot.pixelSizeAdjustment * Screen.width * relativeSize.x + offsetSize.x);
                else
                    size.x = Mathf.RoundToInt(aspect * uiRoot.activeHeight * relativeSize.x + offsetSize.x);
            }

            if (style == Style.Both || style == Style.Vertical)
            {
                if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible)
                    size.y = Mathf.RoundToInt(uiRoot.pixelSizeAdjustment * Screen.height * relativeSize.y + offsetSize.y);
                else
                    size.y = Mathf.RoundToInt(uiRoot.activeHeight * relativeSize.y + offsetSize.y);
            }

            boxCollider.size = size;
        }
    }
