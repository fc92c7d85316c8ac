/*
 * Extension helpers on Transform: a test of whether one transform lies in another's subtree, and
 * setters that replace one axis of world or local position, rotation, or local scale while keeping
 * the other two.
 */
using UnityEngine;

public static class TransformExtensions {

  /// <summary>
  /// This walks up from child through each parent. With A above B above C, A.IsChild(C) is true and
  /// C.IsChild(A) is false, and a transform counts as its own child, so A.IsChild(A) is true. A
  /// null argument gives false.
  /// </summary>
  public static bool IsChild(this Transform parent, Transform child) {
    if (parent == null || child == null)
      return false;
    
    while (child != null) {
      if (child == parent) {
        return true;
      }
      child = child.parent;
    }
    
    return false;
  }

  /// <summary>
  /// Vector3 is a struct returned by a property, so its components cannot be assigned in place; a
  /// whole new vector is built and assigned instead.
  /// </summary>
  public static void SetPositionX(this Transform transform, float x) { transform.position = new Vector3(x, transform.position.y, transform.position.z); }
  public static void SetPositionY(this Transform transform, float y) { transform.position = new Vector3(transform.position.x, y, transform.position.z); }
  public static void SetPositionZ(this Transform transform, float z) { transform.position = new Vector3(transform.position.x, transform.position.y, z); }

  public static void SetLocalPositionX(this Transform transform, float x) { transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z); }
  public static void SetLocalPositionY(this Transform transform, float y) { transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z); }
  public static void SetLocalPositionZ(this Transform transform, float z) { transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z); }

  /// <summary>
  /// The other two axes are read back from eulerAngles, which Unity normalizes to 0..360 and may
  /// re-express. Setting X to 100 reads back as (80, 180, 180), so a later single-axis set starts
  /// from those values.
  /// </summary>
  public static void SetRotationX(this Transform transform, float x) { transform.rotation = Quaternion.Euler(new Vector3(x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z)); }
  public static void SetRotationY(this Transform transform, float y) { transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, y, transform.rotation.eulerAngles.z)); }
  public static void SetRotationZ(this Transform transform, float z) { transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, z)); }

  public static void SetLocalRotationX(this Transform transform, float x) { transform.localRotation = Quaternion.Euler(new Vector3(x, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z)); }
  public static void SetLocalRotationY(this Transform transform, float y) { transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, y, transform.localRotation.eulerAngles.z)); }
  public static void SetLocalRotationZ(this Transform transform, float z) { transform.localRotation = Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, z)); }

  /// <summary>
  /// Only local scale has setters, because world scale (lossyScale) is read-only in Unity.
  /// </summary>
  public static void SetLocalScaleX(this Transform transform, float x) { transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z); }
  public static void SetLocalScaleY(this Transform transform, float y) { transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z); }
  public static void SetLocalScaleZ(this Transform transform, float z) { transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z); }
}
