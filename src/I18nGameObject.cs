/*
 * Shows one object out of a set, chosen by matching LocaleManager.CurrentLanguage against the
 * parallel languages array, so languages[i] selects objects[i]. Awake hides them all, shows the
 * first, subscribes to language changes, and applies the current language right away if texts are
 * already loaded. Enabling or disabling the component shows or hides only the selected object.
 */
using UnityEngine;

public class I18nGameObject : MonoBehaviour {

  public GameObject[] objects;
  public string[] languages;

  private int current;

  void Awake() {
    current = 0;
    for (int i = 0; i < objects.Length; i++) {
      objects[i].SetActive(false);
    }
    if (enabled) {
      objects[current].SetActive(true);
    }

    LocaleManager.OnLanguageChanged += LanguageChanged;
    if (LocaleManager.Loaded) {
      LanguageChanged();
    }
  }

  private void LanguageChanged() {
    for (int i = 0; i < languages.Length; i++) {
      if (languages[i] == LocaleManager.CurrentLanguage) {
        if (current != -1) {
          objects[current].SetActive(false);
        }
        current = i;
        if (enabled) {
          objects[current].SetActive(true);
        }
        // The first matching language wins; when there is no match, the previously selected object
        // stays visible.
        break;
      }
    }
  }

  void OnEnable() {
    // The bounds check and the Unity null test keep a short array or a destroyed object from
    // throwing.
    if (objects.Length > current && objects[current]) {
      objects[current].SetActive(true);
    }
  }

  void OnDisable() {
    if (objects.Length > current && objects[current]) {
      objects[current].SetActive(false);
    }
  }

  void OnDestroy() {
    // Unsubscribing here stops the static event from calling into a destroyed component.
    LocaleManager.OnLanguageChanged -= LanguageChanged;
  }
}
