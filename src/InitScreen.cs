/*
 * Language picker. Each language button sets LocaleManager.CurrentLanguage, then Select hides this
 * window, shows the bottom menu and initializes the first section button marked StartsSelected.
 * Awake activates the bottom menu object so its Show can run later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(UIAnimatedWindow))]
public class InitScreen : MonoBehaviour {
	
	[SerializeField]
	private UIAnimatedWindow bottomMenu;

	[SerializeField]
	private List<UISectionButton> buttons;

	private UIAnimatedWindow window;

	void Awake() {
		window = GetComponent<UIAnimatedWindow>();

		bottomMenu.gameObject.SetActive(true);
	}

	public void OnEnglishClick() {
		LocaleManager.CurrentLanguage = "en";
		Select();
	}

	public void OnSpanishClick() {
		LocaleManager.CurrentLanguage = "es";
		Select();
	}

	private void Show() {
		window.Show();
	}

	private void Hide() {
		window.Hide();
	}

	private void Select() {
		Hide();
		bottomMenu.Show();

		// Needs at least one button with StartsSelected set, because FirstOrDefault gives null
		// when none matches.
		buttons.FirstOrDefault(b => b.StartsSelected).InitSection();
	}
}
