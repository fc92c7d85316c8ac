/*
 * Stands in for the Vuforia (QCAR) SDK's CameraDevice: keeps the focus mode last set, readable
 * through CurrentFocusMode.
 */
public class CameraDevice
{
	public enum FocusMode
	{
		FOCUS_MODE_TRIGGERAUTO = 1,
	}

	private static CameraDevice instance = new CameraDevice();
	public static CameraDevice Instance { get { return instance; } }

	public FocusMode CurrentFocusMode { get; private set; }

	public bool SetFocusMode(FocusMode mode)
	{
		CurrentFocusMode = mode;
		return true;
	}
}
