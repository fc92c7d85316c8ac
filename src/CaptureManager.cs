/*
 * Once the frame has rendered, this captures the screen rectangle spanned by two world-space
 * markers and keeps it as the latest texture. It then writes that texture as a JPEG under a fresh
 * name in the image folder. OnCaptured fires after the pixels are read, and OnScreenshotLoaded
 * fires after encoding ends.
 */
using System.Collections;
using System.IO;
using System;
using UnityEngine;
public class CaptureManager : MonoBehaviour
{
	private static CaptureManager instance;

	public event Action OnCaptured;
	public event Action<Texture> OnScreenshotLoaded;

	/*Getters*/
	public static CaptureManager Instance { get { return instance; } }
	public string ImageFolder { get { return imageFolder; } }
	public string LastImageName { get { return lastImageName; } }
	public Texture2D LastScreenshot { get { return lastScreenshot; } }
	
	private string imageFolder;
	
	private string lastImageName;
	
	private Texture2D lastScreenshot;

	void Awake()
	{
		instance = this;
		
		Init();
	}
	
	private void Init()
	{
		imageFolder = Config.GetDefaultDataPath(false) + "/images/";
		
		if(!Directory.Exists(imageFolder))
			Directory.CreateDirectory(imageFolder);
	}

	public void TakeScreenshot(Camera camera, Transform captureBottomRight, Transform captureTopLeft, int correctionPixels = 0)
	{
		StartCoroutine(DoCapture(camera, captureBottomRight, captureTopLeft, correctionPixels));
	}
	
	public void DeleteLastScreenshot()
	{
		if(File.Exists(imageFolder + lastImageName))
			File.Delete(imageFolder + lastImageName);
	}
	
	private IEnumerator DoCapture(Camera camera, Transform captureBottomRight, Transform captureTopLeft, int correctionPixels = 0)
	{
		// ReadPixels reads the current render target, so waiting until the frame is drawn ensures
		// the rectangle holds this frame's pixels.
		yield return new WaitForEndOfFrame();
		
		var topLeft = camera.WorldToScreenPoint(captureTopLeft.position);
		var bottomRight = camera.WorldToScreenPoint(captureBottomRight.position);
		
		// Screen y grows upward, so the top marker has the larger y. Example: x from 100 to 500
		// with correctionPixels 4 gives width 396, read from x 104.
		var width = Mathf.RoundToInt(bottomRight.x - topLeft.x) - correctionPixels;
		var height = Mathf.RoundToInt(topLeft.y - bottomRight.y) - correctionPixels;
		
		var screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(new Rect(topLeft.x + correctionPixels, bottomRight.y + correctionPixels, width, height), 0, 0);
		screenshot.Apply(false, false);
		
		yield return new WaitForEndOfFrame();
		
		lastScreenshot = screenshot;
		
		if(OnCaptured != null)
			OnCaptured();
		
		// Each capture gets a new GUID name, so earlier files are not overwritten.
		lastImageName = Guid.NewGuid().ToString() + ".jpg";
		var encoder = new JPGEncoder(lastScreenshot, 90, imageFolder + lastImageName);
		while (!encoder.isDone) {
			yield return null;
		}
		
		if(OnScreenshotLoaded != null)
		{
			OnScreenshotLoaded(lastScreenshot);
		}
	}
}
