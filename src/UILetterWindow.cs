using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof (UIAnimatedWindow))]
public class UILetterWindow : MonoBehaviour
{
	[Serializable]
    public class Postcard
    {
	    [SerializeField]
	    private int id;
        [SerializeField]
        private Texture2D front;
        [SerializeField]
        private Texture2D back;

        public int Id
        {
            get { return id; }
        }

        public Texture2D Front
        {
            get { return front; }
        }

        public Texture2D Back
        {
            get { return back; }
        }
    }

	[SerializeField]
	private Camera captureCamera;
	[SerializeField]
	private Transform captureBottomRight;
	[SerializeField]
	private Transform captureTopLeft;
	
	[SerializeField]
	private UITexture frontUiTexture;
	[SerializeField]
	private UITexture backUiTexture;
	[SerializeField]
	private UIInput bodyLabel;
	[SerializeField]
	private List<Postcard> postcards;

	private UIAnimatedWindow window;
	private UISection2 section;

	protected virtual void Awake()
	{
		window = GetComponent<UIAnimatedWindow>();
		section = NGUITools.FindInParents<UISection2>(this.gameObject);
	}

	protected virtual void Start()
	{
#if UNITY_EDITOR
		Show(1);
#endif
	}

	public void OnReturn()
	{
		Hide();
		section.Show();
	}
	
	public void OnContinue()
	{
		section.ShowSavingScreenshot();
		CaptureManager.Instance.OnScreenshotLoaded += Instance_OnScreenshotLoaded;
		CaptureManager.Instance.TakeScreenshot(captureCamera, captureBottomRight, captureTopLeft, 1);
	}

	private void Instance_OnScreenshotLoaded(Texture obj)
	{
		CaptureManager.Instance.OnScreenshotLoaded -= Instance_OnScreenshotLoaded;
		section.HideSavingScreenshot();
		Hide();
		section.Form.Show(frontUiTexture.mainTexture, backUiTexture.mainTexture);
	}
	
	public void Show(int postcardID)
	{
		bodyLabel.value = string.Empty;
		bodyLabel.label.text = LocaleManager.GetText("section_2_placeholder");
		Postcard postcard = postcards.FirstOrDefault(p => p.Id == postcardID);
		frontUiTexture.mainTexture = postcard.Front;
		backUiTexture.mainTexture = postcard.Back;
		window.Show();
	}
	
	public void Hide()
	{
		window.Hide();
	}
}
