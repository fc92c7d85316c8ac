/*
 * Moves the selection to the next input in a named group when Tab is released. Each instance
 * registers in a static registry keyed by groupName and ordered by tabIndex. On the key release,
 * the selection moves from the selected active input to the next one, wrapping to the first. The
 * static processed flag lets only one instance act per frame, and LateUpdate clears it. Nothing
 * moves when no input in the group is selected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    [RequireComponent(typeof (UIInput))]
    public class NGUIInputSelectOnTab : MonoBehaviour
    {
        /// <summary>
        /// Static, so shared by every instance; removal happens in OnDestroy.
        /// </summary>
        private static Dictionary<string, List<NGUIInputSelectOnTab>> inputGroups = new Dictionary<string, List<NGUIInputSelectOnTab>>();

        KeyCode keyCode = KeyCode.Tab;
        /// <summary>
        /// Set by the first instance that handles the key in a frame, so other instances' Updates
        /// skip it.
        /// </summary>
        private static bool processed;

        public int tabIndex;

        public string groupName = "default";

        protected List<NGUIInputSelectOnTab> ActiveInputs
        {
            get
            {
                // Only inputs whose object is active in the hierarchy and whose UIInput is enabled
                // take part in cycling.
                return inputGroups[groupName].Where(i => i.gameObject.activeInHierarchy && i.input.enabled).ToList();
            }
        }

        UIInput input;

        void Awake()
        {
            input = GetComponent<UIInput>();

            if (!inputGroups.ContainsKey(groupName))
                inputGroups[groupName] = new List<NGUIInputSelectOnTab>();

            if (!inputGroups[groupName].Contains(this))
                inputGroups[groupName].Add(this);

            // Re-sorted on each registration using tabIndex values as they are at that moment.
            inputGroups[groupName] = inputGroups[groupName].OrderBy(i => i.tabIndex).ToList();
        }

        void OnDestroy()
        {
            inputGroups[groupName].Remove(this);
        }

        void Update()
        {
            if (!processed && Input.GetKeyUp(keyCode))
            {
                var items = ActiveInputs;

                bool selected;

                var index = GetCurrentIndex(items, out selected);

                if (!selected)
                    return;
                
                // Wraps around: with 3 items and index 2 selected, the next index is 0.
                index = (index + 1 == items.Count) ? 0 : index + 1;
                items[index].input.isSelected = true;

                processed = true;
            }
        }

        void LateUpdate()
        {
            processed = false;
        }

        /// <summary>
        /// Returns the position of the first selected input, or 0 with selected false when none is
        /// selected.
        /// </summary>
        private int GetCurrentIndex(List<NGUIInputSelectOnTab> items, out bool selected)
        {
            var index = 0;

            var gotSelected = false;

            foreach (var item in items)
            {
                if (item.input.isSelected)
                {
                    gotSelected = true;
                    break;
                }

                index++;
            }

            selected = gotSelected;

            return (gotSelected) ? index : 0;
        }
    }
