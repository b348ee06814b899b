// Stand-in for the Unity player: loads the main scene, runs frames in real time and reads typed
// lines from standard input in place of a touch screen, a physics engine and a display.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 30f;

	static int Main()
	{
		Scenes.Install();
		PlayerLoop.Frame(0f);
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		var clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (!PlayerLoop.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			if (now >= waitUntil && lines.TryTake(out string line))
				waitUntil = now + Run(line.Trim());
			// Deltas are capped at a tenth of a second here, whereas Unity caps Time.deltaTime at
			// Time.maximumDeltaTime, one third of a second by default.
			PlayerLoop.Frame((float)Math.Min(now - last, 0.1));
			last = now;
			double sleep = FrameTime - (clock.Elapsed.TotalSeconds - now);
			if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
		return 0;
	}

	/// <summary>Runs one typed line; returns how many seconds of frames to run before the next.</summary>
	public static float Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return 0;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		Console.WriteLine("> " + line);
		switch (words[0])
		{
			case "tap": Send(arg, "OnClick", null); break;
			case "hold": Send(arg, "OnPress", true); break;
			case "release": Send(arg, "OnPress", false); break;
			case "call":
				GameObject panel = Scenes.ShownPanel();
				if (panel && panel.GetComponents<MonoBehaviour>().Any(m => Messages.Has(m, arg))) panel.SendMessage(arg, null, SendMessageOptions.RequireReceiver);
				else if (panel) panel.SendMessageUpwards(arg, null, SendMessageOptions.RequireReceiver);
				else Console.WriteLine("no panel is shown");
				break;
			case "enter": Scenes.Enter(arg); break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				// The key is down for one zero-length frame only, whereas in Unity a key stays
				// down for every frame it is held.
				Input.SetKey(key, true);
				PlayerLoop.Frame(0f);
				Input.SetKey(key, false);
				break;
			case "pause": PlayerLoop.SendToAll("OnApplicationPause", arg != "off"); break;
			case "wait": return float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
			case "screen": Scenes.Print(); break;
			case "look": Scenes.Look(arg); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown line: " + line); break;
		}
		return 0;
	}

	static void Send(string name, string message, object arg)
	{
		GameObject target = Scenes.FindActive(name);
		if (target) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		else Console.WriteLine("no active object " + name);
	}
}
