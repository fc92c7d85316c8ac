using UnityEngine;

/// <summary>
/// Shows the current section's help text
/// </summary>
public class UIInstructions : MonoBehaviour {

  private static UIInstructions instance;
  public static UIInstructions Instance { get { return instance; } }

  [SerializeField]
  private UILabel label;

  void Awake() {
    instance = this;
  }

  public void SetText(string text) {
    label.text = text;
  }
}
