/*
 * Image viewer: Show puts the given texture on the UITexture and opens the animated window, and a
 * click on it hides the window again.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnimatedWindow))]
public class UIOverlayWindow : MonoBehaviour {
	
	[SerializeField]
	private UITexture uiTexture;

	private UIAnimatedWindow window;

	protected virtual void Awake() {
		window = GetComponent<UIAnimatedWindow>();
	}

	void OnClick() {
		Hide();
	}

	public void Show(Texture texture) {
		uiTexture.mainTexture = texture;
		window.Show();
	}

	public void Hide() {
		window.Hide();
	}
}
