/*
 * Shows the current section's help text, and shows it again in the new language when the
 * language changes.
 */
using UnityEngine;

public class UIInstructions : MonoBehaviour
{
	private static UIInstructions instance;
	public static UIInstructions Instance
	{
		get { return instance; }
	}

	[SerializeField]
	private UILabel label;

	private I18nString text;

	void Awake()
	{
		instance = this;
		LocaleManager.OnLanguageChanged += OnLanguageChanged;
	}

	void OnDestroy()
	{
		LocaleManager.OnLanguageChanged -= OnLanguageChanged;
	}

	void OnLanguageChanged()
	{
		if (text != null)
		{
			label.text = text;
		}
	}

	public void SetText(I18nString text)
	{
		this.text = text;
		label.text = text;
	}
}
