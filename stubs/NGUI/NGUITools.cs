/*
 * Replaces NGUI, the UI toolkit: NGUITools, its helpers for finding components, activity and
 * widget colliders.
 */
using UnityEngine;

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go.transform.GetComponentInParent<T>();
	}

	public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

	// Adds a box collider covering the object's widgets, or resizes the one it has.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Rect b = Bounds(go.transform, go.transform, true);
		box.size = new Vector3(b.width, b.height, 0f);
		return box;
	}

	// The rectangle the widgets under content cover, in relativeTo's space (each widget centred on its transform).
	internal static Rect Bounds(Transform relativeTo, Transform content, bool includeInactive)
	{
		Vector3 at = relativeTo.InverseTransformPoint(content.position);
		float x0 = at.x, y0 = at.y, x1 = at.x, y1 = at.y;
		bool first = true;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(includeInactive))
		{
			at = relativeTo.InverseTransformPoint(w.transform.position);
			Vector3 scale = w.transform.lossyScale, rs = relativeTo.lossyScale;
			float hx = w.width * scale.x / rs.x / 2f, hy = w.height * scale.y / rs.y / 2f;
			x0 = first ? at.x - hx : Mathf.Min(x0, at.x - hx);
			y0 = first ? at.y - hy : Mathf.Min(y0, at.y - hy);
			x1 = first ? at.x + hx : Mathf.Max(x1, at.x + hx);
			y1 = first ? at.y + hy : Mathf.Max(y1, at.y + hy);
			first = false;
		}
		return new Rect(x0, y0, x1 - x0, y1 - y0);
	}
}
