/*
 * Helpers for putting GameObjects into a hierarchy. AddChild either instantiates a prefab or
 * creates an empty object, parents it, resets its local pose, and copies the parent's layer onto
 * the whole new subtree.
 */
using UnityEngine;

public static class GameObjectExtensions {

  public static void ResetTransform(this GameObject go) {
    go.transform.localPosition = Vector3.zero;
    go.transform.localRotation = Quaternion.identity;
    go.transform.localScale = Vector3.one;
  }

  /// <summary>
  /// Depth-first: the object's own layer is set first, then each child's whole subtree.
  /// </summary>
  public static void SetLayerRecursively(this GameObject go, int layer) {
    go.layer = layer;
    foreach (Transform t in go.transform) {
      SetLayerRecursively (t.gameObject, layer);
    }
  }

  public static GameObject AddChild(this GameObject parent, GameObject prefab) {
    GameObject go = Object.Instantiate (prefab) as GameObject;
    if (go != null && parent != null) {
      Transform t = go.transform;
      // Assigning parent keeps the world pose, so the reset that follows is what places the child
      // exactly at the parent's origin.
      t.parent = parent.transform;
      go.ResetTransform ();
      go.SetLayerRecursively (parent.layer);
    }

    return go;
  }

  public static GameObject AddChild(this GameObject parent, string name = "") {
    GameObject go = new GameObject(name);

    // With a null parent, the new object stays at the root with default transform and layer.
    if (parent != null) {
      Transform t = go.transform;
      t.parent = parent.transform;
      go.ResetTransform ();
      go.SetLayerRecursively (parent.layer);
    }

    return go;
  }
}
