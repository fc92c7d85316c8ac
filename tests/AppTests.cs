// The app as its scene joins it (example/Scene.cs), driven by clicks and typing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using netDumbster.smtp;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds one instance of this fixture before the first test of the App collection, hands
/// that instance to each test, disposes it after the last test and runs those tests one at a time,
/// so every test starts from the screens the previous test left and first clicks the tab it needs.
/// </summary>
public class AppScene : IDisposable
{
	public readonly GameObject Root = Scene.Build();

	/// <summary>
	/// Picks English on the start screen between two one-second runs, so the tests begin past that
	/// screen with English texts, and the language test reopens that screen itself.
	/// </summary>
	public AppScene()
	{
		EngineLoop.Run(1f);
		Scene.Click("UI Root/InitScreen/English");
		EngineLoop.Run(1f);
	}

	/// <summary>
	/// Resets the engine loop once, after the last test of the collection.
	/// </summary>
	public void Dispose() { EngineLoop.Reset(); }
}

[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<AppScene> { }

[Collection("App")]
public class AppTests : IDisposable
{
	/// <summary>
	/// Paths of the first two sections under the UI root, ending in a slash so that a child's path
	/// can be appended.
	/// </summary>
	const string S1 = "UI Root/Sections/Section1/", S2 = "UI Root/Sections/Section2/";
	readonly AppScene scene;
	/// <summary>
	/// xUnit makes a new instance of this class for each test, so this list holds only the messages
	/// logged during the current test.
	/// </summary>
	readonly List<string> logs = new List<string>();

	public AppTests(AppScene scene)
	{
		this.scene = scene;
		// Dispose removes this handler, so the list of a finished test stops growing.
		Application.logMessageReceived += Logged;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Logged;
		// Undoes what the video and portal tests change, and the portal test needs the cleared
		// list because it expects exactly one opened URL.
		EngineLoop.Platform = RuntimePlatform.LinuxPlayer;
		EngineLoop.OpenedUrls.Clear();
	}

	void Logged(string message, string stack, LogType type) { logs.Add(message); }

	/// <summary>
	/// Fails with the path as its message when the click hits nothing, then runs the engine loop
	/// for the given seconds, one by default.
	/// </summary>
	static void Click(string path, float seconds = 1f)
	{
		Assert.True(Scene.Click(path), path);
		EngineLoop.Run(seconds);
	}

	// Runs frames until the state holds, within a bound that a loaded machine meets.
	static void Until(Func<bool> state) { Assert.True(EngineLoop.RunUntil(state, 30f)); }

	static bool Showing(string path) { return GameObject.Find(path) != null; }

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Returns the first T under the scene root, inactive objects included, and an empty result
	/// makes the index throw.
	/// </summary>
	T Find<T>() where T : Component { return scene.Root.GetComponentsInChildren<T>(true)[0]; }

	[Fact]
	public void StartLoadsSettingsAndTexts()
	{
		bool completed = false;
		// The handler is subscribed before AppStart is added and no frames run in between, so the
		// assertion below requires loading to finish during AddComponent.
		Config.OnCompleted += () => completed = true;
		// A 100 by 100 full-screen mode is set beforehand, so the checks below show that AppStart
		// replaced it with a 768 by 1024 window.
		Screen.SetResolution(100, 100, true);
		new GameObject("Start").AddComponent<AppStart>();
		Assert.True(completed && Config.Loaded && LocaleManager.Loaded);
		Assert.Equal(new[] { 768, 1024 }, new[] { Screen.width, Screen.height });
		Assert.False(Screen.fullScreen);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal("A postcard for you", (string)LocaleManager.GetText("mail_subject"));
	}

	[Fact]
	public void LanguageChoiceOpensTheFirstSection()
	{
		// The shared scene is already past the start screen, so the test shows it again before
		// choosing Spanish.
		Find<InitScreen>().GetComponent<UIAnimatedWindow>().Show();
		Click("UI Root/InitScreen/Spanish");
		Assert.Equal("es", LocaleManager.CurrentLanguage);
		Assert.False(Showing("UI Root/InitScreen"));
		Assert.True(Showing("UI Root/BottomMenu") && Showing(S1 + "Selector"));
		Assert.Equal("Elige un lugar para ver sus fotos y vídeos.", Text("UI Root/Instructions/Label"));
		// Calls the handler directly and runs a second, which puts English back for the tests that
		// follow, as the postcard label confirms.
		Find<InitScreen>().OnEnglishClick();
		EngineLoop.Run(1f);
		Assert.Equal("The Old Town", Text(S1 + "Selector/Scroll/Grid/Postcard1/Label"));
	}

	[Fact]
	public void SectionTabShowsOnlyItsSection()
	{
		Click("UI Root/BottomMenu/Section2");
		Assert.True(Showing(S2 + "Selector"));
		Assert.False(Showing(S1 + "Selector"));
		Assert.Equal("Choose a postcard, write it and mail it.", Text("UI Root/Instructions/Label"));
		// Reads the alpha of the four tabs in order: only the chosen second tab is fully opaque
		// and the others are at half.
		float[] alphas = Enumerable.Range(1, 4).Select(i => GameObject.Find("UI Root/BottomMenu/Section" + i).GetComponent<UIWidget>().alpha).ToArray();
		Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0.5f }, alphas);
	}

	[Fact]
	public void PostcardInfoShowsItsGallery()
	{
		Click("UI Root/BottomMenu/Section1");
		// Runs only a tenth of a second, then frames run until the loading indicator is gone,
		// however long the gallery takes.
		Click(S1 + "Selector/Scroll/Grid/Postcard1", 0.1f);
		Until(() => !Showing("UI Root/Loading"));
		Assert.Equal("The Old Town", Text(S1 + "Info/Content/Title"));
		Assert.Equal("A short guide to the old town.", Text(S1 + "Info/Content/Text/Label"));
		UIGalleryItem1[] items = GameObject.Find(S1 + "Info/Content/Carousel/Items").GetComponentsInChildren<UIGalleryItem1>();
		Assert.Equal(3, items.Length);
		Assert.All(items, i => Assert.Equal(64, i.GetComponentInChildren<UITexture>().mainTexture.width));
		Texture shown = items[0].GetComponentInChildren<UITexture>().mainTexture;
		// Ordering by name puts first the circle that marks the first item, and it alone is red.
		IEnumerable<UISprite> circles = GameObject.Find(S1 + "Info/Content/Circles").GetComponentsInChildren<UISprite>().OrderBy(c => c.name);
		Assert.Equal(new[] { Color.red, Color.white, Color.white }, circles.Select(c => c.color));

		UILabel text = GameObject.Find(S1 + "Info/Content/Text/Label").GetComponent<UILabel>();
		int size = text.fontSize;
		// One zoom in followed by two zoom outs must land on the starting size, so zooming out
		// never takes the text below the size it opened with.
		Click(S1 + "Info/Content/ZoomIn", 0.1f);
		Click(S1 + "Info/Content/ZoomOut", 0.1f);
		Click(S1 + "Info/Content/ZoomOut", 0.1f);
		Assert.Equal(size, text.fontSize);

		Click(S1 + "Info/Content/Return");
		Assert.False(Showing(S1 + "Info/Content"));
		Assert.True(Showing(S1 + "Selector"));
		Assert.False(shown); // released with its item

		// A postcard whose data lists no gallery items still ends its loading.
		UIInfoWindow info = Find<UIInfoWindow>();
		// Swaps the window's private data field for a postcard 1 with no child elements, and the
		// finally block restores it so that later tests get the real data even when this part
		// fails.
		FieldInfo data = typeof(UIInfoWindow).GetField("data", BindingFlags.Instance | BindingFlags.NonPublic);
		object old = data.GetValue(info);
		data.SetValue(info, ObjectXMLSerializer<PostcardsData>.Load(new MemoryStream(Encoding.UTF8.GetBytes("<data><postcard id=\"1\"/></data>"))));
		try
		{
			Click(S1 + "Selector/Scroll/Grid/Postcard1", 0.1f);
			Until(() => !Showing("UI Root/Loading"));
			Click(S1 + "Info/Content/Return");
		}
		finally { data.SetValue(info, old); }
	}

	[Fact]
	public void GalleryItemsOpenTheirImageOrVideo()
	{
		Click("UI Root/BottomMenu/Section1");
		Click(S1 + "Selector/Scroll/Grid/Postcard1", 0.1f);
		Until(() => !Showing("UI Root/Loading"));
		string items = S1 + "Info/Content/Carousel/Items/";
		Click(items + "01 - GalleryItem");
		// Assert.Same checks for the same instance, not an equal copy, so the overlay shows the
		// item's own texture.
		Assert.Same(GameObject.Find(items + "01 - GalleryItem/Texture").GetComponent<UITexture>().mainTexture,
			GameObject.Find(S1 + "Overlay/Image").GetComponent<UITexture>().mainTexture);
		Click(S1 + "Overlay");
		Assert.False(Showing(S1 + "Overlay"));

		// The site holds postcard001 at 480, 720 and 1080: the app takes the largest mp4 up to 720.
		string video = VideoSite.Address + "videos/postcard001_720.mp4";
		// The site listens only inside this block, and disposing it closes the listener, which the
		// click after the block relies on.
		using (new VideoSite())
		{
			// Before the platform is switched the video's address is opened as a URL, while on
			// Android the same click plays it as a movie in portrait.
			Click(items + "03 - GalleryItem");
			Assert.Equal(video, EngineLoop.OpenedUrls.Last());
			EngineLoop.Platform = RuntimePlatform.Android;
			// Cleared so that the check below sees only the movie from this click.
			EngineLoop.PlayedMovies.Clear();
			Click(items + "03 - GalleryItem", 2f);
			Assert.Equal(new[] { video }, EngineLoop.PlayedMovies);
			Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		}
		Click(items + "03 - GalleryItem", 2f); // the site is gone
		// With the site gone, the click must not leave the section's loading indicator up.
		Assert.False(Showing("UI Root/Sections/Section1/Loading"));
		Click(S1 + "Info/Content/Return");

		// Page text: a reference prefix with no ';' stays, a repeated key keeps its last value.
		Assert.Equal("Fish &#x26 Chips", YoutubeExtractor.HttpHelper.HtmlDecode("Fish &#x26 Chips"));
		Assert.Equal("720", YoutubeExtractor.HttpHelper.ParseQueryString("resolution=480&resolution=720")["resolution"]);
	}

	[Fact]
	public void WebTileOpensThePortal()
	{
		Click("UI Root/BottomMenu/Section1");
		Assert.Equal("Explore Our Portal", Text(S1 + "Selector/Scroll/Grid/Portal/Label"));
		Click(S1 + "Selector/Scroll/Grid/Portal");
		// Dispose clears the list after each test, so only this click's address can be in it.
		Assert.Equal(new[] { "http://www.tourism-portal.example/" }, EngineLoop.OpenedUrls);
		Assert.True(Showing(S1 + "Selector"));
	}

	/// <summary>
	/// Opens the first postcard of section 2, types the message and continues, then runs frames
	/// until the form's Send button shows, plus half a second; both mail tests start here.
	/// </summary>
	void WritePostcard(string body)
	{
		Click("UI Root/BottomMenu/Section2");
		Click(S2 + "Selector/Scroll/Grid/Postcard1");
		// The placeholder shows that no earlier test's text was carried over.
		Assert.Equal("Write your message here", Text(S2 + "Letter/Body/Label"));
		Scene.Type(S2 + "Letter/Body", body);
		Click(S2 + "Letter/Continue", 0.1f);
		Until(() => Showing(S2 + "Form/Send"));
		EngineLoop.Run(0.5f);
	}

	[Fact]
	public void WritingAPostcardCapturesIt()
	{
		WritePostcard("Hello");
		// The image the app saved for the written postcard must decode to 599 by 799.
		string capture = CaptureManager.Instance.ImageFolder + CaptureManager.Instance.LastImageName;
		var texture = new Texture2D(2, 2);
		Assert.True(texture.LoadImage(File.ReadAllBytes(capture)));
		Assert.Equal(new[] { 599, 799 }, new[] { texture.width, texture.height });
		UITexture front = GameObject.Find(S2 + "Form/Pages/Sides/Front").GetComponent<UITexture>();
		UITexture back = GameObject.Find(S2 + "Form/Pages/Sides/Back").GetComponent<UITexture>();
		// The back side starts exactly one front width to the right of the front.
		Assert.Equal(front.width, back.transform.localPosition.x - front.transform.localPosition.x);
		Assert.Equal("Hello", Text(S2 + "Form/Body"));

		Click(S2 + "Form/Return");
		Assert.True(Showing(S2 + "Letter"));
		Assert.Same(front.mainTexture, GameObject.Find(S2 + "Letter/Front").GetComponent<UITexture>().mainTexture);
	}

	[Fact]
	public void MailingThePostcard()
	{
		using (SimpleSmtpServer server = SimpleSmtpServer.Start())
		{
			// Config.LoadFromResources at the end of the test puts this setting back for later
			// tests.
			Config.SetVar("smtp_port", server.Configuration.Port.ToString());
			WritePostcard("Greetings");
			// Three sends, first with no name, then no mail, then a malformed address, must each
			// be refused with its own log message in that order, with nothing reaching the server.
			Click(S2 + "Form/Send");
			Scene.Type(S2 + "Form/Name", "Ann");
			Click(S2 + "Form/Send");
			Scene.Type(S2 + "Form/Mail", "ann@example");
			Click(S2 + "Form/Send");
			Assert.Equal(new[] { "No name", "No mail", "No correct mail" }, logs.Where(l => l.StartsWith("No")));
			Assert.Equal(0, server.ReceivedEmailCount);

			Scene.Type(S2 + "Form/Mail", "ann@example.com");
			// Two sends are made with no engine loop run between them, and Single below fails
			// unless exactly one mail arrived.
			Assert.True(Scene.Click(S2 + "Form/Send")); // tapped twice: one mail
			Click(S2 + "Form/Send", 0.1f);
			UILabel message = GameObject.Find(S2 + "Overlay/Message").GetComponent<UILabel>();
			Assert.Equal("Sending your postcard...", message.text);
			Until(() => message.text == "Your postcard has been sent!");
			Until(() => !Showing(S2 + "Overlay"));
			SmtpMessage mail = server.ReceivedEmail.Single();
			Assert.Equal("A postcard for you", mail.Subject);
			Assert.Equal("ann@example.com", mail.ToAddresses.Single().Address);
			Assert.Equal(2, mail.MessageParts.Length);

			string capture = CaptureManager.Instance.ImageFolder + CaptureManager.Instance.LastImageName;
			// With the server stopped, another send must end in the failure text, and leaving the
			// section must delete the captured image file.
			server.Stop();
			Click(S2 + "Form/Send", 0.1f);
			Until(() => message.text == "The postcard could not be sent.");
			Click("UI Root/BottomMenu/Section1");
			Assert.False(File.Exists(capture));
		}
		Config.LoadFromResources();
	}

	[Fact]
	public void CameraSectionTracksImages()
	{
		Click("UI Root/BottomMenu/Section3");
		QCARBehaviour behaviour = Find<QCARBehaviour>();
		ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		Assert.True(behaviour.enabled && tracker.IsRunning);
		Assert.False(Showing("UI Root/Sections/Section3/Background"));
		Assert.Equal("Point the camera at a postcard.", Text("UI Root/Instructions/Label"));
		float far = behaviour.GetComponent<Camera>().farClipPlane;
		Click("UI Root/Sections/Section3/Far");
		// The Far button adds 100 to the camera's far clip plane, and its label shows the new
		// value.
		Assert.Equal((far + 100).ToString(), Text("UI Root/Sections/Section3/Far/Label"));
		QCARUtils.Focus();
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.CurrentFocusMode);

		// Leaving for section 4 must disable the behaviour, stop the tracker and show the
		// background again.
		Click("UI Root/BottomMenu/Section4");
		Assert.False(behaviour.enabled || tracker.IsRunning);
		Assert.True(Showing("UI Root/Sections/Section3/Background"));
	}

	[Fact]
	public void PlainSectionShowsItsHelp()
	{
		Click("UI Root/BottomMenu/Section4");
		Assert.Equal("About this guide.", Text("UI Root/Instructions/Label"));
		Click("UI Root/Languages/ES");
		Assert.Equal("Acerca de esta guía.", Text("UI Root/Instructions/Label"));
		Click("UI Root/Languages/EN");
		// Changing the language keeps section 4 current, and the test ends back on section 1.
		Assert.Equal(4, UISection.Current.Id);
		Click("UI Root/BottomMenu/Section1");
		Assert.Equal(1, UISection.Current.Id);
	}
}
