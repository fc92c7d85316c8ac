/*
 * Stands in for the Vuforia (QCAR) SDK's ImageTracker: IsRunning follows Start/Stop.
 */
public class ImageTracker
{
	public bool IsRunning { get; private set; }

	public bool Start()
	{
		IsRunning = true;
		return true;
	}

	public void Stop()
	{
		IsRunning = false;
	}

	public DataSet CreateDataSet()
	{
		return new DataSet();
	}

	public bool ActivateDataSet(DataSet dataSet)
	{
		return true;
	}
}
