// ImageUrlUploader posts the last capture to the image service (a FakeService here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test swaps in its own network handler and data path, and Dispose restores both.
/// </summary>
public class UploadTests : IDisposable
{
	/// <summary>
	/// Records the requests and answers them with Reply; its Gate can hold a reply back while it is
	/// reset.
	/// </summary>
	readonly FakeService service = new FakeService();
	/// <summary>
	/// Saved before the constructor changes the path, so that Dispose can restore it.
	/// </summary>
	readonly string oldDataPath = EngineLoop.PersistentDataPath;
	readonly List<string> events = new List<string>();
	readonly CaptureManager capture;

	public UploadTests()
	{
		EngineLoop.Reset();
		EngineLoop.NetworkHandler = service;
		// Captures go to a fresh temporary folder, so no file left from another test can be
		// uploaded.
		EngineLoop.PersistentDataPath = Directory.CreateTempSubdirectory().FullName;
		capture = new GameObject("Capture").AddComponent<CaptureManager>();
		// ImageUrlUploader.Instance is shared between tests, so these handlers are removed again
		// in Dispose.
		ImageUrlUploader.Instance.OnImageUploaded += Uploaded;
		ImageUrlUploader.Instance.OnImageUploadError += Failed;
		Application.logMessageReceived += Logged;
	}

	public void Dispose()
	{
		// Opening the gate lets any held reply finish before the handler is swapped back.
		service.Gate.Set();
		ImageUrlUploader.Instance.OnImageUploaded -= Uploaded;
		ImageUrlUploader.Instance.OnImageUploadError -= Failed;
		Application.logMessageReceived -= Logged;
		EngineLoop.NetworkHandler = new HttpClientHandler();
		EngineLoop.PersistentDataPath = oldDataPath;
		EngineLoop.Reset();
	}

	void Uploaded(string link) { events.Add("link " + link); }
	void Failed(string error) { events.Add("error " + error); }
	/// <summary>
	/// Only warnings and errors are kept, so events lists just the outcomes the tests check.
	/// </summary>
	void Logged(string message, string stack, LogType type) { if (type != LogType.Log) events.Add(type + " " + message); }

	[Fact]
	public void UploadPostsTheLastCaptureAndReportsTheLinkOrTheServiceError()
	{
		var camera = new GameObject("Camera").AddComponent<Camera>();
		// The two corners span (-1,1) to (1,-1), the area that TakeScreenshot captures through the
		// camera.
		Transform topLeft = new GameObject("TopLeft").transform, bottomRight = new GameObject("BottomRight").transform;
		topLeft.position = new Vector3(-1, 1, 0);
		bottomRight.position = new Vector3(1, -1, 0);
		bool captured = false;
		capture.OnScreenshotLoaded += t => captured = true;
		capture.TakeScreenshot(camera, bottomRight, topLeft);
		// The assertion fails if RunUntil stops before the capture event fires.
		Assert.True(EngineLoop.RunUntil(() => captured));

		service.Reply = r => "{\"data\":{\"link\":\"http://images.test/a.jpg\"},\"success\":true}";
		ImageUrlUploader.Instance.UploadCapture();
		// The upload completes over later frames, so frames run until the link event arrives.
		Assert.True(EngineLoop.RunUntil(() => events.Count == 1));
		Assert.Equal("link http://images.test/a.jpg", events[0]);
		Assert.Equal("http://images.test/a.jpg", ImageUrlUploader.Instance.LastUploadedUrl);
		HttpRequestMessage request = service.Requests[0];
		Assert.Equal(HttpMethod.Post, request.Method);
		// The request must carry a Client-ID authorization and send the image as multipart form
		// data.
		Assert.StartsWith("Client-ID ", request.Headers.Authorization.ToString());
		Assert.Equal("multipart/form-data", request.Content.Headers.ContentType.MediaType);

		// No capture left: a warning, and the service's error is reported.
		capture.DeleteLastScreenshot();
		service.Reply = r => "{\"data\":{\"error\":\"No image given\"},\"success\":false}";
		ImageUrlUploader.Instance.UploadCapture();
		// This time there are two events, the uploader's warning about the missing image and then
		// the service's error, and the last URL is cleared.
		Assert.True(EngineLoop.RunUntil(() => events.Count == 3));
		Assert.Equal(new[] { "Warning No image", "error No image given" }, events.Skip(1));
		Assert.Equal(string.Empty, ImageUrlUploader.Instance.LastUploadedUrl);
	}

	[Fact]
	public void DisposeReleasesAPendingUpload()
	{
		// With the gate reset the service holds its reply, so the upload stays pending.
		service.Gate.Reset();
		ImageUrlUploader.Instance.UploadCapture();
		Assert.True(EngineLoop.RunUntil(() => service.Count == 1));
		// Disposing the uploader must cancel the waiting request; after the gate opens, no link or
		// error arrives, only the earlier warning.
		ImageUrlUploader.Instance.Dispose();
		Assert.True(EngineLoop.RunUntil(() => service.Cancelled == 1));
		service.Gate.Set();
		EngineLoop.Run(0.5f);
		Assert.Equal(new[] { "Warning No image" }, events);
		Assert.Equal(string.Empty, ImageUrlUploader.Instance.LastUploadedUrl);
	}
}
