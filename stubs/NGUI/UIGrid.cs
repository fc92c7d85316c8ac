/*
 * Replaces NGUI, the UI toolkit: UIGrid, which lays its children out in cells, by rows
 * (Horizontal) or columns (Vertical), maxPerLine to a line (0: one line), optionally sorted by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public OnReposition onReposition;

	protected bool mInitDone;
	protected bool mReposition;
	protected UIPanel mPanel;

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	void Start()
	{
		if (!mInitDone) Init();
		Reposition();
	}

	void Update()
	{
		if (mReposition) Reposition();
	}

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	// Before Start, only marks the layout as pending.
	public virtual void Reposition()
	{
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		if (!mInitDone) Init();
		mReposition = false;
		var list = new List<Transform>();
		foreach (Transform child in transform) if (!hideInactive || NGUITools.GetActive(child.gameObject)) list.Add(child);
		if (sorted) list.Sort(SortByName);
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * cell, -cellHeight * line, z) : new Vector3(cellWidth * line, -cellHeight * cell, z);
		}
		if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(transform, true);
		if (onReposition != null) onReposition();
	}
}
