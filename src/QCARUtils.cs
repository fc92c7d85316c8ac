/*
 * Static helpers around the Vuforia (QCAR) tracker. They trigger camera autofocus and start or
 * stop the image tracker. Load reads a dataset from an absolute path, activates it, and reports
 * the outcome as a DataSetLoadStatus.
 */
using UnityEngine;

public class QCARUtils 
{	
	public delegate void DataSetTrackableBehaviourCreationHandler(DataSetTrackableBehaviour trackableBehaviour);	
	
	/// <summary>
	/// Outcomes of Load: the dataset was activated, the file was missing, or the file existed but
	/// failed to load.
	/// </summary>
	public enum DataSetLoadStatus
	{
		Loaded,
		NotFound,
		NotLoaded,
	}
	
    public static void Focus()
	{
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
	}

	public static void SetTrackingEnabled(bool value)
	{
		ImageTracker imageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		// Without an initialised image tracker this call has no effect.
		if (imageTracker != null) {
			if (value) {
				imageTracker.Start();	
			} else {
				imageTracker.Stop();
			}
		}
	}

	private static DataSetLoadStatus Load(string datasetToLoad, ref DataSet activeDataSet)
	{
	    // Creates the image tracker first so the dataset can be created from it.
	    if (TrackerManager.Instance.GetTracker<ImageTracker>() == null)
	    {
	        TrackerManager.Instance.InitTracker<ImageTracker>();
	    }

	    if (DataSet.Exists(datasetToLoad, DataSet.StorageType.STORAGE_ABSOLUTE))
	    {
	        var dataSetTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
	        var dataSet = dataSetTracker.CreateDataSet();
			
	        if (dataSet.Load(datasetToLoad, DataSet.StorageType.STORAGE_ABSOLUTE)) 
	        {
				dataSetTracker.ActivateDataSet(dataSet);
				
				// The caller's activeDataSet is written only on success; NotFound and NotLoaded
				// leave it unchanged.
				activeDataSet = dataSet;
				return DataSetLoadStatus.Loaded;
	        }
	        else
	        {
	            return DataSetLoadStatus.NotLoaded;
	        }					
	    }
	    else
	    {
	        return DataSetLoadStatus.NotFound;
	    }
	}
}
