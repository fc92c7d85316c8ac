// Range/Range3D, Inertia/Inertia3D, HexUtil and the Transform/GameObject/Component extensions.
using System;
using UnityEngine;
using Xunit;

public class MathTests : IDisposable
{
	/// <summary>
	/// Resets the static engine loop, which the tests share; they run one at a time.
	/// </summary>
	public void Dispose() { EngineLoop.Reset(); }

	[Fact]
	public void InertiaSmoothsLimitsAndLoops()
	{
		EngineLoop.Frame(); // sets Time.deltaTime
		// The range 0..10 clamps the target, so a target of 20 reads back as 10 after one Update.
		var plain = new Inertia(0f, 0.1f, new Range(0, 10)) { target = 20 };
		plain.Update();
		Assert.Equal(10f, plain.target);
		// One step with factor 0.1 moves only part of the way, so the value lies strictly between
		// the start and the end.
		Assert.InRange(plain.value, 0.01f, 9.99f);
		// The loop stops when plain converts to false or after 100 steps; the float conversion
		// must then equal the clamped target.
		for (int i = 0; i < 100 && plain; i++) plain.Update();
		Assert.Equal(10f, (float)plain);

		var angle = new Inertia(350f, 0.1f) { isAngle = true, target = 10 };
		angle.Update();
		// From 350 to 10 the short way is +20 through 360, so the value rises instead of falling
		// toward 10.
		Assert.True(angle.value > 350f); // the short way round

		// With loopRange set, the target 370 wraps into 0..360 as 10, and the value after one step
		// from 350 is expected near 0.
		var loop = new Inertia(350f, 0.1f, new Range(0, 360)) { loopRange = true, target = 370 };
		loop.Update();
		Assert.Equal(10f, loop.target);
		Assert.InRange(loop.value, -10f, 10f);

		var move = new Inertia3D(Vector3.zero, 0.1f) { target = new Vector3(1, 2, 3) };
		for (int i = 0; i < 100; i++) move.Update();
		Assert.Equal(new Vector3(1, 2, 3), (Vector3)move);
	}

	[Fact]
	public void RangesLimitLoopAndLerp()
	{
		var range = new Range(0, 10);
		// Limit clamps -1 to 0 and 11 to 10, while LimitLoop wraps -2 to 8 and 12 to 2 within the
		// 0..10 range.
		Assert.Equal(new[] { 0f, 10f, 5f, 8f, 2f, 1f }, new[] { range.Limit(-1), range.Limit(11), range.LimitLoop(5),
			range.LimitLoop(-2), range.LimitLoop(12), range.Percentage(20) });
		var box = new Range3D(new Vector2(0, 1), new Vector2(0, 2), new Vector2(0, 4));
		// Each axis is clamped to its own range: x goes from 5 to 1 and y from -1 to 0, while z =
		// 3 already fits in 0..4.
		Assert.Equal(new Vector3(1, 0, 3), box.Limit(new Vector3(5, -1, 3)));
		// Wrapping is per axis: x 1.5 in 0..1 becomes 0.5, and y -0.5 in 0..2 becomes 1.5.
		Assert.Equal(new Vector3(0.5f, 1.5f, 3), box.LimitLoop(new Vector3(1.5f, -0.5f, 3)));
		// Lerp(0.5) takes the midpoint of every axis range: 0.5, 1 and 2.
		Assert.Equal(new Vector3(0.5f, 1, 2), box.Lerp(0.5f));
		Assert.True(box.Contains(new Vector3(1, 2, 0)));
		// y = 2.5 lies outside 0..2, so the point is rejected even though x and z fit.
		Assert.False(box.Contains(new Vector3(0.5f, 2.5f, 1)));
	}

	[Fact]
	public void HexConverts()
	{
		Assert.Equal(255, "fF".HexToInt());
		// Input that is not hex gives 0 instead of throwing.
		Assert.Equal(0, "zz".HexToInt());
		Assert.Equal("0A", 10.ToHex());
		// Each channel is written as two upper-case hex digits in R, G, B, A order, and 0.5 comes
		// out as 80.
		Assert.Equal("FF800000", new Color(1, 0.5f, 0, 0).ColorToHex());
	}

	[Fact]
	public void ExtensionsPlaceAndFind()
	{
		var root = new GameObject("root") { layer = 3 };
		BoxCollider box = root.AddComponent<BoxCollider>();
		root.transform.position = new Vector3(1, 2, 3);
		GameObject child = root.AddChild("child");
		var prefab = new GameObject("prefab");
		prefab.transform.localPosition = Vector3.one;
		// The prefab copy goes under child and ends on layer 3; its world position equals the
		// root's (1,2,3), not offset by the prefab's local (1,1,1).
		GameObject copy = child.AddChild(prefab);
		Assert.Same(child.transform, copy.transform.parent);
		Assert.Equal(3, copy.layer);
		Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
		Assert.True(root.transform.IsChild(copy.transform));
		Assert.False(copy.transform.IsChild(root.transform));
		Assert.Same(box, copy.transform.GetComponentInParent<BoxCollider>());

		// SetPositionY changes only the world y and keeps x and z.
		copy.transform.SetPositionY(5);
		copy.transform.SetLocalRotationZ(90);
		Assert.Equal(new Vector3(1, 5, 3), copy.transform.position);
		Assert.Equal(90f, copy.transform.localEulerAngles.z, 3);
	}
}
