// Windows show and hide with events, triggers and effects; groups, listeners, the loading window, the overlay.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Trigger = UIWindow.WindowTrigger;

public class WindowTests : IDisposable
{
	/// <summary>
	/// Takes the messages the triggers send to root; the capitalised entries in the expected cycle
	/// come from here.
	/// </summary>
	private class Receiver : MonoBehaviour
	{
		public List<string> log = new List<string>();
		void ShowStarted() { log.Add("ShowStarted"); }
		void ShowCompleted() { log.Add("ShowCompleted"); }
		void HideStarted() { log.Add("HideStarted"); }
		void HideCompleted() { log.Add("HideCompleted"); }
	}

	/// <summary>
	/// Every window goes under this root, which is built inactive so that no component starts
	/// before its fields are set.
	/// </summary>
	private readonly GameObject root = new GameObject("Root");

	public WindowTests() { root.SetActive(false); }

	public void Dispose() { EngineLoop.Reset(); }

	/// <summary>
	/// Fields are given as name/value pairs: even slots hold the names and odd slots the values.
	/// </summary>
	internal static void Set(object o, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2) Scene.Set(o, (string)fields[i], fields[i + 1]);
	}

	/// <summary>
	/// Every test window animates over 0.3 s, and the given effect components are added beside it.
	/// </summary>
	private UIAnimatedWindow Window(string name, params Type[] effects)
	{
		UIAnimatedWindow w = Scene.Node(name, root).AddComponent<UIAnimatedWindow>();
		Set(w, "animTime", 0.3f);
		foreach (Type e in effects) w.gameObject.AddComponent(e);
		return w;
	}

	private UIAnimatedWindow Fade(string name) { return Window(name, typeof(UIWindowFadeEffect)); }

	/// <summary>
	/// Also used by LocalisationTests: builds an overlay with a fade, a collider, a message label
	/// and three progress dots, wired by field name, and returns the dots for the assertions.
	/// </summary>
	internal static Overlay BuildOverlay(GameObject root, out UISprite[] dots)
	{
		GameObject g = Scene.Node("Overlay", root, typeof(Overlay), typeof(UIWindowFadeEffect), typeof(BoxCollider)), p = Scene.Node("Progress", g);
		Overlay o = g.GetComponent<Overlay>();
		Set(o, "animTime", 0.3f, "overlayCollider", o.collider, "label", Scene.Node("Message", g).AddComponent<UILabel>(), "progressAnimation", p, "progressSprites", dots = new[] { 1, 2, 3 }.Select(i => Scene.Node("Dot", p).AddComponent<UISprite>()).ToArray());
		return o;
	}

	[Fact]
	public void ShowsAndHidesWithEventsAndTriggersOnce()
	{
		List<string> log = root.AddComponent<Receiver>().log;
		UIAnimatedWindow fade = Fade("Fade"), plain = Window("Plain");
		var sprite = Scene.Node("Sprite", fade.gameObject).AddComponent<UISprite>();
		Collider button = Scene.Node("Button", plain.gameObject, typeof(BoxCollider)).collider;
		var triggers = new List<Trigger>();
		// Adds one trigger per trigger type, each calling the Receiver method of the same name on
		// root.
		foreach (Trigger.TriggerType t in Enum.GetValues(typeof(Trigger.TriggerType)))
		{
			triggers.Add(new Trigger());
			Set(triggers.Last(), "target", root, "functionName", t.ToString(), "trigger", t);
		}
		foreach (UIAnimatedWindow w in new[] { fade, plain })
		{
			Set(w, "triggers", triggers);
			w.OnInit += s => log.Add("init");
			w.OnShowStarted += s => log.Add("showStarted");
			w.OnShow += s => log.Add("show");
			w.OnHideStarted += s => log.Add("hideStarted");
			w.OnHide += s => log.Add("hide");
		}
		root.SetActive(true);
		// Activating the root raises OnInit for both windows at once, before any frame.
		Assert.Equal(new[] { "init", "init" }, log);
		EngineLoop.Frame();
		log.Clear();
		string[] cycle = { "showStarted", "ShowStarted", "show", "ShowCompleted", "hideStarted", "HideStarted", "hide", "HideCompleted" };

		fade.Show();
		EngineLoop.Run(0.15f);
		// Midway through the 0.3 s fade the child sprite is partly transparent.
		Assert.InRange(sprite.alpha, 0.1f, 0.9f);
		EngineLoop.Run(0.2f);
		Assert.Equal(1f, sprite.alpha);
		fade.Hide();
		EngineLoop.Run(0.35f);
		Assert.Equal(0f, sprite.alpha);
		// A hidden window is deactivated unless disableOnHidden is false, as it is for the menu
		// below.
		Assert.False(fade.gameObject.activeSelf);
		Assert.Equal(cycle, log);

		log.Clear();
		plain.Show();
		// Without effects, Show and Hide finish at once, so the whole cycle is logged without any
		// frames.
		plain.Hide();
		Assert.Equal(cycle, log);
		plain.Show();
		// Showing the window enables its colliders again.
		Assert.True(button.enabled);
	}

	[Fact]
	public void EffectsAndColliders()
	{
		var pop = Window("Pop", typeof(UIPanel), typeof(UIWindowPanelFadeEffect), typeof(UIWindowScaleEffect), typeof(UIWindowSlideEffect));
		Set(pop.GetComponent<UIWindowSlideEffect>(), "startOffset", 0.5f);
		var menu = Window("Menu", typeof(UIWindowSlideEffect));
		// The menu starts visible and animated, so it slides in along the vertical axis, in
		// pixels, from -600 to its rest position at -450; with preserveColliders off, each of its
		// colliders is switched on when shown and off when hidden.
		Set(menu, "startsVisible", true, "startMode", UIAnimatedWindow.StartType.Animated, "preserveColliders", false, "disableOnHidden", false);
		Set(menu.GetComponent<UIWindowSlideEffect>(), "orientation", UIWindowSlideEffect.Orientation.Vertical, "units", UIWindowSlideEffect.Units.Pixels,
			"startOffset", -600f, "pixelOffset", -450f);
		foreach (UIAnimatedWindow w in new[] { pop, menu })
		{
			Scene.Node("Off", w.gameObject, typeof(BoxCollider)).collider.enabled = false;
			Scene.Node("On", w.gameObject, typeof(BoxCollider));
		}
		Func<UIAnimatedWindow, bool[]> colliders = w => w.Colliders.Select(c => c.enabled).ToArray();
		root.SetActive(true);
		EngineLoop.Frame();
		Transform p = pop.transform, m = menu.transform;
		// After one frame the slide is under way.
		Assert.InRange(m.localPosition.y, -599f, -451f);
		EngineLoop.Run(0.3f);
		Assert.Equal(-450f, m.localPosition.y);
		Assert.Equal(new[] { true, true }, colliders(menu));
		// Hide(0, 0) applies the hidden state at once: the start offset and the disabled
		// colliders, while the object stays active.
		menu.Hide(0, 0);
		Assert.Equal(-600f, m.localPosition.y);
		Assert.Equal(new[] { false, false }, colliders(menu));
		Assert.True(menu.gameObject.activeSelf);

		pop.Show(0, 0);
		Assert.Equal(1f, pop.GetComponent<UIPanel>().alpha);
		Assert.Equal(Vector3.one, p.localScale);
		Assert.Equal(Vector3.zero, p.localPosition);
		// Pop keeps each collider's own setting, so the one disabled beforehand stays disabled.
		Assert.Equal(new[] { false, true }, colliders(pop));
		pop.Hide();
		EngineLoop.Run(0.35f);
		Assert.Equal(0f, pop.GetComponent<UIPanel>().alpha);
		// Hidden, pop rests slid out to x = 384 with its scale at 0.001.
		Assert.Equal(new Vector3(384, 0, 0), p.localPosition);
		Assert.Equal(0.001f, p.localScale.x, 5);

		// Hidden again before the show ends: it ends once every effect has.
		pop.Show();
		EngineLoop.Run(0.1f);
		pop.Hide();
		EngineLoop.Run(0.35f);
		Assert.Equal(new Vector3(384, 0, 0), p.localPosition);
	}

	[Fact]
	public void GroupAndListenerToggleWindows()
	{
		var group = Scene.Node("Group", root).AddComponent<UIWindowGroup>();
		// The group shows both windows at start, and Hide(0) hides them all at once.
		Set(group, "windows", new List<UIAnimatedWindow> { Fade("A"), Fade("B") }, "startMode", UIWindowGroup.StartMode.Show);
		UIAnimatedWindow window = Fade("Window"), other = Fade("Other");
		Set(window, "startsVisible", true);
		var thing = Scene.Node("Thing", root);
		// The listener makes other and thing follow window: shown with it and hidden with it.
		Set(window.gameObject.AddComponent<UIWindowListener>(), "toggleWindows", new List<UIAnimatedWindow> { other }, "toggleGameObjects", new List<GameObject> { thing });
		root.SetActive(true);
		EngineLoop.Run(0.4f);
		Assert.True(group.IsVisible);
		group.Hide(0);
		Assert.False(group.IsAnyVisible);

		// window starts visible, so hiding and showing it again gives the listener a show to
		// follow.
		window.Hide(0, 0);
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
		var loading = Fade("Loading");
		loading.gameObject.SetActive(false);
		// The manager's loading window is set by field, and InterfaceManager.Instance is used
		// after one frame.
		Set(Scene.Node("Managers", root).AddComponent<InterfaceManager>(), "loadingContents", loading);
		UISprite[] dots;
		var collider = BuildOverlay(root, out dots).collider;
		var overlay = collider.GetComponent<Overlay>();
		root.SetActive(true);
		EngineLoop.Frame();
		InterfaceManager.Instance.ShowContentsLoading();
		EngineLoop.Frame();
		Assert.True(loading.IsVisible);
		InterfaceManager.Instance.HideContentsLoading();
		// Hiding the loading window takes effect at once.
		Assert.False(loading.gameObject.activeSelf);

		// Show enables the blocking collider immediately, before the fade.
		overlay.Show(0f);
		Assert.True(collider.enabled);
		EngineLoop.Run(0.3f);
		// After 0.3 s only the first progress dot is wider than 100.
		Assert.Equal(new[] { true, false, false }, dots.Select(d => d.width > 100));
		overlay.Hide();
		Assert.False(collider.enabled);
		EngineLoop.Run(0.4f);
		// Once the overlay is hidden, every dot is back to a width of 100.
		Assert.Equal(new[] { 100, 100, 100 }, dots.Select(d => d.width));
	}
}
