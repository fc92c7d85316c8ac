/*
 * Postcard picker window. Window fetches the UIAnimatedWindow on first use. The scroll view is
 * reset on each Show, and once more two frames after Start begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIAnimatedWindow))]
public class UIPostcardSelector : MonoBehaviour {

	[SerializeField]
	private UIScrollView scrollView;

	private UIAnimatedWindow window;

	public UIAnimatedWindow Window {
		 get {
			 if(!window) {
				window = GetComponent<UIAnimatedWindow>();
			 }
			return window;
		}
	}

	protected virtual void Awake() {
	}

	private IEnumerator Start() {
		yield return null;
		yield return null;
		scrollView.ResetPosition();
	}

	public void Show() {
		Window.Show();
		scrollView.ResetPosition();
	}

	public void Hide() {
		Window.Hide();
	}
}
