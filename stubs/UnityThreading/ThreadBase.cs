/*
 * Stands in for Unity Threading Helper's ThreadBase: Start runs Do on a new thread and steps the
 * enumerator it returns, if any, to its end there.
 */
using System.Collections;
using System.Threading;

namespace UnityThreading
{
	public abstract class ThreadBase
	{
		// The scripts' threads pass false and start themselves.
		protected ThreadBase(Dispatcher targetDispatcher, bool autoStartThread)
		{
		}

		public void Start()
		{
			new Thread(Run) { IsBackground = true }.Start();
		}

		private void Run()
		{
			IEnumerator enumerator = Do();
			if (enumerator != null)
				while (enumerator.MoveNext()) {}
		}

		protected abstract IEnumerator Do();
	}
}
