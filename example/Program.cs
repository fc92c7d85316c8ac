/*
 * Starts the app: builds its objects (Scene), runs the engine loop at 30 frames a second, and takes
 * one command a line from standard input:
 *   click PATH | type PATH TEXT | key KEYCODE | wait SECONDS | quit
 * After each command it prints what is showing; log lines are printed as they come.
 */
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Run(1f);
		Console.WriteLine(Scene.Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string argument = parts.Length > 1 ? parts[1] : string.Empty;
			float seconds = 1f;
			switch (parts[0])
			{
				case "quit":
					return;
				case "click":
					if (!Scene.Click(argument)) Console.WriteLine("No active object at " + argument);
					break;
				case "type":
					int split = argument.LastIndexOf(" | ", StringComparison.Ordinal);
					if (split < 0 || !Scene.Type(argument.Substring(0, split), argument.Substring(split + 3))) Console.WriteLine("Usage: type PATH | TEXT (an active input)");
					break;
				case "key":
					KeyCode key;
					if (Enum.TryParse(argument, out key)) EngineLoop.PressKey(key);
					else Console.WriteLine("Unknown key " + argument);
					break;
				case "wait":
					float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
					break;
				case "":
					continue;
				default:
					Console.WriteLine("Commands: click PATH | type PATH | TEXT | key KEYCODE | wait SECONDS | quit");
					continue;
			}
			Run(seconds);
			Console.WriteLine(Scene.Describe());
		}
	}

	// Frames at the pace of the fixed step, so threads and servers get real time.
	private static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += EngineLoop.FixedDeltaTime)
		{
			EngineLoop.Frame();
			Thread.Sleep((int)(EngineLoop.FixedDeltaTime * 1000));
		}
	}
}
