// UIFadeInOut fades its widgets in, out, and in then out, with its events.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FadeTests : IDisposable
{
	public void Dispose() { EngineLoop.Reset(); }

	[Fact]
	public void FadesInAndOutWithEvents()
	{
		var root = new GameObject("Fade");
		var widget = new GameObject("Sprite").AddComponent<UISprite>();
		widget.transform.parent = root.transform;
		var fade = root.AddComponent<UIFadeInOut>();
		Assert.Equal(0f, widget.alpha);
		var events = new List<string>();
		fade.OnFadeIn += () => events.Add("in " + widget.alpha);
		fade.OnFadeOut += () => events.Add("out " + widget.alpha);

		fade.FadeIn();
		EngineLoop.Run(0.5f);
		Assert.InRange(widget.alpha, 0.1f, 0.9f);
		EngineLoop.Run(0.6f);
		fade.FadeOut();
		EngineLoop.Run(1.1f);
		Assert.Equal(new[] { "in 1", "out 0" }, events);
		Assert.False(root.activeSelf);

		// In and out from a hidden object: it shows itself, fades in, then out, and hides again.
		events.Clear();
		fade.FadeInOut();
		Assert.True(root.activeSelf);
		EngineLoop.Run(1.1f);
		Assert.Equal(new[] { "in 1" }, events);
		EngineLoop.Run(1.1f);
		Assert.Equal(new[] { "in 1", "out 0" }, events);
		Assert.False(root.activeSelf);
	}
}
