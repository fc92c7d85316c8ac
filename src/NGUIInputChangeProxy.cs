using UnityEngine;

    [RequireComponent(typeof (UIInput))]
    public class NGUIInputChangeProxy : MonoBehaviour
    {
        [SerializeField] private GameObject target;

        void OnInputChanged(UIInput input)
        {
            if (!target)
                target = input.gameObject;

            target.SendMessage("OnInputChanged", input, SendMessageOptions.DontRequireReceiver);
        }
    }
