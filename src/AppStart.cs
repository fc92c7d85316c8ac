using UnityEngine;

/// <summary>
/// Loads the settings and the texts before the other scripts use them (first in the scene)
/// </summary>
public class AppStart : MonoBehaviour {

  void Awake() {
    Config.LoadFromResources();
    LocaleManager.LoadFromResources();
  }
}
