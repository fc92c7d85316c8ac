/*
 * Replaces NGUI, the UI toolkit: UIScrollView (its children are the content, its panel's visible
 * area the view) and UICenterOnChild (when a drag ends, centres the child nearest the view's centre).
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public float momentumAmount = 35f;
	public OnDragNotification onDragFinished;

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	// 0 puts the content's left (top) edge on the view's, 1 its right (bottom) edge; no scroll bars here.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Rect b = NGUITools.Bounds(transform, transform, false);
		Vector4 r = GetComponent<UIPanel>().region;
		float moveX = Mathf.Lerp(r.x - r.z / 2f - b.xMin, r.x + r.z / 2f - b.xMax, x);
		float moveY = Mathf.Lerp(r.y + r.w / 2f - b.yMax, r.y - r.w / 2f - b.yMin, y);
		MoveRelative(new Vector3(moveX, moveY, 0f));
	}

	public void MoveRelative(Vector3 relative)
	{
		foreach (Transform child in transform) child.localPosition += relative;
	}

	// Releasing a press ends the drag.
	public void Press(bool pressed)
	{
		if (!pressed && onDragFinished != null) onDragFinished();
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;
	private GameObject mCenteredObject;
	private UIScrollView mScrollView;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void Start()
	{
		mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		mScrollView.onDragFinished += Recenter;
	}

	private void Recenter()
	{
		if (!NGUITools.GetActive(this)) return;
		Transform view = mScrollView.transform;
		Vector4 r = mScrollView.GetComponent<UIPanel>().region;
		var centre = new Vector3(r.x, r.y, 0f);
		Transform nearest = null;
		float distance = float.MaxValue;
		foreach (Transform child in transform)
		{
			Vector3 at = view.InverseTransformPoint(child.position);
			float d = new Vector2(at.x - centre.x, at.y - centre.y).magnitude;
			if (child.gameObject.activeInHierarchy && d < distance)
			{
				nearest = child;
				distance = d;
			}
		}
		if (nearest == null) return;
		Vector3 move = centre - view.InverseTransformPoint(nearest.position);
		mScrollView.MoveRelative(new Vector3(move.x, move.y, 0f));
		mCenteredObject = nearest.gameObject;
		if (onFinished != null) onFinished();
	}
}
