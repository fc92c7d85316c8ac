// The Stretch components size widgets, colliders and clipping from the UIRoot and the screen
// (768x1024 here); NGUIGridAdvanced lays its children out by pivot, arrangement and "N - name" order.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets its own UI root, so layouts from earlier tests do not carry over.
/// </summary>
public class LayoutTests : IDisposable
{
	private readonly UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();

	public LayoutTests()
	{
		// Constrained to a height of 512 on the 1024-pixel screen, one UI unit is two pixels, so
		// the screen spans 384 by 512 units. The sizes below derive from that.
		root.scalingStyle = UIRoot.Scaling.Constrained;
		root.manualHeight = 512;
	}

	public void Dispose() { EngineLoop.Reset(); }

	private GameObject Child(string name)
	{
		var go = new GameObject(name);
		go.transform.parent = root.transform;
		return go;
	}

	private StretchTexture Texture(int width, int height)
	{
		GameObject go = Child("Texture");
		go.AddComponent<UITexture>().mainTexture = new Texture2D(width, height);
		return go.AddComponent<StretchTexture>();
	}

	[Fact]
	public void StretchesFromTheRootAndClipsOnce()
	{
		// A 200x100 texture is fitted to the 384-unit width, so it keeps its 2:1 ratio at 384x192.
		StretchTexture fit = Texture(200, 100);
		var box = Child("Button").AddComponent<StretchCollider>();
		// The collider size is 0.5 × 384 + 10 = 202 by 0.25 × 512 = 128.
		box.relativeSize = new Vector2(0.5f, 0.25f);
		box.offsetSize = new Vector2(10f, 0f);
		var line = Child("Label").AddComponent<StretchLabelLineWidth>();
		line.style = StretchLabelLineWidth.Style.Horizontal;
		// The line width is 0.5 × 384 − 20 = 172.
		line.relativeSize = 0.5f;
		line.offsetSize = -20f;
		var clip = Child("Panel").AddComponent<StretchPanelClipping>();
		clip.runOnlyOnce = true;
		// The clip centre is 0.5 × 384 = 192 on x and 0 on y. Its size is 384 by 0.5 × 512 = 256.
		clip.relativeCenter = new Vector2(0.5f, 0f);
		clip.relativeSize = new Vector2(1f, 0.5f);
		UIPanel panel = clip.GetComponent<UIPanel>();
		EngineLoop.Frame();

		UITexture texture = fit.GetComponent<UITexture>();
		Assert.Equal(new[] { 384, 192 }, new[] { texture.width, texture.height });
		Assert.Equal(new Vector3(202f, 128f, 1f), box.GetComponent<BoxCollider>().size);
		Assert.Equal(172, line.GetComponent<UILabel>().width);
		Assert.Equal(new Vector4(192f, 0f, 384f, 256f), panel.baseClipRegion);
		// With runOnlyOnce set, the component is expected to remove itself after its first frame.
		Assert.Null(panel.GetComponent<StretchPanelClipping>());

		root.scalingStyle = UIRoot.Scaling.Flexible;
		// Flexible scaling uses screen pixels, so StretchToFill gives the full 768x1024 and
		// ignores the aspect ratio. The collider becomes 0.5 × 768 + 10 = 394 by 0.25 × 1024 =
		// 256.
		fit.scaleMode = ScaleMode.StretchToFill;
		EngineLoop.Frame();
		Assert.Equal(new[] { 768, 1024 }, new[] { texture.width, texture.height });
		Assert.Equal(new Vector3(394f, 256f, 1f), box.GetComponent<BoxCollider>().size);
	}

	[Fact]
	public void CropsTowardsItsPivot()
	{
		foreach (bool wide in new[] { true, false })
		{
			StretchTexture crop = wide ? Texture(200, 100) : Texture(100, 200);
			// A 2:1 texture cropped into a 400x400 square shows half of its long side, so the uv
			// size there is 0.5.
			crop.width = crop.height = 400f;
			crop.scaleMode = ScaleMode.ScaleAndCrop;
			var pivots = wide ? new[] { StretchTexture.CropPivots.Top, StretchTexture.CropPivots.TopLeft, StretchTexture.CropPivots.BottomRight }
				: new[] { StretchTexture.CropPivots.Left, StretchTexture.CropPivots.TopRight, StretchTexture.CropPivots.BottomLeft };
			// A centred pivot starts the window at 0.25. Left or bottom starts it at 0, and right
			// or top at 0.5, since uv y counts from the bottom.
			float[] starts = { 0.25f, wide ? 0f : 0.5f, wide ? 0.5f : 0f };
			for (int i = 0; i < 3; i++)
			{
				crop.cropPivot = pivots[i];
				EngineLoop.Frame();
				Rect uv = crop.GetComponent<UITexture>().uvRect;
				Assert.Equal(wide ? new Vector4(starts[i], 0f, 0.5f, 1f) : new Vector4(0f, starts[i], 1f, 0.5f), new Vector4(uv.x, uv.y, uv.width, uv.height));
				// Cropping changes only the uv rect; the widget keeps its 400 width.
				Assert.Equal(400, crop.GetComponent<UITexture>().width);
			}
		}
	}

	private NGUIGridAdvanced Grid(params string[] names)
	{
		GameObject go = Child("Grid");
		// The children exist before the grid component is added, so they are present for its first
		// layout.
		foreach (string name in names) new GameObject(name).transform.parent = go.transform;
		var grid = go.AddComponent<NGUIGridAdvanced>();
		grid.cellWidth = 10f;
		grid.cellHeight = 20f;
		grid.sorted = true;
		return grid;
	}

	private static void AssertLayout(UIGrid grid, params float[] xy)
	{
		// Reads xy as (x, y) pairs, one pair per child in sibling order.
		for (int i = 0; i < xy.Length / 2; i++) Assert.Equal(new Vector3(xy[2 * i], xy[2 * i + 1], 0f), grid.transform.GetChild(i).localPosition);
	}

	[Fact]
	public void GridPlacesByPivotAndArrangement()
	{
		NGUIGridAdvanced grid = Grid("1 - a", "2 - b", "3 - c");
		grid.maxPerLine = 2;
		grid.pivot = UIWidget.Pivot.Center;
		EngineLoop.Frame();
		// Two per line gives a grid 20 wide and 40 high. Centring it puts the cell centres at ±5
		// on x and ±10 on y.
		AssertLayout(grid, -5f, 10f, 5f, 10f, -5f, -10f);

		grid.pivot = UIWidget.Pivot.TopRight;
		grid.Reposition();
		// A top-right pivot anchors the first cell at 0,0, with columns going left by 10 and rows
		// going down by 20.
		AssertLayout(grid, 0f, 0f, -10f, 0f, 0f, -20f);

		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.pivot = UIWidget.Pivot.Bottom;
		grid.Reposition();
		// In Vertical arrangement, maxPerLine counts down each column, so the third child starts a
		// second column.
		AssertLayout(grid, -5f, 0f, -5f, 20f, 5f, 0f);

		grid.pivot = UIWidget.Pivot.Left;
		grid.Reposition();
		AssertLayout(grid, 0f, -10f, 0f, 10f, 10f, -10f);

		grid.pivot = UIWidget.Pivot.Right;
		grid.Reposition();
		AssertLayout(grid, 0f, -10f, 0f, 10f, -10f, -10f);
	}

	[Fact]
	public void GridSortsByNumberThenNameAndDescends()
	{
		// Numbered names sort by number, so "10 - a" comes after "2 - b". Unnumbered names,
		// including "2x" and "1x", sort by name.
		string[][] cases = { new[] { "2 - b", "10 - a", "1 - c" }, new[] { "b", "c", "a" }, new[] { "2x", "1x" } };
		float[][] ascending = { new[] { 10f, 20f, 0f }, new[] { 10f, 20f, 0f }, new[] { 0f, 10f } };
		for (int c = 0; c < cases.Length; c++)
		{
			NGUIGridAdvanced grid = Grid(cases[c]);
			grid.pivot = UIWidget.Pivot.TopLeft;
			EngineLoop.Frame();
			for (int i = 0; i < cases[c].Length; i++) Assert.Equal(ascending[c][i], grid.transform.GetChild(i).localPosition.x);
			grid.sort = NGUIGridAdvanced.Sort.Descending;
			grid.Reposition();
			int n = cases[c].Length - 1;
			// Descending order mirrors each ascending x across the row, which is n × 10 − x.
			for (int i = 0; i < cases[c].Length; i++) Assert.Equal(n * 10f - ascending[c][i], grid.transform.GetChild(i).localPosition.x);
		}
	}
}
