// Job 12: windows show and hide with their events, triggers and effects; groups, listeners, the loading window, the overlay.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WindowTests : IDisposable
{
	private class Receiver : MonoBehaviour
	{
		public List<string> log = new List<string>();
		void ShowStarted() { log.Add("ShowStarted"); }
		void ShowCompleted() { log.Add("ShowCompleted"); }
		void HideStarted() { log.Add("HideStarted"); }
		void HideCompleted() { log.Add("HideCompleted"); }
	}

	private readonly GameObject root = new GameObject("Root");

	public WindowTests() { root.SetActive(false); }

	public void Dispose() { EngineLoop.Reset(); }

	public static void Set(object o, string field, object value)
	{
		for (Type t = o.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
	}

	public static GameObject Node(string name, GameObject parent, params Type[] types)
	{
		var g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}

	private UIAnimatedWindow Window(string name, params Type[] effects)
	{
		UIAnimatedWindow w = Node(name, root).AddComponent<UIAnimatedWindow>();
		Set(w, "animTime", 0.3f);
		foreach (Type e in effects) w.gameObject.AddComponent(e);
		return w;
	}

	public static Overlay BuildOverlay(GameObject parent, out UISprite[] dots)
	{
		GameObject g = Node("Overlay", parent);
		Overlay o = g.AddComponent<Overlay>();
		g.AddComponent<UIWindowFadeEffect>();
		Set(o, "animTime", 0.3f);
		Set(o, "overlayCollider", g.AddComponent<BoxCollider>());
		Set(o, "label", Node("Message", g).AddComponent<UILabel>());
		GameObject progress = Node("Progress", g);
		Set(o, "progressAnimation", progress);
		Set(o, "progressSprites", dots = Enumerable.Range(0, 3).Select(i => Node("Dot", progress).AddComponent<UISprite>()).ToArray());
		foreach (UISprite d in dots) d.width = d.height = 10;
		return o;
	}

	[Fact]
	public void ShowsAndHidesWithEventsAndTriggersOnce()
	{
		Receiver receiver = Node("Receiver", root).AddComponent<Receiver>();
		List<string> log = receiver.log;
		UIAnimatedWindow fade = Window("Fade", typeof(UIWindowFadeEffect)), plain = Window("Plain");
		UISprite sprite = Node("Sprite", fade.gameObject).AddComponent<UISprite>();
		foreach (UIAnimatedWindow w in new[] { fade, plain })
		{
			Set(w, "triggers", Enum.GetValues(typeof(UIWindow.WindowTrigger.TriggerType)).Cast<UIWindow.WindowTrigger.TriggerType>().Select(t =>
			{
				var trigger = new UIWindow.WindowTrigger();
				Set(trigger, "target", receiver.gameObject);
				Set(trigger, "functionName", t.ToString());
				Set(trigger, "trigger", t);
				return trigger;
			}).ToList());
			w.OnInit += s => log.Add("init");
			w.OnShowStarted += s => log.Add("showStarted");
			w.OnShow += s => log.Add("show");
			w.OnHideStarted += s => log.Add("hideStarted");
			w.OnHide += s => log.Add("hide");
		}
		root.SetActive(true);
		Assert.Equal(new[] { "init", "init" }, log);
		EngineLoop.Frame();
		Assert.False(fade.gameObject.activeSelf || plain.gameObject.activeSelf);
		var cycle = new[] { "showStarted", "ShowStarted", "show", "ShowCompleted", "hideStarted", "HideStarted", "hide", "HideCompleted" };

		log.Clear();
		fade.Show();
		EngineLoop.Run(0.15f);
		Assert.InRange(sprite.alpha, 0.1f, 0.9f);
		Assert.Equal(cycle.Take(2), log);
		EngineLoop.Run(0.2f);
		Assert.True(fade.IsVisible);
		Assert.Equal(1f, sprite.alpha);
		fade.Hide();
		EngineLoop.Run(0.35f);
		Assert.Equal(0f, sprite.alpha);
		Assert.False(fade.gameObject.activeSelf);
		Assert.Equal(cycle, log);

		log.Clear();
		plain.Show();
		Assert.True(plain.IsVisible && plain.gameObject.activeSelf);
		plain.Hide();
		Assert.False(plain.gameObject.activeSelf);
		Assert.Equal(cycle, log);
	}

	[Fact]
	public void EffectsRunAnimatedAndImmediate()
	{
		var errors = new List<string>();
		Application.LogCallback onLog = (m, s, t) => errors.Add(m);
		Application.logMessageReceived += onLog;
		UIAnimatedWindow pop = Window("Pop", typeof(UIPanel), typeof(UIWindowPanelFadeEffect), typeof(UIWindowScaleEffect), typeof(UIWindowSlideEffect));
		Set(pop.GetComponent<UIWindowSlideEffect>(), "startOffset", 0.5f);
		UIAnimatedWindow menu = Window("Menu", typeof(UIWindowSlideEffect));
		Set(menu, "startsVisible", true);
		Set(menu, "startMode", UIAnimatedWindow.StartType.Animated);
		UIWindowSlideEffect slide = menu.GetComponent<UIWindowSlideEffect>();
		Set(slide, "orientation", UIWindowSlideEffect.Orientation.Vertical);
		Set(slide, "units", UIWindowSlideEffect.Units.Pixels);
		Set(slide, "startOffset", -600f);
		Set(slide, "pixelOffset", -450f);
		Window("Wrong", typeof(UIWindowSlideEffect));
		root.SetActive(true);
		Application.logMessageReceived -= onLog;
		Assert.Equal(new[] { "Error: 'Wrong' startOffset can't be 0" }, errors);

		EngineLoop.Frame();
		Transform t = pop.transform;
		Assert.InRange(menu.transform.localPosition.y, -599f, -451f);
		Assert.Equal(new Vector3(384, 0, 0), t.localPosition);
		EngineLoop.Run(0.3f);
		Assert.Equal(-450f, menu.transform.localPosition.y);
		menu.Hide(0, 0);
		Assert.Equal(-600f, menu.transform.localPosition.y);

		pop.Show(0, 0);
		Assert.True(pop.IsVisible);
		Assert.Equal(1f, pop.GetComponent<UIPanel>().alpha);
		Assert.Equal(Vector3.one, t.localScale);
		Assert.Equal(Vector3.zero, t.localPosition);
		pop.Hide();
		EngineLoop.Run(0.15f);
		Assert.InRange(t.localPosition.x, 1f, 383f);
		Assert.InRange(t.localScale.x, 0.01f, 0.99f);
		EngineLoop.Run(0.2f);
		Assert.Equal(0f, pop.GetComponent<UIPanel>().alpha);
		Assert.Equal(new Vector3(384, 0, 0), t.localPosition);
		Assert.Equal(0.001f, t.localScale.x, 5);
		Assert.False(pop.gameObject.activeSelf);
	}

	[Fact]
	public void CollidersOffWhileHidden()
	{
		UIAnimatedWindow keep = Window("Keep", typeof(UIWindowFadeEffect)), loose = Window("Loose", typeof(UIWindowFadeEffect));
		Set(loose, "preserveColliders", false);
		Set(loose, "disableOnHidden", false);
		foreach (UIAnimatedWindow w in new[] { keep, loose })
		{
			Node("Off", w.gameObject, typeof(BoxCollider)).collider.enabled = false;
			Node("On", w.gameObject, typeof(BoxCollider));
		}
		root.SetActive(true);
		EngineLoop.Frame();
		Func<UIAnimatedWindow, bool[]> states = w => w.Colliders.Select(c => c.enabled).ToArray();
		keep.Show();
		loose.Show();
		EngineLoop.Run(0.15f);
		Assert.Equal(new[] { false, false }, states(keep));
		EngineLoop.Run(0.2f);
		Assert.Equal(new[] { false, true }, states(keep));
		Assert.Equal(new[] { true, true }, states(loose));
		keep.Hide();
		loose.Hide();
		Assert.Equal(new[] { false, false }, states(loose));
		EngineLoop.Run(0.35f);
		Assert.False(keep.gameObject.activeSelf);
		Assert.True(loose.gameObject.activeSelf && !loose.IsVisible);
	}

	[Fact]
	public void GroupStartsAndShowsAndHidesAll()
	{
		UIWindowGroup shows = Node("Shows", root).AddComponent<UIWindowGroup>(), hides = Node("Hides", root).AddComponent<UIWindowGroup>();
		Set(shows, "windows", new List<UIAnimatedWindow> { Window("A", typeof(UIWindowFadeEffect)), Window("B", typeof(UIWindowFadeEffect)) });
		Set(shows, "startMode", UIWindowGroup.StartMode.Show);
		var visible = new List<UIAnimatedWindow> { Window("C", typeof(UIWindowFadeEffect)), Window("D", typeof(UIWindowFadeEffect)) };
		visible.ForEach(w => Set(w, "startsVisible", true));
		Set(hides, "windows", visible);
		Set(hides, "startMode", UIWindowGroup.StartMode.Hide);
		root.SetActive(true);
		EngineLoop.Run(0.4f);
		Assert.True(shows.IsVisible);
		Assert.False(hides.IsAnyVisible);
		shows.Hide(0);
		Assert.False(shows.IsAnyVisible);
		hides.Show(0);
		Assert.True(hides.IsVisible);
	}

	[Fact]
	public void ListenerTogglesWithItsWindow()
	{
		UIAnimatedWindow window = Window("Window", typeof(UIWindowFadeEffect)), other = Window("Other", typeof(UIWindowFadeEffect));
		Set(window, "startsVisible", true);
		GameObject thing = Node("Thing", root);
		UIWindowListener listener = window.gameObject.AddComponent<UIWindowListener>();
		Set(listener, "toggleWindows", new List<UIAnimatedWindow> { other });
		Set(listener, "toggleGameObjects", new List<GameObject> { thing });
		root.SetActive(true);
		EngineLoop.Frame();
		window.Hide(0, 0);
		Assert.False(thing.activeSelf);
		window.Show(0, 0);
		EngineLoop.Run(0.4f);
		Assert.True(thing.activeSelf && other.IsVisible);
		window.Hide(0, 0);
		EngineLoop.Run(0.4f);
		Assert.False(thing.activeSelf || other.gameObject.activeSelf);
	}

	[Fact]
	public void LoadingWindowAndOverlay()
	{
		UIAnimatedWindow loading = Window("Loading", typeof(UIWindowFadeEffect));
		UISprite spinner = Node("Spinner", loading.gameObject).AddComponent<UISprite>();
		loading.gameObject.SetActive(false);
		Set(Node("Managers", root).AddComponent<InterfaceManager>(), "loadingContents", loading);
		UISprite[] dots;
		Overlay overlay = BuildOverlay(root, out dots);
		root.SetActive(true);
		EngineLoop.Frame();
		InterfaceManager.Instance.ShowContentsLoading();
		EngineLoop.Frame();
		Assert.True(loading.IsVisible && loading.gameObject.activeSelf);
		Assert.Equal(1f, spinner.alpha);
		InterfaceManager.Instance.HideContentsLoading();
		Assert.False(loading.gameObject.activeSelf);

		Collider collider = overlay.collider;
		Assert.False(collider.enabled);
		overlay.Show(0f);
		Assert.True(collider.enabled);
		EngineLoop.Run(0.3f);
		Assert.Equal(new[] { true, false, false }, dots.Select(d => d.width > 10));
		overlay.Hide();
		Assert.False(collider.enabled);
		EngineLoop.Run(0.4f);
		Assert.Equal(new[] { 10, 10, 10 }, dots.Select(d => d.width));
		Assert.False(overlay.gameObject.activeSelf);
	}
}
