/*
 * Runs the postcard-writing section: selector, then letter, then saving indicator, then form, plus
 * a shared overlay. The child windows find this section through FindInParents and reach the form
 * and overlay through its properties.
 */
using System.Collections;
using UnityEngine;

public class UISection2 : UIPostcardSection
{
	[SerializeField]
	private UILetterWindow letter;
	
	[SerializeField]
	private UIAnimatedWindow savingScreenshot;

	[SerializeField]
	private UIFormWindow form;

	[SerializeField]
	private Overlay overlay;

	public UIFormWindow Form
	{
		get { return form; }
	}

	public Overlay Overlay
	{
		get { return overlay; }
	}

	/// <summary>
	/// Activates each child window so that its Awake runs and binds to this section before any of
	/// them is used.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		letter.gameObject.SetActive(true);
		savingScreenshot.gameObject.SetActive(true);
		form.gameObject.SetActive(true);
		overlay.gameObject.SetActive(true);
	}

	public override void SelectPostcard(int postcardID)
	{
		base.SelectPostcard(postcardID);

		selector.Hide();
		letter.Show(postcardID);
	}

	protected override IEnumerator DelaySelector()
	{
		// Waits for the base coroutine, so the loading indicator it showed is hidden only after
		// the selector is shown.
		yield return StartCoroutine(base.DelaySelector());
		InterfaceManager.Instance.HideContentsLoading();
	}

	public override void Hide()
	{
		base.Hide();

		selector.Hide();
		letter.Hide();
		form.Hide();
		overlay.Hide();
		
		// Leaving the section also removes the stored capture, so a later visit starts without
		// one.
		CaptureManager.Instance.DeleteLastScreenshot();
	}
	
	public void ShowSavingScreenshot()
	{
		savingScreenshot.Show();
	}
	
	public void HideSavingScreenshot()
	{
		savingScreenshot.Hide(0, 0);
	}
}
