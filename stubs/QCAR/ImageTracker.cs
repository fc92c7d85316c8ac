/*
 * Stands in for the Vuforia (QCAR) SDK's ImageTracker: IsRunning follows Start/Stop and
 * ActiveDataSet is the data set last activated.
 */
public class ImageTracker
{
	public bool IsRunning { get; private set; }
	public DataSet ActiveDataSet { get; private set; }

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
		ActiveDataSet = dataSet;
		return true;
	}
}
