// Job 11: the localisation components follow the current language.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LocalisationTests : IDisposable
{
	private readonly GameObject root = new GameObject("Root");

	public LocalisationTests() { root.SetActive(false); }

	public void Dispose()
	{
		EngineLoop.Reset();
		LocaleManager.Reset();
		LocaleManager.LoadFromResources();
	}

	private I18nNGUILabel Label(string textId)
	{
		I18nNGUILabel label = WindowTests.Node("Label", root, typeof(UILabel)).AddComponent<I18nNGUILabel>();
		label.textId = textId;
		return label;
	}

	[Fact]
	public void ComponentsFollowTheLanguage()
	{
		LocaleManager.LoadFromResources();
		GameObject en = WindowTests.Node("En", root), es = WindowTests.Node("Es", root);
		I18nGameObject flag = WindowTests.Node("Flag", root).AddComponent<I18nGameObject>();
		flag.objects = new[] { en, es };
		flag.languages = new[] { "en", "es" };
		LocaleSwitchNGUI button = WindowTests.Node("Button", root, typeof(BoxCollider)).AddComponent<LocaleSwitchNGUI>();
		button.language = "es";
		UILabel label = Label("app_english").label;
		UISprite[] dots;
		Overlay overlay = WindowTests.BuildOverlay(root, out dots);
		UILabel message = overlay.GetComponentInChildren<UILabel>();
		root.SetActive(true);
		EngineLoop.Frame();
		overlay.Show("overlay_mail");
		Assert.Equal("English", label.text);
		Assert.Equal("Sending your postcard...", message.text);
		Assert.True(en.activeSelf && !es.activeSelf);

		button.SendMessage("OnClick");
		Assert.Equal("es", LocaleManager.CurrentLanguage);
		Assert.Equal("Inglés", label.text);
		Assert.Equal("Enviando tu postal...", message.text);
		Assert.True(es.activeSelf && !en.activeSelf);
	}

	[Fact]
	public void FormattedLabelKeepsItsArguments()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "<config><default_language>en</default_language><available_languages><language>en</language><language>es</language>"
			+ "</available_languages><text_groups><text_group id=\"t\"><text id=\"n\"><en>{0} of {1}</en><es>{0} de {1}</es></text></text_group></text_groups></config>");
		LocaleManager.Load("file://" + file);
		File.Delete(file);
		I18nNGUILabel label = Label("t_n");
		root.SetActive(true);
		label.FormatLabel(2, 5);
		Assert.Equal("2 of 5", label.label.text);
		LocaleManager.CurrentLanguage = "es";
		Assert.Equal("2 de 5", label.label.text);
	}
}
