/*
 * On each click, adds incrementValue to the AR camera's far or near clip plane, whichever type
 * selects, and writes the new value into the label. Start fills the label once before any click.
 */
using UnityEngine;

public class CameraAdjustButton : MonoBehaviour {

	[System.Serializable]
	public enum CameraValueType {
		Near, Far
	}

	[SerializeField]
	private CameraValueType type;
	
	[SerializeField]
	private Camera arCamera;

	[SerializeField]
	private int incrementValue;

	[SerializeField]
	private UILabel label;

	void Start() {
		UpdateCameraValueLabel();
	}

	void OnClick() {
		if(type == CameraValueType.Far) {
			arCamera.farClipPlane += incrementValue;
		} else {
			arCamera.nearClipPlane += incrementValue;
		}

		UpdateCameraValueLabel();
	}

	void UpdateCameraValueLabel() {
		if(type == CameraValueType.Far) {
			label.text = arCamera.farClipPlane.ToString();
		} else {
			label.text = arCamera.nearClipPlane.ToString();
		}
	}
}
