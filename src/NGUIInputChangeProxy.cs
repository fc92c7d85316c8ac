/*
 * Forwards the OnInputChanged message of this UIInput object to the target object; it does nothing
 * when no target is set, and the target needs no receiver.
 */
using UnityEngine;

    [RequireComponent(typeof (UIInput))]
    public class NGUIInputChangeProxy : MonoBehaviour
    {
        [SerializeField] private GameObject target;

        void OnInputChanged(UIInput input)
        {
            if (!target)
                return;

            target.SendMessage("OnInputChanged", input, SendMessageOptions.DontRequireReceiver);
        }
    }
