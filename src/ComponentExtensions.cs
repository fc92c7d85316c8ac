/*
 * Returns the nearest component of type T, looking first on the given component's own GameObject
 * and then up each parent in turn; null input or no match gives null.
 */
using UnityEngine;

public static class ComponentExtensions {

  public static T GetComponentInParent<T>(this Component c) where T : Component {
    if (c == null)
      return null;

    T com = c.GetComponent<T>();
    if (com == null) {
      for (Transform trans = c.transform.parent; trans != null && com == null; trans = trans.parent) {
        com = trans.gameObject.GetComponent<T>();
      }
    }
    return com;
  }
}
