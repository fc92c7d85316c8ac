// The localisation components follow the current language.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalisationTests : IDisposable
{
	/// <summary>
	/// Resets the shared engine loop and locale manager and reloads the resource texts, so the
	/// format strings changed in the test do not carry into later tests.
	/// </summary>
	public void Dispose()
	{
		EngineLoop.Reset();
		LocaleManager.Reset();
		LocaleManager.LoadFromResources();
	}

	[Fact]
	public void ComponentsFollowTheLanguage()
	{
		LocaleManager.LoadFromResources();
		// texts.xml has no text with arguments: one is given here (Dispose reloads).
		var format = LocaleManager.GetText("mail_subject");
		format["en"] = "{0} of {1}";
		format["es"] = "{0} de {1}";
		var root = new GameObject("Root");
		// The root stays inactive while the components get their fields, so none of them starts
		// until the root is activated after setup.
		root.SetActive(false);
		GameObject en = Scene.Node("En", root), es = Scene.Node("Es", root);
		var flag = Scene.Node("Flag", root).AddComponent<I18nGameObject>();
		flag.objects = new[] { en, es };
		flag.languages = new[] { "en", "es" };
		var button = Scene.Node("Button", root).AddComponent<LocaleSwitchNGUI>();
		button.language = "es";
		// One label per text id, in this order; the second one, for mail_subject, is the one
		// formatted with arguments below.
		foreach (string id in new[] { "app_english", "mail_subject" }) Scene.Node(id, root, typeof(UILabel)).AddComponent<I18nNGUILabel>().textId = id;
		UISprite[] dots;
		var overlay = WindowTests.BuildOverlay(root, out dots);
		root.SetActive(true);
		EngineLoop.Frame();
		// Arguments 2 and 5 fill "{0} of {1}" as "2 of 5"; after the switch the test expects the
		// same arguments in the Spanish format, giving "2 de 5".
		root.GetComponentsInChildren<I18nNGUILabel>()[1].FormatLabel(2, 5);
		overlay.Show("overlay_mail");
		// Labels come back in hierarchy order: the two text labels, then the overlay's message
		// label.
		Func<string[]> texts = () => root.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
		Assert.Equal(new[] { "English", "2 of 5", "Sending your postcard..." }, texts());
		Assert.True(en.activeSelf && !es.activeSelf);

		// The switch button sets the language to "es", and every component is expected to update
		// without another frame.
		button.SendMessage("OnClick");
		Assert.Equal(new[] { "Inglés", "2 de 5", "Enviando tu postal..." }, texts());
		Assert.True(es.activeSelf && !en.activeSelf);
	}
}
