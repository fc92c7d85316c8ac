/*
 * Wraps a callback that receives this thread and returns an enumerator, which becomes the
 * ThreadBase body; the thread starts at construction unless autoStartThread is false.
 */
using System;
using System.Threading;

namespace UnityThreading
{
	/// <summary>
	/// Thread used to run a simple action that returns an Enumatable.
	/// </summary>
	public class EnumeratableActionThread : ThreadBase
	{
		Func<ThreadBase, System.Collections.IEnumerator> enumeratableAction;
		
		public EnumeratableActionThread(Func<ThreadBase, System.Collections.IEnumerator> enumeratableAction)
			: this(enumeratableAction, true)
		{
		}

		public EnumeratableActionThread(Func<ThreadBase, System.Collections.IEnumerator> enumeratableAction, bool autoStartThread)
			: base(Dispatcher.Current, false)
		{
			this.enumeratableAction = enumeratableAction;
			if(autoStartThread) {
				this.Start();
			}
		}
		
		protected override System.Collections.IEnumerator Do ()
		{
			// Whatever the callback returns, including null, is passed straight back.
			return this.enumeratableAction(this);
		}
	}
}
