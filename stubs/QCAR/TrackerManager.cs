/*
 * Stands in for the Vuforia (QCAR) SDK's TrackerManager: holds one tracker of each type once inited.
 */
using System;
using System.Collections.Generic;

public class TrackerManager
{
	private static TrackerManager instance = new TrackerManager();
	public static TrackerManager Instance { get { return instance; } }

	private Dictionary<Type, object> trackers = new Dictionary<Type, object>();

	public T GetTracker<T>() where T : class
	{
		object tracker;
		return trackers.TryGetValue(typeof(T), out tracker) ? (T)tracker : null;
	}

	public T InitTracker<T>() where T : class, new()
	{
		T tracker = GetTracker<T>();
		if (tracker == null) {
			tracker = new T();
			trackers[typeof(T)] = tracker;
		}
		return tracker;
	}
}
