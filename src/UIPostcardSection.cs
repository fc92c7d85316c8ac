/*
 * A base for sections that open on a postcard selector. Show defers the real showing by one frame,
 * and the selected postcard ID is kept so SelectPostcard() can reopen it.
 */
using System.Collections;
using UnityEngine;

public abstract class UIPostcardSection : UISection
{
	[SerializeField]
	protected UIPostcardSelector selector;

	private int currentPostcardID;

	protected override void Awake()
	{
		base.Awake();

		selector.gameObject.SetActive(true);
	}

	public override void MarkAsFirst()
	{
		selector.Window.StartsVisible = true;
	}

	public override void Show()
	{
		StartCoroutine("DelaySelector");
	}

	protected virtual IEnumerator DelaySelector()
	{
		InterfaceManager.Instance.ShowContentsLoading();
		// The loading indicator is shown before the wait, so it appears for a frame before the
		// section and selector are shown.
		yield return new WaitForEndOfFrame();
		base.Show();
		selector.Show();
	}

	/// <summary>
	/// Reuses the last selected ID. That ID is 0 until a postcard has been selected.
	/// </summary>
	public virtual void SelectPostcard()
	{
		SelectPostcard(currentPostcardID);
	}

	public virtual void SelectPostcard(int postcardID)
	{
		currentPostcardID = postcardID;
	}
}
