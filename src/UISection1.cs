/*
 * Section screen that adds an info window, an image overlay and a loading window to
 * UIPostcardSection. Awake activates all three. Choosing a postcard hides the selector and opens
 * the info window for that id, and Hide closes the selector, the info window and the overlay
 * together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISection1 : UIPostcardSection {

	[SerializeField]
	private UIInfoWindow info;

	[SerializeField]
	private UIOverlayWindow overlay;
	
	[SerializeField]
	private UIAnimatedWindow loading;

	public UIInfoWindow Info {
		get { return info; }
	}

	protected override void Awake() {
		base.Awake();
		info.gameObject.SetActive(true);
		overlay.gameObject.SetActive(true);
		loading.gameObject.SetActive(true);
	}

	public override void SelectPostcard(int postcardID) {
		base.SelectPostcard(postcardID);

		selector.Hide();

		info.Show(postcardID);
	}

	public void ShowOverlay(Texture texture) {
		overlay.Show(texture);
	}

	public void ShowLoading() {
		loading.Show();
	}

	public void HideLoading() {
		loading.Hide(0.0f, 0.0f);
	}

	protected override IEnumerator DelaySelector() {
		// Waits for the base coroutine to finish before hiding the contents loading indicator.
		yield return StartCoroutine(base.DelaySelector());
		Debug.Log("HideContentsLoading");
		InterfaceManager.Instance.HideContentsLoading();
	}

	public override void Hide() {
		base.Hide();
		selector.Hide();
		info.Hide();
		overlay.Hide();
	}
}
