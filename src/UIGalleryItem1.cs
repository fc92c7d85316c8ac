/*
 * One carousel cell in the info window. SetData stores the entry, shows the play icon for videos
 * and loads the image from StreamingAssets/Images in a coroutine. IsLoading stays true until the
 * image arrives, after which the owner calls Stretch and ShowTexture to size the cell and fade it
 * in. A click opens an image in the section overlay, or resolves a video URL and plays it.
 * RemoveData destroys the texture, stops a running load and resets the cell so it can be reused.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using YoutubeExtractor;

public class UIGalleryItem1 : MonoBehaviour {

	[SerializeField]
	private UISprite icon;

	private GalleryItemData data;
	private UISection1 section;
	private UITexture uiTexture;
	private StretchTexture stretch;

	[HideInInspector]
	public	float currentAlpha;

	private TextureDownload download;

	private bool isLoading;
	public float Width {
		get { return uiTexture.width; }
	}

	public bool IsLoading { get { return isLoading; } }

	void Awake() {
		// First throws when no UITexture exists among the children, including inactive ones.
		uiTexture = GetComponentsInChildren<UITexture>(true).First();
		uiTexture.alpha = currentAlpha;
		stretch = uiTexture.GetComponent<StretchTexture>();
		icon.enabled = false;
	}

	void Start() {
		// The section is looked up in Start, and the press and click handlers depend on it.
		section = NGUITools.FindInParents<UISection1>(gameObject);
	}

	void OnPress(bool isPressed) {
		if(isPressed) {
			// Pressing an item sets every circle in the info window back to white.
			section.Info.ResetCircles();
		}
	}

	void OnClick() {
		switch(data.Type) {
		case GalleryItemData.ItemType.Image:
			section.ShowOverlay(uiTexture.mainTexture);
			break;
		case GalleryItemData.ItemType.Video:
			StartCoroutine(DelayedLoadMovie());
			break;
		}
	}



	private IEnumerator DelayedLoadMovie() {
		section.ShowLoading();
		yield return new WaitForSeconds(0.5f);

		VideoInfo videoInfo;
		try {
			IEnumerable<VideoInfo> videoInfos = DownloadUrlResolver.GetDownloadUrls(data.Url);
			// Picks the highest-resolution MP4 at or below 720. Given MP4s at 360, 720 and 1080,
			// the 720 stream wins. If nothing matches, First throws, and the catch hides the
			// loading window and ends the coroutine.
			videoInfo = videoInfos
				.Where(info => info.VideoType == VideoType.Mp4 && info.Resolution <= 720)
					.OrderByDescending(info => info.Resolution).First();
		} catch(Exception e) {
			Debug.LogError(e.Message);
			section.HideLoading();
			yield break;
		}

		Debug.Log("DownloadUrl : " + videoInfo.DownloadUrl);
		// On phones the screen turns to landscape for the full-screen player and goes back to
		// portrait afterwards. Other platforms hand the URL to Application.OpenURL.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Screen.orientation = ScreenOrientation.Landscape;
			yield return new WaitForSeconds(0.5f);
			Handheld.PlayFullScreenMovie(videoInfo.DownloadUrl, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
			section.HideLoading();
			yield return new WaitForSeconds(0.5f);
			Screen.orientation = ScreenOrientation.Portrait;
		} else {
			Application.OpenURL(videoInfo.DownloadUrl);
			section.HideLoading();
		}
	}

	public void SetData(GalleryItemData data, UIWidget widget) {
		this.data = data;

		isLoading = true;
		string path = "";
		if(Application.platform == RuntimePlatform.OSXEditor ||
		   Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer ||
		   Application.platform == RuntimePlatform.OSXPlayer) {
			path = Application.streamingAssetsPath + "/Images/" + data.Path;
		} else {
			path = "file://" + Application.streamingAssetsPath + "/Images/" + data.Path;
		}

		// The coroutine is started by name so that RemoveData can stop it with
		// StopCoroutine("DownloadTexture").
		StartCoroutine("DownloadTexture", path);

		icon.enabled = this.data.Type == GalleryItemData.ItemType.Video;
		switch(this.data.Type) {
		case GalleryItemData.ItemType.Image:
			break;
		case GalleryItemData.ItemType.Video:
			break;
		}

		stretch.root = widget;
	}

	private IEnumerator DownloadTexture(string path) {
		WWW www = new WWW(path);
		yield return www;

		isLoading = false;
		// The texture arrives fully transparent, and ShowTexture fades it in later.
		uiTexture.alpha = 0.0f;
		uiTexture.mainTexture = www.texture;
		www.Dispose();
	}

	public void Stretch() {
		stretch.DoStretch();
	}

	public void ShowTexture(float delay) {
		// Tweens the public currentAlpha field by its name and copies it to the texture on each
		// update, so the field must stay public and keep this name.
		HOTween.To(this, 1.0f, new TweenParms()
			.Delay(delay)
			.Prop("currentAlpha", 1.0f)
			.OnUpdate(() => {
				uiTexture.alpha = currentAlpha;
		}));
	}

	public void RemoveData() {
		// The texture from WWW is destroyed here when the cell is cleared.
		Destroy(uiTexture.mainTexture);
		uiTexture.mainTexture = null;
		if(isLoading) {
			StopCoroutine("DownloadTexture");
		}

		if(download != null) {
			download.Dispose();
		}
		switch(data.Type) {
		case GalleryItemData.ItemType.Image:
			break;
		case GalleryItemData.ItemType.Video:
			break;
		}
		data = null;
		// Alpha goes back to 0 so that a reused cell starts hidden.
		currentAlpha = 0.0f;
		uiTexture.alpha = currentAlpha;
		icon.enabled = false;
	}
}
