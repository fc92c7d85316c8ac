using UnityEngine;

    /// <summary>
    /// Base stretch component.
    /// </summary>
    public abstract class Stretch : MonoBehaviour
    {
        /// <summary>
        /// Target component.
        /// </summary>
        public GameObject target;

        /// <summary>
        /// Root for dimensions of the component.
        /// If root is defined, target dimensions ignored.
        /// </summary>
        public UIWidget root;

        /// <summary>
        /// The ui root.
        /// </summary>
        protected UIRoot uiRoot;
        
        /// <summary>
        /// Does the stretch calculation.
        /// </summary>
        public abstract void DoStretch();

        protected virtual void Awake()
        {
            uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);

            if (!target) target = gameObject;
        }

        protected virtual void Update()
        {
            DoStretch();
        }
    }
