// Config loads config.xml, applies the display settings, expands paths, saves and converts vars.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and disposes it afterwards, so the constructor and
/// Dispose wrap every test.
/// </summary>
public class ConfigTests : IDisposable
{
	/// <summary>
	/// Field initialisers run before the constructor body, so this captures the real path before
	/// the constructor replaces it.
	/// </summary>
	private readonly string oldPath = EngineLoop.PersistentDataPath;
	private readonly int width = Screen.width, height = Screen.height, quality = QualitySettings.GetQualityLevel();
	private readonly bool cursor = Screen.showCursor, fullScreen = Screen.fullScreen;
	private readonly List<LogType> logs = new List<LogType>();

	public ConfigTests()
	{
		// A fresh folder per test keeps one test's config.xml from being read by another.
		EngineLoop.PersistentDataPath = Path.Combine(Path.GetTempPath(), "config" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(EngineLoop.PersistentDataPath + "/Data");
		Application.logMessageReceived += Log;
	}

	public void Dispose()
	{
		// The original path is restored before Config reloads, so the reload does not run against
		// the deleted test folder.
		Application.logMessageReceived -= Log;
		Directory.Delete(EngineLoop.PersistentDataPath, true);
		EngineLoop.PersistentDataPath = oldPath;
		Config.LoadFromResources();
		Screen.SetResolution(width, height, fullScreen);
		Screen.showCursor = cursor;
		QualitySettings.SetQualityLevel(quality);
	}

	private void Log(string message, string stackTrace, LogType type) { logs.Add(type); }

	/// <summary>
	/// Each argument is inserted as raw XML, so an empty string leaves that section empty.
	/// </summary>
	private static void Write(string settings, string vars, string paths)
	{
		File.WriteAllText(EngineLoop.PersistentDataPath + "/Data/config.xml", "<config><settings>" + settings
			+ "</settings><vars>" + vars + "</vars><paths>" + paths + "</paths></config>");
	}

	[Fact]
	public void LoadAppliesSettingsAndSaveKeepsVars()
	{
		// The values use loose forms ("no", upper-case "TRUE", spaces around the x), and the test
		// expects each to be parsed and applied.
		Write("<setting name=\"show_cursor\">no</setting><setting name=\"fullscreen\">TRUE</setting>"
			+ "<setting name=\"resolution\">800 x 600</setting><setting name=\"quality\">1</setting>", "<var name=\"port\">25</var>",
			"<path tag=\"data\">http://example.com/data</path>");
		int completed = 0;
		Action done = () => completed++;
		Config.OnCompleted += done;
		// The count is checked straight after Load returns, so OnCompleted is expected to fire
		// exactly once, before Load returns.
		Config.Load();
		Config.OnCompleted -= done;
		Assert.Equal(1, completed);
		Assert.False(Screen.showCursor);
		Assert.True(Screen.fullScreen);
		Assert.Equal(new[] { 800, 600, 1 }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
		// A path tagged data replaces the default DataPath.
		Assert.Equal("http://example.com/data", Config.DataPath);

		// SetVar followed by Save writes the new value to config.xml, so the second Load reads
		// 2525 rather than 25.
		Config.SetVar("port", "2525");
		Config.Save();
		Config.Load();
		Assert.Equal(2525, (int)Config.Var("port"));
	}

	[Fact]
	public void DefaultsAndPathTags()
	{
		// The site value ends in a slash, so img expands to a double slash after the host, which
		// is expected to collapse to one. The odd path names an unknown tag and is expected to
		// keep only "nope", logging the single error checked below.
		Write("", "", "<path tag=\"site\">http://example.com/</path><path tag=\"img\">$site$/img//a.png</path><path tag=\"odd\">$nope$/x</path>");
		Screen.showCursor = false;
		Config.Load();
		Assert.True(Screen.showCursor); // default show_cursor; empty resolution and quality are skipped
		Assert.Equal(new[] { width, height, quality }, new[] { Screen.width, Screen.height, QualitySettings.GetQualityLevel() });
		// With no data tag, AppPath is the persistent folder as a file URL and DataPath is its
		// Data subfolder.
		Assert.Equal("file://" + EngineLoop.PersistentDataPath, Config.AppPath);
		Assert.Equal("file://" + EngineLoop.PersistentDataPath + "/Data", Config.DataPath);
		Assert.Equal("http://example.com/img/a.png", Config.Path("img"));
		Assert.Equal("nope/x", Config.Path("odd"));
		Assert.Null(Config.Path("absent"));
		Assert.Equal(new[] { LogType.Error }, logs);
	}

	[Fact]
	public void TypedVarsAndFallbacks()
	{
		// The vars cover a bool, a negative int, a non-number, a two-part vector and a vector with
		// one part too few.
		Write("", "<var name=\"b\">True</var><var name=\"n\">-3</var><var name=\"f\">x</var><var name=\"v2\">3, 4</var><var name=\"v3\">1,2</var>", "");
		Config.Load();
		Assert.True(Config.Var("b"));
		Assert.Equal(-3, (int)Config.Var("n"));
		// The same -3 read as uint is expected to come out as 0.
		Assert.Equal(0u, (uint)Config.Var("n"));
		Assert.True(float.IsNaN(Config.Var("f")));
		Assert.Equal(new Vector2(3, 4), (Vector2)Config.Var("v2"));
		// With only two parts given, the missing z is expected to be NaN.
		Assert.True(float.IsNaN(((Vector3)Config.Var("v3")).z));
		Assert.Equal(string.Empty, (string)Config.Var("missing"));
		// The reads above are expected to log three warnings and then one error.
		Assert.Equal(new[] { LogType.Warning, LogType.Warning, LogType.Warning, LogType.Error }, logs);
	}
}
