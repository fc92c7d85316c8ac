/*
 * Replaces NGUI, the UI toolkit: UIPanel (alpha, clip region, keeping content inside it) and
 * UIRoot (how the UI's height follows the screen).
 */
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	// Centre (x, y) and size (z, w); a zero size means the panel does not clip.
	public Vector4 baseClipRegion;

	// The visible area in the panel's space: the clip region, else the screen in UI units.
	internal Vector4 region
	{
		get
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float adjustment = root != null ? root.pixelSizeAdjustment : 1f;
			Vector4 r = baseClipRegion;
			if (r.z <= 0f) r.z = Screen.width * adjustment;
			if (r.w <= 0f) r.w = Screen.height * adjustment;
			return r;
		}
	}

	public float height { get { return region.w; } }

	// Moves the target the least distance that brings its widgets inside the visible area.
	public void ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Rect b = NGUITools.Bounds(transform, target, false);
		Vector4 r = region;
		var offset = new Vector3(Offset(b.xMin, b.xMax, r.x - r.z / 2f, r.x + r.z / 2f), Offset(b.yMin, b.yMax, r.y - r.w / 2f, r.y + r.w / 2f), 0f);
		target.position = target.position + transform.TransformPoint(offset) - transform.position;
	}

	private static float Offset(float min, float max, float low, float high)
	{
		return min < low ? low - min : max > high ? high - max : 0f;
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;

	// Flexible follows the screen's pixels; Constrained keeps manualHeight.
	public int activeHeight
	{
		get { return scalingStyle == Scaling.Constrained ? manualHeight : Screen.height; }
	}

	public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }
}
