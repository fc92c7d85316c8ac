/*
 * Keeps an NGUI UILabel showing the text for textId in the current language. Format arguments
 * passed through FormatLabel are remembered, so a later language change formats the new language's
 * text with the same values. With no stored arguments the plain text is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(UILabel))]
public class I18nNGUILabel : MonoBehaviour {

  [HideInInspector] public UILabel label;

  [SerializeField][HideInInspector] public string textId;
  [SerializeField][HideInInspector] public string textPopupId;

  private List<object> args;

  private void Awake() {
    label = GetComponent<UILabel>();
    args = new List<object>();

    LocaleManager.OnLanguageChanged += LanguageChanged;
    if (LocaleManager.Loaded) {
      LanguageChanged();
    }
  }

  private void LanguageChanged() {
    // Only zero to three stored arguments occur, since the FormatLabel overloads take at most
    // three.
    switch (args.Count) {
      case 0:
        // GetText returns an I18nString, which the implicit conversion turns into the string for
        // the current language.
        UpdateLabel(LocaleManager.GetText(textId));
        break;
      case 1:
        FormatLabel(args[0]);
        break;
      case 2:
        FormatLabel(args[0], args[1]);
        break;
      case 3:
        FormatLabel(args[0], args[1], args[2]);
        break;
    }
  }

	public void FormatLabel(object arg0) {
    // Clearing first keeps the stored arguments limited to the latest call.
    args.Clear();
    args.Add(arg0);
		UpdateLabel(string.Format(LocaleManager.GetText(textId), arg0));
	}

  public void FormatLabel(object arg0, object arg1) {
    args.Clear();
    args.Add(arg0);
    args.Add(arg1);
    UpdateLabel(string.Format(LocaleManager.GetText(textId), arg0, arg1));
  }

  public void FormatLabel(object arg0, object arg1, object arg2) {
    args.Clear();
    args.Add(arg0);
    args.Add(arg1);
    args.Add(arg2);
    UpdateLabel(string.Format(LocaleManager.GetText(textId), arg0, arg1, arg2));
  }

  private void UpdateLabel(string text) {
    label.text = text;
    // When the object has a collider, NGUITools.AddWidgetCollider runs again after the text
    // changes, so the collider's bounds follow the new text.
    if (collider) {
      NGUITools.AddWidgetCollider(gameObject);
    }
  }

  private void OnDestroy() {
    LocaleManager.OnLanguageChanged -= LanguageChanged;
  }
}
