/*
 * Slides the window's target along one axis. The shown position is pixelOffset; the hidden
 * position, initialPosition, comes from startOffset either as a fraction of the screen size or in
 * pixels. Play and PlayReverse build HOTween tweens of localPosition toward those points through
 * the base class's BuildTween. The immediate variants set the position directly and raise the
 * start and completion callbacks with the reverse flag.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class UIWindowSlideEffect : UIWindowEffect
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    public enum Units
    {
        Viewport,
        Pixels,
    }

    [SerializeField]
    private Orientation orientation;

    [SerializeField]
    private Units units;

    [SerializeField]
    private float startOffset;

	[SerializeField]
	private float pixelOffset;

    /// <summary>
    /// The hidden-state coordinate on the slide axis, set by SetInitPos.
    /// </summary>
    protected float initialPosition;

    // --------------------------------------------------------------------------------------------

    public float StartOffset
    {
        get { return startOffset; }
        set
        {
            startOffset = value;
            // Recomputed first, so the repositioning below uses the new offset.
            SetInitPos();

            // in case the window is already hidden, move the window to the new start pos when set
            if (!window.IsVisible && !window.IsAnimating)
            {
                // A hidden, idle window is moved at once; a visible or animating one uses the new
                // position on its next reverse play.
                if (orientation == Orientation.Horizontal)
                {
                    window.Target.transform.localPosition =
                        new Vector3(initialPosition, window.Target.transform.localPosition.y,
                            window.Target.transform.localPosition.z);
                }
                else
                {
                    window.Target.transform.localPosition =
                        new Vector3(window.Target.transform.localPosition.x, initialPosition,
                            window.Target.transform.localPosition.z);
                }
            }
        }
    }

    // --------------------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // With a zero offset only the error is logged and initialPosition is not computed.
        if (startOffset == 0)
        {
            Debug.LogError("Error: '" + name + "' startOffset can't be 0");
        }
        else
        {
            SetInitPos();
        }
    }

    private void SetInitPos()
    {
        switch (units)
        {
            case Units.Viewport:
                // Viewport units scale by the screen size on the matching axis: startOffset 0.5
                // with a Screen.width of 1920 gives 960.
                initialPosition = orientation == Orientation.Horizontal
                    ? Screen.width * startOffset
                    : Screen.height * startOffset;
                break;
            case Units.Pixels:
                // Pixel units use startOffset unchanged.
                initialPosition = startOffset;
                break;
        }
    }

    // --------------------------------------------------------------------------------------------

    public override void Play()
    {
        TweenParms tweenParms = new TweenParms();

		if (orientation == Orientation.Horizontal)
		{
			// PlugVector3X tweens only the x component, leaving y and z as they are.
			tweenParms.Prop("localPosition", new PlugVector3X(0.0f+pixelOffset));
		}
		else
		{
			tweenParms.Prop("localPosition", new PlugVector3Y(0.0f+pixelOffset));
		}

        BuildTween(window.Target.transform, tweenParms, false);
    }

    public override void PlayImmediate()
    {
        // The start and completion callbacks are raised back to back, because no tween runs in
        // between.
        CallOnStart(false);

        if (orientation == Orientation.Horizontal)
        {
			window.Target.transform.localPosition = new Vector3(0.0f+pixelOffset, window.Target.transform.localPosition.y, window.Target.transform.localPosition.z);
		}
		else
		{
			window.Target.transform.localPosition = new Vector3(window.Target.transform.localPosition.x, 0.0f+pixelOffset, window.Target.transform.localPosition.z);
        }

        CallOnComplete(false);
    }

    public override void PlayReverse()
    {
        TweenParms tweenParms = new TweenParms();

        if (orientation == Orientation.Horizontal)
        {
            // Tweens back to the hidden coordinate; pixelOffset is not added on this path.
            tweenParms.Prop("localPosition", new PlugVector3X(initialPosition));
        }
        else
        {
            tweenParms.Prop("localPosition", new PlugVector3Y(initialPosition));
        }

        BuildTween(window.Target.transform, tweenParms, true);
    }

    public override void PlayReverseImmediate()
    {
        // true marks this immediate run as a reverse one, matching what PlayReverse passes to
        // BuildTween.
        CallOnStart(true);

        if (orientation == Orientation.Horizontal)
        {
            window.Target.transform.localPosition = new Vector3(initialPosition, window.Target.transform.localPosition.y,
                window.Target.transform.localPosition.z);
        }
        else
        {
            window.Target.transform.localPosition = new Vector3(window.Target.transform.localPosition.x, initialPosition,
                window.Target.transform.localPosition.z);
        }

        CallOnComplete(true);
    }

    // --------------------------------------------------------------------------------------------
}
