/*
 * Stands in for Unity Threading Helper's Dispatcher: only Current, the dispatcher handed to threads.
 */
namespace UnityThreading
{
	public class Dispatcher
	{
		private static Dispatcher current = new Dispatcher();
		public static Dispatcher Current { get { return current; } }
	}
}
