// The Tween helpers animate through iTween and send their callbacks; Stop and StopByName.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TweenTests : IDisposable
{
	/// <summary>
	/// Receives the callbacks named in the tweens by method name; Moved records only its first
	/// update so the call list stays short.
	/// </summary>
	private class Recorder : MonoBehaviour
	{
		public readonly List<string> calls = new List<string>();
		public readonly List<float> values = new List<float>();
		private void Began() { calls.Add("start"); }
		private void Moved() { if (!calls.Contains("update")) calls.Add("update"); }
		private void Value(float v) { values.Add(v); }
		private void Done() { calls.Add("done"); }
	}

	public void Dispose() { EngineLoop.Reset(); }

	/// <summary>
	/// Both helpers allow for easing error; the quaternion check uses the absolute dot product
	/// because q and -q are the same rotation.
	/// </summary>
	private static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }
	private static bool Near(Quaternion a, Quaternion b) { return Mathf.Abs(Quaternion.Dot(a, b)) > 0.9999f; }

	[Fact]
	public void HelpersAnimateAndCallBack()
	{
		// The Renderer gives FadeTo a material colour to change, and the AudioSource gives AudioTo
		// its volume and pitch.
		var go = new GameObject("Target", typeof(Renderer), typeof(AudioSource));
		var rec = go.AddComponent<Recorder>();
		AudioSource audio = go.GetComponent<AudioSource>();
		GameObject looker = new GameObject("Looker"), turner = new GameObject("Turner"), spinner = new GameObject("Spinner");
		// Volume 0.2 and pitch 2 are checked at the end, together with the fade's alpha of 0.5.
		Tween.AudioTo(go, audio, 0.2f, 2f);
		Tween.FadeTo(go, 0.5f);
		Tween.ScaleTo(go, Vector3.one * 2);
		Tween.ValueTo(go, 0f, 10f, onUpdate: "Value");
		Tween.MoveTo(go, new Vector3(1, 2, 3), onStart: "Began", onUpdate: "Moved", onComplete: "Done");
		Tween.LookTo(looker, new Vector3(1, 0, 0));
		Tween.RotateTo(turner, new Vector3(0, 0, 90));
		Tween.RotateAdd(spinner, new Vector3(0, 270, 0));

		// The test expects these tweens to take about a second each: half a second in, the move is
		// only partway, and after 1.1 s all of them are done.
		EngineLoop.Run(0.5f);
		Assert.InRange(go.transform.localPosition.x, 0.1f, 0.9f);
		EngineLoop.Run(0.6f);
		Assert.Equal(new[] { "start", "update", "done" }, rec.calls);
		Assert.Equal(10f, rec.values[rec.values.Count - 1]);
		// More than 25 updates with rising values show that ValueTo reports every frame on its way
		// from 0 up to 10.
		Assert.True(rec.values.Count > 25 && rec.values[10] < rec.values[20]);
		Assert.True(Near(new Vector3(1, 2, 3), go.transform.localPosition));
		Assert.True(Near(Vector3.one * 2, go.transform.localScale));
		Assert.True(Near(new Vector3(0.2f, 2f, 0.5f), new Vector3(audio.volume, audio.pitch, go.renderer.material.color.a)));
		// Looking from the origin at (1,0,0) turns the forward axis to +x, which is a yaw of 90
		// degrees.
		Assert.True(Near(Quaternion.Euler(0, 90, 0), looker.transform.rotation));
		Assert.True(Near(Quaternion.Euler(0, 0, 90), turner.transform.rotation));
		Assert.True(Near(Quaternion.Euler(0, 270, 0), spinner.transform.rotation));
		// Finished tweens leave no iTween components behind.
		Assert.Empty(go.GetComponents<iTween>());
	}

	[Fact]
	public void SpeedDelayAndCallbackTargets()
	{
		var slow = new GameObject("Slow");
		var late = new GameObject("Late").AddComponent<Recorder>();
		var watcher = new GameObject("Watcher").AddComponent<Recorder>();
		// Speed 2 over 4 units gives a 2 s move instead of a fixed time: x is between 2 and 3 at
		// 1.25 s and arrives by 2.1 s.
		Tween.MoveTo(slow, new Vector3(4, 0, 0), speed: 2f);
		// After the 0.5 s delay the start callback goes to the moving object, while the complete
		// callback goes to watcher instead.
		Tween.MoveTo(late.gameObject, Vector3.one, delay: 0.5f, onStart: "Began", onCompleteTarget: watcher.gameObject, onComplete: "Done");

		EngineLoop.Run(0.4f);
		// Still inside the delay, so nothing has started or moved.
		Assert.Empty(late.calls);
		Assert.Equal(Vector3.zero, late.transform.position);
		EngineLoop.Run(0.85f);
		Assert.Equal(new[] { "start" }, late.calls);
		Assert.InRange(slow.transform.position.x, 2f, 3f);
		EngineLoop.Run(0.85f);
		Assert.True(Near(new Vector3(4, 0, 0), slow.transform.position));
		// Began still appears once, and Done reached only the watcher.
		Assert.Equal(new[] { "start" }, late.calls);
		Assert.Equal(new[] { "done" }, watcher.calls);
	}

	[Fact]
	public void StopAndStopByName()
	{
		var go = new GameObject("Target");
		Tween.MoveTo(go, Vector3.one, name: "move");
		Tween.ScaleTo(go, Vector3.one * 2);
		// Stopping by name removes only the move, so the scale keeps animating.
		Tween.StopByName(go, "move");
		EngineLoop.Run(0.5f);
		Assert.Equal(Vector3.zero, go.transform.position);
		Assert.True(go.transform.localScale.x > 1.2f);

		// Stop with no name halts every tween on the object and freezes the scale where it is.
		Tween.Stop(go);
		Vector3 scale = go.transform.localScale;
		EngineLoop.Run(1f);
		Assert.Equal(scale, go.transform.localScale);
		Assert.Empty(go.GetComponents<iTween>());
	}
}
