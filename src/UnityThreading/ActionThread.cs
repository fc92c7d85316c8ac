/*
 * Runs a caller-supplied callback as the body of a ThreadBase, which starts at construction unless
 * told otherwise.
 */
using System;
using System.Threading;

namespace UnityThreading
{
	/// <summary>
	/// Thread used to run a simple Action.
	/// </summary>
	public class ActionThread : ThreadBase
	{
		Action<ActionThread> action;
		
		public ActionThread(Action<ActionThread> action)
			: this(action, true)
		{
		}
		
		public ActionThread(Action<ActionThread> action, bool autoStartThread)
			: base(Dispatcher.Current, false)
		{
			this.action = action;
			if(autoStartThread) {
				this.Start();
			}
		}
		
		protected override System.Collections.IEnumerator Do ()
		{
			// The callback receives this thread; Do then returns null, so no enumerator is handed
			// back.
			this.action(this);
			
			return null;
		}
	}
}
