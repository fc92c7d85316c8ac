/*
 * Replaces NGUI's (the UI toolkit's) UIButtonMessage: the component a scene puts on a button to
 * call a method of another object when the button is clicked.
 */
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
