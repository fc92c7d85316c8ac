// ActionThread and EnumeratableActionThread run their callback on another thread.
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityThreading;
using Xunit;

public class ThreadTests
{
	[Fact]
	public void CallbacksRunOnAnotherThread()
	{
		int caller = Thread.CurrentThread.ManagedThreadId;
		int worker = caller;
		var done = new ManualResetEventSlim();
		// Built with false, the thread does not run until Start, and the 200 ms wait confirms that
		// the callback has not fired yet.
		var thread = new ActionThread(t => { worker = Thread.CurrentThread.ManagedThreadId; done.Set(); }, false);
		Assert.False(done.Wait(200)); // not started yet
		thread.Start();
		Assert.True(done.Wait(5000));
		Assert.NotEqual(caller, worker);

		var steps = new List<int>();
		var ended = new ManualResetEventSlim();
		// There is no Start call here: the test expects this thread to begin on construction and
		// to step through the whole enumerator.
		new EnumeratableActionThread(t => Steps(steps, ended));
		Assert.True(ended.Wait(5000));
		Assert.Equal(3, steps.Count);
		Assert.DoesNotContain(caller, steps);
	}

	/// <summary>
	/// Records the thread id at each of three steps, then signals the end so the caller can stop
	/// waiting.
	/// </summary>
	private static IEnumerator Steps(List<int> steps, ManualResetEventSlim ended)
	{
		for (int i = 0; i < 3; i++) {
			steps.Add(Thread.CurrentThread.ManagedThreadId);
			yield return null;
		}
		ended.Set();
	}
}
