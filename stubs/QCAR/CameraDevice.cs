/*
 * Stands in for the Vuforia (QCAR) SDK's CameraDevice: keeps the focus mode last set, readable
 * through CurrentFocusMode.
 */
public class CameraDevice
{
	public enum FocusMode
	{
		FOCUS_MODE_NORMAL,
		FOCUS_MODE_TRIGGERAUTO,
		FOCUS_MODE_CONTINUOUSAUTO,
		FOCUS_MODE_INFINITY,
		FOCUS_MODE_MACRO,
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
