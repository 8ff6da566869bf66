// The host: plays the part of Unity's player for this game. It loads a scene by name (its root
// component), runs frames at a fixed step and reads typed commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>The scenes of the build by name, each with the root component the scene holds.</summary>
	public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
	{
		{ "HubScene", () => new GameObject("HubController").AddComponent<HubController>() },
	};

	static bool quit;

	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "HubScene");
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
			Execute(line);
		if (!quit) Execute("quit");
		return 0;
	}

	/// <summary>Loads the named scene and runs its first frame.</summary>
	public static void Start(string scene)
	{
		quit = false;
		Application.levels = new List<string>(scenes.Keys).ToArray();
		Engine.SceneLoader = name => scenes[name]();
		Engine.QuitHandler = () => quit = true;
		Engine.LoadSceneNow(scene);
		Engine.Frame();
	}

	/// <summary>Runs one typed command.</summary>
	public static void Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return;
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "wait":
				Engine.Run(Number(arg, 1f));
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.Frame();
				break;
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				Engine.SendToAll("OnApplicationFocus", false);
				break;
			case "resume":
				Engine.SendToAll("OnApplicationFocus", true);
				Engine.SendToAll("OnApplicationPause", false);
				Engine.Frame();
				break;
			case "quit":
				Engine.SendToAll("OnApplicationQuit", null);
				quit = true;
				break;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
		}
	}

	static float Number(string s, float fallback)
	{
		float v;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : fallback;
	}
}
