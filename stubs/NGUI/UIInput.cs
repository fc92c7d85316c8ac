/*
 * Replaces NGUI, the UI toolkit: UIInput, a text field. Its value shows on its label, a change sends
 * OnInputChanged(UIInput) to its object, and one input is selected at a time.
 */
using UnityEngine;

public class UIInput : MonoBehaviour
{
	private static UIInput selection;

	public UILabel label;
	[SerializeField] private string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}
}
