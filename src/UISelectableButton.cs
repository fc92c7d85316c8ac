/*
 * A button that shows whether it is selected by its widget's alpha: at once when fast, tweened
 * otherwise. A click selects it.
 */
using UnityEngine;
using Holoville.HOTween;

public class UISelectableButton : MonoBehaviour
{
	private const float unselectedAlpha = 0.5f;
	private const float animTime = 0.3f;

	[SerializeField]
	protected bool startsSelected;
	public bool StartsSelected
	{
		get { return startsSelected; }
	}

	private UIWidget widget;

	protected virtual void Awake()
	{
		widget = GetComponent<UIWidget>();
		if (startsSelected)
		{
			Select(true);
		}
		else
		{
			Unselect(true);
		}
	}

	protected virtual void OnClick()
	{
		Select();
	}

	public virtual void Select(bool fast = false)
	{
		SetAlpha(1.0f, fast);
	}

	public virtual void Unselect(bool fast = false)
	{
		SetAlpha(unselectedAlpha, fast);
	}

	private void SetAlpha(float alpha, bool fast)
	{
		HOTween.Kill(widget);
		if (fast)
		{
			widget.alpha = alpha;
		}
		else
		{
			HOTween.To(widget, animTime, new TweenParms().Prop("alpha", alpha));
		}
	}
}
