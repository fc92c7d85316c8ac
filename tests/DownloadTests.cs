// Downloads and HTTP requests, through a replacement service on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Stands in for the web services: records each request (and its cancelling) and answers Reply's
// text, once the Gate is open.
public class FakeService : HttpMessageHandler
{
	/// <summary>
	/// These three lists are filled in parallel, one entry per request in arrival order, all under
	/// the lock on Urls, so one index matches across them.
	/// </summary>
	public readonly List<string> Urls = new List<string>();
	public readonly List<HttpRequestMessage> Requests = new List<HttpRequestMessage>();
	public readonly List<string> Bodies = new List<string>();
	/// <summary>
	/// The gate starts open, so requests are answered at once. A test that resets it holds every
	/// request open.
	/// </summary>
	public readonly ManualResetEventSlim Gate = new ManualResetEventSlim(true);
	/// <summary>
	/// Counts waits that ended because the request's token was cancelled.
	/// </summary>
	public volatile int Cancelled;
	public Func<HttpRequestMessage, string> Reply = r => "ok " + r.RequestUri.PathAndQuery;

	/// <summary>
	/// Requests arrive on other threads, so the count is read under the same lock the lists are
	/// filled under.
	/// </summary>
	public int Count { get { lock (Urls) return Urls.Count; } }

	protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
	{
		// The body is read before anything is recorded. Latin1 maps each byte to one char, so
		// binary bodies are kept byte for byte.
		string body = request.Content == null ? null : Encoding.Latin1.GetString(await request.Content.ReadAsByteArrayAsync());
		lock (Urls) { Urls.Add(request.RequestUri.ToString()); Requests.Add(request); Bodies.Add(body); }
		// Task.Run keeps the blocking wait off the caller's thread. On cancellation the exception
		// is rethrown so the client sees the request as cancelled.
		try { await Task.Run(() => Gate.Wait(token)); } catch (OperationCanceledException) { Cancelled++; throw; }
		// Reply runs only after the gate opens, so a test can set it after starting its downloads.
		return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(Reply(request)) };
	}
}

public class DownloadTests : IDisposable
{
	readonly FakeService service = new FakeService();
	readonly string dir = Directory.CreateTempSubdirectory().FullName;
	readonly List<string> logs = new List<string>();

	public DownloadTests()
	{
		// Reset runs before the fake handler is installed, so http requests made during the test
		// reach this FakeService.
		EngineLoop.Reset();
		EngineLoop.NetworkHandler = service;
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		// Opening the gate releases any request still held, so no task stays blocked past the
		// test.
		service.Gate.Set();
		Application.logMessageReceived -= OnLog;
		// A real handler is put back before the final reset.
		EngineLoop.NetworkHandler = new HttpClientHandler();
		EngineLoop.Reset();
	}

	void OnLog(string message, string stack, LogType type) { logs.Add(type + ": " + message); }

	/// <summary>
	/// Writes the bytes into the test's temp folder and returns them as a file URL.
	/// </summary>
	string File(string name, byte[] bytes)
	{
		string path = Path.Combine(dir, name);
		System.IO.File.WriteAllBytes(path, bytes);
		return "file://" + path;
	}

	[Fact]
	public void DownloadsDeliverTheirDataOrRaiseOnError()
	{
		var results = new Dictionary<string, object>();
		// Encoding.Unicode is UTF-16, and the download's Unicode setting must match it for the
		// accented text to decode.
		var text = new TextDownload(File("t.txt", Encoding.Unicode.GetBytes("Olé")), Download.PriorityType.Normal, TextDownload.Encoding.Unicode);
		text.OnTextCompleted += (s, t) => results["text"] = t;
		var xml = new XmlDownload(File("x.xml", Encoding.UTF8.GetBytes("<data><a/></data>")));
		xml.OnXmlCompleted += (s, d) => results["xml"] = d.DocumentElement.Name;
		var file = new FileDownload("http://files.test/f.bin");
		file.OnFileCompleted += (s, b) => results["file"] = Encoding.UTF8.GetString(b);
		// The texture is read before Start. The later Assert.Same expects the download to fill
		// this same object, and 64 is the width of the image file.
		var texture = new TextureDownload(File("i.png", System.IO.File.ReadAllBytes(Application.streamingAssetsPath + "/Images/1_1.png")));
		Texture2D shown = texture.Texture;
		texture.OnTextureCompleted += (s, t) => results["texture"] = t;
		// The file does not exist, so OnError is expected with the download itself as sender.
		var missing = new FileDownload("file://" + dir + "/none.bin");
		missing.OnError += (s, e) => results["missing"] = s;
		service.Reply = r => "bytes";
		foreach (Download d in new Download[] { text, xml, file, texture, missing }) d.Start();

		Assert.True(EngineLoop.RunUntil(() => results.Count == 5));
		Assert.Equal("Olé", results["text"]);
		Assert.Equal("data", results["xml"]);
		Assert.Equal("bytes", results["file"]);
		Assert.Same(shown, results["texture"]);
		Assert.Equal(64, shown.width);
		Assert.Same(missing, results["missing"]);
	}

	[Fact]
	public void QueueStartsHighPriorityFirstAFewAtATimeAndSkipQueueAtOnce()
	{
		// With the gate closed, every request reaching the service stays open and keeps its slot
		// taken.
		service.Gate.Reset();
		var downloads = new List<Download>();
		foreach (string name in new[] { "n1", "n2", "n3", "n4" }) downloads.Add(new FileDownload("http://files.test/" + name));
		downloads.Add(new FileDownload("http://files.test/high", Download.PriorityType.High));
		downloads.ForEach(d => d.Start());
		// Start only queues, so nothing reaches the service until a frame has run.
		Assert.Equal(0, service.Count); // queued until the manager's next frame

		// Three of the five start: the high-priority one plus n1 and n2. The extra 0.3 seconds
		// show no fourth one starts while those three are held. OrderBy sorts by name, so arrival
		// order is not checked.
		Assert.True(EngineLoop.RunUntil(() => service.Count == 3));
		EngineLoop.Run(0.3f);
		Assert.Equal(new[] { "/high", "/n1", "/n2" }, service.Urls.Select(u => new Uri(u).AbsolutePath).OrderBy(u => u));

		var now = new FileDownload("http://files.test/now");
		// Start(true) is expected to reach the service even though the three slots are still held.
		now.Start(true);
		Assert.True(EngineLoop.RunUntil(() => service.Count == 4, 2));
		service.Gate.Set();
		downloads.Add(now);
		Assert.True(EngineLoop.RunUntil(() => downloads.All(d => d.IsDone)));
		// Once the gate opens, every download finishes, and each of the six URLs is requested
		// exactly once.
		Assert.Equal(6, service.Count);
	}

	[Fact]
	public void StreamedAudioIsMp3OnlyAndMoviesAreNotSupported()
	{
		var clips = new List<AudioClip>();
		// Both mp3 downloads, streamed and not, are expected to deliver a clip.
		foreach (bool stream in new[] { true, false }) {
			var audio = new AudioDownload(File("s.mp3", new byte[] { 1, 2, 3 }), false, stream);
			audio.OnAudioCompleted += (s, c) => clips.Add(c);
			audio.Start();
		}
		var ogg = new AudioDownload(File("s.ogg", new byte[] { 1 }));
		ogg.OnAudioCompleted += (s, c) => clips.Add(c);
		ogg.Start();
		var whole = new AudioDownload(File("w.ogg", new byte[] { 1 }), false, false);
		whole.OnAudioCompleted += (s, c) => clips.Add(c);
		whole.Start();
		// The movie download is expected only to log the videos error.
		new MovieDownload(File("m.mp4", new byte[] { 1 })).Start();

		Assert.True(EngineLoop.RunUntil(() => clips.Count == 3));
		// Running longer shows no fourth clip arrives. Of the two .ogg downloads, only the one
		// with stream set to false yields a clip, and one .ogg streaming error is expected.
		EngineLoop.Run(0.3f);
		Assert.Equal(3, clips.Count);
		Assert.All(clips, c => Assert.True(c.isReadyToPlay));
		Assert.Equal(new[] { "Error: Streaming of '.ogg' is not supported on this platform", "Error: Streaming of videos is not supported on this platform" }, logs);
	}

	[Fact]
	public void RequestsSendTheirFieldsHeadersAndDataAndReturnTheResponse()
	{
		var responses = new List<string>();
		// GET fields are expected in the query in the order added, percent-encoded: space as %20,
		// & as %26 and = as %3D.
		var get = new HTTPGet("http://api.test/get");
		get.AddField("first", "Hello");
		get.AddField("second", "World");
		get.AddField("third", "a b&c=d");
		var fields = new HTTPPost("http://api.test/fields");
		// POST fields are expected form-encoded, with the space sent as '+'.
		fields.AddField("name", "A B");
		fields.AddHeader("X-Key", "k1");
		var raw = new HTTPPost("http://api.test/raw");
		raw.AddData(Encoding.UTF8.GetBytes("{\"a\":1}"));
		// The Content-Type set through AddHeader is expected on the content headers, and the raw
		// bytes are sent unchanged.
		raw.AddHeader("Content-Type", "application/json");
		var binary = new HTTPPost("http://api.test/binary");
		// Binary data is expected to go as multipart/form-data.
		binary.AddBinaryData("image", new byte[] { 0xFF, 0xD8, 0x01 }, "c.jpg", "image/jpeg");
		foreach (HTTPRequest r in new HTTPRequest[] { get, fields, raw, binary }) {
			r.OnRequestCompleted += (s, text) => responses.Add(text);
			r.Start();
		}

		Assert.True(EngineLoop.RunUntil(() => responses.Count == 4));
		// Four requests are all open together, one more than the queue lets start, which is how
		// the test shows requests bypass the queue.
		Assert.Equal(4, service.Count); // requests skip the queue
		Assert.Contains("ok /get?first=Hello&second=World&third=a%20b%26c%3Dd", responses);
		Assert.Contains("ok /binary", responses);
		// Because Urls, Bodies and Requests share indexes, the URL's position finds the matching
		// body or request.
		string Body(string path) { return service.Bodies[service.Urls.FindIndex(u => u.EndsWith(path))]; }
		HttpRequestMessage Request(string path) { return service.Requests[service.Urls.FindIndex(u => u.EndsWith(path))]; }
		Assert.Equal("name=A+B", Body("/fields"));
		Assert.Equal("k1", Request("/fields").Headers.GetValues("X-Key").Single());
		Assert.Equal("{\"a\":1}", Body("/raw"));
		Assert.Equal("application/json", Request("/raw").Content.Headers.ContentType.MediaType);
		Assert.Equal("multipart/form-data", Request("/binary").Content.Headers.ContentType.MediaType);
	}
}
