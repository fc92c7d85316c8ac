// The pools make, hand out and take back objects as their kind needs.
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class PoolTests : IDisposable
{
	public class Ticker : MonoBehaviour
	{
		public int ticks;
		public IEnumerator Tick() { while (true) { ticks++; yield return null; } }
	}

	public void Dispose() { EngineLoop.Reset(); }

	[Fact]
	public void GameObjectPoolParentsResetsAndHides()
	{
		var parent = new GameObject("parent") { layer = 5 };
		var original = new GameObject("original");
		new GameObject("child").transform.parent = original.transform;
		original.transform.localPosition = new Vector3(1, 2, 3);
		original.transform.localScale = new Vector3(2, 2, 2);
		int recycled = 0;
		// The pool starts with one copy of original under parent; the callback counts into
		// recycled, and the test expects one call after one Return.
		IPool<GameObject> pool = new GameObjectPool(parent, original, true, 1, go => recycled++, true);
		GameObject first = pool.Get();
		Assert.Same(parent.transform, first.transform.parent);
		// Copies take the parent's layer down to their children (5), and their local position and
		// scale are reset rather than copied from original's (1,2,3) and 2.
		Assert.Equal(5, first.transform.GetChild(0).gameObject.layer);
		Assert.Equal(Vector3.zero, first.transform.localPosition);
		Assert.Equal(Vector3.one, first.transform.localScale);
		Assert.True(first.activeSelf);
		Assert.Equal(HideFlags.None, first.hideFlags);

		GameObject second = pool.Get(); // the pool is empty: a new copy
		Assert.NotSame(first, second);
		Assert.Same(parent.transform, second.transform.parent);
		Assert.True(second.activeSelf);

		// Return both deactivates the object and hides it from the hierarchy, and puts it back so
		// that Count becomes 1.
		pool.Return(first);
		Assert.False(first.activeSelf);
		Assert.Equal(HideFlags.HideInHierarchy, first.hideFlags);
		Assert.Equal(1, recycled);
		Assert.Equal(1, pool.Count);
	}

	[Fact]
	public void MonoBehaviourPoolEnablesAndStopsCoroutines()
	{
		var holder = new GameObject("holder");
		// The pool is prefilled with one Ticker on holder, which stays disabled until it is handed
		// out.
		IPool<Ticker> pool = new MonoBehaviourPool<Ticker>(holder, 1);
		Assert.False(holder.GetComponent<Ticker>().enabled);
		Ticker ticker = pool.Get();
		Assert.True(ticker.enabled);
		ticker.StartCoroutine(ticker.Tick());
		EngineLoop.Frame();
		// Return disables the behaviour and stops its coroutines, so the tick count stays fixed
		// through the next 0.2 seconds.
		pool.Return(ticker);
		int ticks = ticker.ticks;
		EngineLoop.Run(0.2f);
		Assert.False(ticker.enabled);
		Assert.Equal(ticks, ticker.ticks);
	}

	[Fact]
	public void GenericPoolBuildsWithItsConstructor()
	{
		int made = 0, recycled = 0, disabled = 0, activated = 0;
		// Two objects are made up front and the third Get builds one more, so made is 3; as the
		// counts show, the disable delegate runs on each creation and each Return, and the
		// activate delegate on each Get.
		IPool<GameObject> pool = new GenericPool<GameObject>(() => { made++; return new GameObject(); }, 2,
			g => recycled++, g => disabled++, g => activated++);
		GameObject first = pool.Get();
		pool.Get();
		pool.Get();
		Assert.Equal(new[] { 3, 3, 0 }, new[] { made, disabled, pool.Count });
		pool.Return(first);
		var left = new GameObject[1];
		// CopyTo fills the array from the pool, which holds only the one returned object.
		pool.CopyTo(left);
		Assert.Same(first, left[0]);
		Assert.Equal(new[] { 4, 3, 1 }, new[] { disabled, activated, recycled });
	}
}
