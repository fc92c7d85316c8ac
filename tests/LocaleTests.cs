// LocaleManager loads the text groups, gives texts in the current language and raises its events;
// I18nString reads back what it writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class LocaleTests : IDisposable
{
	/// <summary>
	/// GetTempFileName creates an empty file, which the test overwrites and Dispose deletes.
	/// </summary>
	private readonly string file = Path.GetTempFileName();
	private readonly List<LogType> logs = new List<LogType>();

	public LocaleTests() { Application.logMessageReceived += Log; }

	public void Dispose()
	{
		Application.logMessageReceived -= Log;
		File.Delete(file);
		LocaleManager.Reset();
		// Reloading the built-in texts leaves the shared manager as other tests expect it.
		LocaleManager.LoadFromResources();
	}

	private void Log(string message, string stackTrace, LogType type) { logs.Add(type); }

	[Fact]
	public void LoadsEveryGroupAndSwitchesLanguage()
	{
		File.WriteAllText(file, "<config>\n  <default_language>en</default_language>\n  <available_languages>\n    <language>en</language>\n"
			+ "    <language>es</language>\n  </available_languages>\n  <text_groups>\n    <text_group id=\"a\">\n      <text id=\"hi\">\n"
			+ "        <en>Hello</en>\n        <es>Hola</es>\n      </text>\n    </text_group>\n    <text_group id=\"b\">\n"
			+ "      <text id=\"bye\"><en>Bye</en><es>Adiós</es></text>\n      <text id=\"yes\"><en>Yes</en><es>Sí</es></text>\n"
			+ "    </text_group>\n  </text_groups>\n</config>");
		// The handlers are attached after Reset, so only events from this Load are recorded.
		LocaleManager.Reset();
		var events = new List<string>();
		LocaleManager.OnTextLoaded += () => events.Add("loaded");
		LocaleManager.OnLanguageChanged += () => events.Add("changed");
		LocaleManager.Load("file://" + file);
		// Load is expected to finish before it returns, raising loaded and then changed.
		Assert.Equal(new[] { "loaded", "changed" }, events);
		// Keys join the group id and text id with an underscore. Popup keys join them with a
		// slash.
		Assert.Equal(new[] { "a_hi", "b_bye", "b_yes" }, LocaleManager.TextKeys);
		Assert.Equal(new[] { "b/bye", "b/yes" }, LocaleManager.TextGroups[1].GetPopupKeys());
		Assert.Equal("Hello", (string)LocaleManager.GetText("a_hi"));
		// Switching language raises changed again, as the third event shows.
		LocaleManager.CurrentLanguage = "es";
		Assert.Equal("Adiós", (string)LocaleManager.GetText("b_bye"));
		Assert.Equal(new[] { "loaded", "changed", "changed" }, events);
	}

	[Fact]
	public void UnknownIdAndLanguageAreLogged()
	{
		LocaleManager.LoadFromResources();
		string second = LocaleManager.AvailableLanguages[1];
		LocaleManager.CurrentLanguage = second;
		// "xx" is not available, so the language stays unchanged and an error is logged. The
		// unknown text id returns null and logs the second error.
		LocaleManager.CurrentLanguage = "xx";
		Assert.Equal(second, LocaleManager.CurrentLanguage);
		Assert.Null(LocaleManager.GetText("no_such_text"));
		Assert.Equal(new[] { LogType.Error, LogType.Error }, logs);
	}

	[Fact]
	public void I18nStringXmlRoundTrip()
	{
		var text = new I18nString();
		text["en"] = "Fish & chips";
		text["es"] = "<b>Pescado</b>";
		// The empty instance checks that unset languages also read back equal.
		foreach (I18nString source in new[] { text, new I18nString() }) {
			var xml = new StringBuilder();
			var serializer = new XmlSerializer(typeof(I18nString));
			// The ampersand and angle brackets are escaped on write, so the text reads back
			// unchanged.
			using (XmlWriter writer = XmlWriter.Create(xml)) serializer.Serialize(writer, source);
			var back = (I18nString)serializer.Deserialize(new StringReader(xml.ToString()));
			Assert.Equal(source["en"], back["en"]);
			Assert.Equal(source["es"], back["es"]);
		}

		// Each reads to its own end, so the next one is read whole.
		var list = new StringBuilder();
		var listSerializer = new XmlSerializer(typeof(I18nString[]));
		using (XmlWriter writer = XmlWriter.Create(list)) listSerializer.Serialize(writer, new[] { text, text });
		var both = (I18nString[])listSerializer.Deserialize(new StringReader(list.ToString()));
		Assert.Equal(new[] { "<b>Pescado</b>", "<b>Pescado</b>" }, new[] { both[0]["es"], both[1]["es"] });
	}
}
