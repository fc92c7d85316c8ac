/*
 * When NGUI sends a click, switches LocaleManager.CurrentLanguage to the configured language,
 * which logs an error if that language is not available.
 */
using UnityEngine;

public class LocaleSwitchNGUI : MonoBehaviour {

  [HideInInspector][SerializeField] public string language;

  void OnClick() {
    LocaleManager.CurrentLanguage = language;
  }
}
