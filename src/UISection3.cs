/*
 * Switches the QCARBehaviour and camera tracking on while this section is shown, and hides a
 * background object. When the section is hidden, both go off and the background comes back.
 */
using System.Collections;
using UnityEngine;

public class UISection3 : UISection
{
	[SerializeField]
	private QCARBehaviour behaviour;
	[SerializeField]
	private GameObject background;
	
	protected override void Awake()
	{
		base.Awake();
	}

	private IEnumerator Start()
	{
		// Half a second after startup, tracking is turned off and the background is shown until
		// the first Show.
		yield return new WaitForSeconds(0.5f);
		behaviour.enabled = false;
		QCARUtils.SetTrackingEnabled(false);
		background.gameObject.SetActive(true);
	}

	public override void MarkAsFirst(){}

	public override void Show()
	{
		InterfaceManager.Instance.ShowContentsLoading();
		base.Show();
		behaviour.enabled = true;
		QCARUtils.SetTrackingEnabled(true);
		background.gameObject.SetActive(false);
		InterfaceManager.Instance.HideContentsLoading();
	}

	public override void Hide()
	{
		base.Hide();
		behaviour.enabled = false;
		QCARUtils.SetTrackingEnabled(false);
		background.gameObject.SetActive(true);
	}
}
