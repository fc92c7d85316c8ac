/*
 * A singleton tip panel that fades out once when CheckHide is first called, then deactivates
 * itself. The hidden flag makes any later calls do nothing.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class TutorialTip : MonoBehaviour
{
	private static TutorialTip instance;
	public static TutorialTip Instance
	{
		get { return instance; }
	}

	private bool hidden;
	private UIPanel panel;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		panel = GetComponent<UIPanel>();
	}

	public void CheckHide()
	{
		if (hidden) return;

		hidden = true;

		Debug.Log("update alpha");
		// iTween calls UpdateAlpha by name with values from 1 to 0 over one second. It then calls
		// OnUpdateAlphaComplete.
		iTween.ValueTo(this.gameObject, new Hashtable()
		{
			{ "time", 1.0f },
			{ "from", 1.0f },
			{ "to", 0.0f },
			{ "onupdate", "UpdateAlpha" },
			{ "oncomplete", "OnUpdateAlphaComplete" }
		});
	}

	private void UpdateAlpha(float value)
	{
		Debug.Log("Update alpha : " + value);
		panel.alpha = value;
	}
	
	private void OnUpdateAlphaComplete()
	{
		gameObject.SetActive(false);
	}
}
