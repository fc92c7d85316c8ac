/*
 * Loading overlay built on UIAnimatedWindow. Awake attaches a LoadingSpriteAnimation to each
 * progress sprite, indexed by its position, and listens for language changes so a shown message is
 * re-translated. Show stores the message key and sets its text, then plays the pulses and enables
 * the collider. Hide disables the collider at once, but stops and rewinds the pulses only when the
 * hide animation completes.
 */
using UnityEngine;

public class Overlay : UIAnimatedWindow {

	[SerializeField]
	private Collider overlayCollider;

	[SerializeField]
	private float animationTime = 0.5f;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private GameObject progressAnimation;

	[SerializeField]
	private UISprite[] progressSprites;

	private LoadingSpriteAnimation[] animations;

	private string messageId;

	protected override void Awake() {
		base.Awake();
		LocaleManager.OnLanguageChanged += OnLanguageChanged;

		animations = new LoadingSpriteAnimation[progressSprites.Length];
		for(int i = 0; i < progressSprites.Length; i++) {
			animations[i] = progressSprites[i].gameObject.AddComponent<LoadingSpriteAnimation>();
			animations[i].Init(i, animationTime, progressSprites.Length);
		}

		// The collider stays off until Show.
		overlayCollider.enabled = false;
	}

	void OnDestroy() {
		LocaleManager.OnLanguageChanged -= OnLanguageChanged;
	}

	void OnLanguageChanged ()
	{
		if(!string.IsNullOrEmpty(messageId)) {
			label.text = LocaleManager.GetText(messageId);
		}
	}

	public void Show(float delay = 0) {
		Show(string.Empty, delay);
	}

	public void Show(string messageId, float delay = 0) {
		this.messageId = messageId;
		label.text = !string.IsNullOrEmpty(messageId) ? LocaleManager.GetText(messageId) : string.Empty;
		// With a message, the progress animation sits 15 units lower; without one it sits at 0.
		progressAnimation.transform.SetLocalPositionY(!string.IsNullOrEmpty(messageId) ? -15 : 0);
		// ShowComplete removes itself when the show finishes, so each subscription lasts for one
		// show.
		OnShow += ShowComplete;
		base.Show(AnimTime, delay);
		PlayAnimation();
		overlayCollider.enabled = true;
	}

	void ShowComplete(UIWindow sender)
	{
		OnShow -= ShowComplete;
	}

	public override void Hide () {
		// HideComplete follows the same one-shot pattern: it unsubscribes itself and then stops
		// the pulses.
		OnHide += HideComplete;
		base.Hide();
		overlayCollider.enabled = false;
	}

	void HideComplete (UIWindow sender)
	{
		OnHide -= HideComplete;
		StopAnimation();
	}

	private void PlayAnimation() {
		foreach(var a in animations) a.PlayAnimation();
	}

	private void StopAnimation() {
		foreach(var a in animations) {
			a.StopAnimation();
			a.RewindAnimation();
		}
	}
}
