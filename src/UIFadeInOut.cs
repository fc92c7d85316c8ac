/*
 * Fades every UIWidget under this object in or out by tweening currentAlpha with HOTween and
 * copying the value to each widget's alpha on every update. FadeInOut chains a fade-in straight
 * into a fade-out. Each finished fade raises OnFadeIn or OnFadeOut.
 */
using Holoville.HOTween;
using UnityEngine;

public class UIFadeInOut : MonoBehaviour
{
    public delegate void FadeInHandler();
    public delegate void FadeOutHandler();
    public event FadeInHandler OnFadeIn;
    public event FadeOutHandler OnFadeOut;

    protected bool fullAnim;
    public float animTime = 1.0f;
    [HideInInspector]
    public float currentAlpha;
    protected UIWidget[] widgets;

    // --------------------------------------------------------------------------------------------

    protected virtual void Awake()
    {
        // Widgets are collected once, inactive ones included; widgets added later are not faded.
        widgets = GetComponentsInChildren<UIWidget>(true);
        currentAlpha = 0;
        OnUpdateAlpha();
    }

    public virtual void FadeInOut()
    {
        fullAnim = true;
        FadeIn();
    }

    public virtual void FadeIn()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // HOTween finds the member by the string "currentAlpha", so renaming the field breaks the
        // tween.
        HOTween.To(this, animTime, new TweenParms()
            .Prop("currentAlpha", 1)
            .OnUpdate(OnUpdateAlpha)
            .OnComplete(OnFadeInComplete)
            );
    }

    public virtual void FadeOut()
    {
        HOTween.To(this, animTime, new TweenParms()
            .Prop("currentAlpha", 0)
            .OnUpdate(OnUpdateAlpha)
            .OnComplete(OnFadeOutComplete)
            );
    }

    protected virtual void OnUpdateAlpha()
    {
        foreach (UIWidget widget in widgets)
        {
            widget.alpha = currentAlpha;
        }
    }

    protected virtual void OnFadeInComplete()
    {
        CallFadeInHandler();
        // Only FadeInOut sets fullAnim, so a plain FadeIn stops at full alpha.
        if (fullAnim)
        {
            FadeOut();
        }
    }

    protected virtual void OnFadeOutComplete ()
    {
        CallFadeOutHandler();
        // Clearing the flag stops a later plain FadeIn from turning into a fade-in-out; the object
        // is then deactivated.
        fullAnim = false;
        gameObject.SetActive(false);
    }

    // --------------------------------------------------------------------------------------------

    // ** events **

    protected void CallFadeInHandler()
    {
        if (OnFadeIn != null)
        {
            OnFadeIn();
        }
    }

    protected void CallFadeOutHandler()
    {
        if (OnFadeOut != null)
        {
            OnFadeOut();
        }
    }
}
