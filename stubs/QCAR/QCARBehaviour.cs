/*
 * Stands in for the Vuforia (QCAR) SDK's AR camera behaviour: on Awake it inits the image tracker,
 * as the SDK's camera does. There is no camera device here.
 */
using UnityEngine;

public class QCARBehaviour : MonoBehaviour
{
	void Awake()
	{
		if (TrackerManager.Instance.GetTracker<ImageTracker>() == null)
			TrackerManager.Instance.InitTracker<ImageTracker>();
	}
}
