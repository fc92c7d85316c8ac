/*
 * Lays out the children of a UIGrid in rows or columns anchored to a chosen pivot. Reposition
 * first gathers the child transforms, leaving out inactive ones when hideInactive is set. It can
 * then sort them, either by a leading number or by name, and reverses the order for Descending.
 * Next it derives the line and column counts from arrangement and maxPerLine. Each item is then
 * placed from two running counters, with a sign and centering offset that depend on the pivot, and
 * its z is kept. Finally it may keep the grid inside its panel and fires onReposition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class NGUIGridAdvanced:UIGrid {

	/// <summary>
	/// Anchor of the layout; with the default Left and a horizontal arrangement, rows run rightward
	/// from x 0 and are centred vertically around y 0.
	/// </summary>
	public UIWidget.Pivot pivot =  UIWidget.Pivot.Left;
	/// <summary>
	/// The sort type to apply only when the transform names are sorted in ascending or descending order. 
	/// </summary>
	/// <value>The sort type to apply.</value>
	public Sort sort;
	
	public enum Sort {
		Ascending,
		Descending
	}
	
	[ContextMenu("Execute")]
	public override void Reposition ()
	{
		// While playing, an active grid that has not run Init only raises mReposition and leaves
		// the layout for later.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) {
			mReposition = true;
			return;
		}
		
		if (!mInitDone) 
			Init ();
			
		mReposition = false;
		Transform myTransform = transform;
		float localXPosition = 0f;
		float localYPosition = 0f;
		// Kept as floats so the centering divisions by 2f below give half-cell offsets.
		float linesCount=0f;
		float columnsCount=0f;
        List<Transform> list=new List<Transform>();

		for (int i=0; i < myTransform.childCount; ++i) {
			Transform child = myTransform.GetChild (i);
            if (child)
            {
                // Same as "not hideInactive, or the child is active": inactive children are
                // skipped only when hideInactive is on.
                if (!hideInactive || (hideInactive == true && NGUITools.GetActive(child.gameObject)))
                    list.Add(child);
            }
		}
	    
	    if (sorted)
	    {
	        if (myTransform.childCount > 0)
	        {
	            int tempQuantity;
	        
	            // The first character of the first child's name picks the mode: a digit means
	            // numeric sorting on every item, anything else means name sorting.
	            if (int.TryParse(myTransform.GetChild(0).name[0].ToString(), out tempQuantity))
	            {
	                try
	                {
	                    // Expects "{Number} - {Text}": for "12 - Foo" the hyphen is at 3,
	                    // Substring(0, 2) gives "12". With no hyphen, IndexOf is -1, Substring
	                    // throws inside ToList, and the list keeps its unsorted order.
	                    list = list.OrderBy(n => int.Parse(n.name.Substring(0, n.name.IndexOf('-') - 1).Trim())).ToList();
	                }
	                catch
	                {
	                    Debug.LogWarning("Grid items must have the following sintax: '{Number} - {Text}'");
	                }
	            }
	            else
	            {
	                list.Sort(SortByName);
	            }
            
	            // Reversal applies after either kind of sort, and also after a failed numeric
	            // sort.
	            if (sort == Sort.Descending) 
	                list.Reverse();
	        }
	    }

		int itemsCount = list.Count;
		
		switch (arrangement) {
			case Arrangement.Horizontal:
				// Example: 7 items, maxPerLine 3 gives 3 lines of 3 columns; maxPerLine 0 puts
				// every item on one line.
				linesCount = (maxPerLine == 0) ? 1 : Mathf.Ceil ((float)itemsCount / maxPerLine);
				columnsCount = (maxPerLine == 0) ? itemsCount : maxPerLine;
				break;
			case Arrangement.Vertical:
				// In the vertical arrangement maxPerLine limits items per column, so 7 items with
				// maxPerLine 3 give 3 columns of 3 lines.
				columnsCount = (maxPerLine == 0) ? 1f : Mathf.Ceil ((float) itemsCount / maxPerLine);
				linesCount = (maxPerLine == 0) ? itemsCount : maxPerLine;
				break;
		}
		
		// localXPosition is the index inside the current line and localYPosition the line index;
		// the vertical arrangement swaps their roles in each formula.
		for (int i = 0; i < itemsCount; i++) {
			Transform t = list [i];
			// The existing z is reused so items keep their depth.
			float depth = t.localPosition.z;	

			switch (pivot) {
				case UIWidget.Pivot.TopLeft:
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * localXPosition, -cellHeight * localYPosition, depth) : new Vector3 (cellWidth * localYPosition, -cellHeight * localXPosition, depth);
					localXPosition++;
					// With maxPerLine 0 this never wraps, so all items stay on one line.
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.Top:
					// Centres each line: with maxPerLine 3 and cellWidth 100, x runs -100, 0, 100,
					// and rows go downward.
					t.localPosition = (arrangement == Arrangement.Horizontal)? new Vector3 (cellWidth * (localXPosition - ((maxPerLine == 0) ? itemsCount - 1 : maxPerLine - 1) / 2f), -cellHeight * localYPosition, depth) : new Vector3 (cellWidth * (localYPosition - (columnsCount - 1) / 2f), -cellHeight * localXPosition, depth);
					localXPosition++;
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.TopRight:
					// localXPosition counts down here, so horizontal x goes 0, -w, -2w. The line
					// wraps once the counter reaches -maxPerLine.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * localXPosition, -cellHeight * localYPosition, depth) : new Vector3 (-cellWidth * localYPosition, cellHeight * localXPosition, depth);
					localXPosition--;
					if (localXPosition <= -maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.Left:
					// Centres the lines on y: with 3 lines and cellHeight 50, y runs 50, 0, -50.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * localXPosition, -cellHeight * (localYPosition - (linesCount - 1) / 2f), depth) : new Vector3 (cellWidth * localYPosition, cellHeight * (localXPosition - ((maxPerLine == 0) ? itemsCount - 1 : maxPerLine - 1) / 2f), depth);
					localXPosition++;
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.Center:
					// Centres both axes; in the vertical arrangement columns advance toward
					// negative x and items toward positive y.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * (localXPosition - ((maxPerLine == 0) ? itemsCount - 1 : maxPerLine - 1) / 2f), -cellHeight * (localYPosition - (linesCount - 1) / 2f), depth) : new Vector3 (-cellWidth * (localYPosition - (columnsCount - 1) / 2f), cellHeight * (localXPosition - ((maxPerLine == 0) ? itemsCount - 1 : maxPerLine - 1) / 2f) , depth);
					localXPosition++;
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
				break;
				case UIWidget.Pivot.Right:
					// Like Left, but x is negated, so items advance leftward from 0.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (-cellWidth * localXPosition, -cellHeight * (localYPosition - (linesCount - 1) / 2f), depth) : new Vector3 (-cellWidth * localYPosition, cellHeight * (localXPosition - ((maxPerLine == 0) ? itemsCount - 1 : maxPerLine - 1) / 2f), depth);
					localXPosition++;
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.BottomLeft:
					// Grows rightward and upward from the origin.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * localXPosition, cellHeight * localYPosition, depth) : new Vector3 (cellWidth * localYPosition, cellHeight * localXPosition, depth);
					localXPosition++;
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.Bottom:
					// Centres each line on x, like Top, but lines advance upward.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * (localXPosition - ((maxPerLine == 0) ? itemsCount - 1 : maxPerLine - 1) / 2f), cellHeight * localYPosition, depth) : new Vector3 (cellWidth * (localYPosition - (columnsCount - 1) / 2f), cellHeight * localXPosition , depth);
					localXPosition++;
					if (localXPosition >= maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
				case UIWidget.Pivot.BottomRight:
					// With the decrementing counter, horizontal items run leftward and lines stack
					// upward from the origin.
					t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3 (cellWidth * localXPosition, cellHeight * localYPosition, depth) : new Vector3 (-cellWidth * localYPosition, -cellHeight * localXPosition, depth);
					localXPosition--;
					if (localXPosition <= -maxPerLine && maxPerLine > 0) {
						localXPosition = 0;
						localYPosition++;
					}
					break;
			}
		}
		
		// Runs only after every child has its final position.
		if (keepWithinPanel && mPanel != null)
			mPanel.ConstrainTargetToBounds (myTransform, true);

		// Fires after the panel constraint.
		if (onReposition != null)
			onReposition ();
	}
}
