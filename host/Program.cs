// The start: plays the engine's part. It builds the first scene, runs frames until the curtain has closed
// and the next scene has loaded (each scene built by GameScenes.Build as the engine loads it), and prints
// the engine's log, the scene reached and the objects it holds.
// With --name, it also plays the naming scene: types the cat's name, presses start, and on reaching
// the feeding scene sends the app to the background, which saves the game.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("KARIKARI_DATA") ?? "data";
		string catName = null;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[i + 1];
			if (args[i] == "--name") catName = args[i + 1];
		}
		EngineHost.PersistentDataPath = Path.GetFullPath(Path.Combine(data, "persistent"));
		EngineHost.TemporaryCachePath = Path.GetFullPath(Path.Combine(data, "cache"));

		EngineHost.SceneLoaded += GameScenes.Build;
		GameScenes.BuildFirst();

		string reached = Run(GameScenes.First);
		if (reached == "NameSettingScene" && catName != null)
		{
			NameSettingController naming = UnityEngine.Object.FindObjectOfType(typeof(NameSettingController)) as NameSettingController;
			GameScenes.EnterName(naming, catName);
			reached = Run(reached);
			EngineHost.Pause(true);
		}
		Console.WriteLine("Scene reached: " + reached);
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			Transform root = ((GameObject)found).transform;
			if (root.parent != null) continue;
			var parts = new string[root.childCount];
			for (int i = 0; i < parts.Length; i++) parts[i] = root.GetChild(i).name;
			Console.WriteLine("  " + root.name + ": " + string.Join(", ", parts));
		}
		return reached == GameScenes.First ? 1 : 0;
	}

	// Frames of 1/60 s until the level changes and its loading has finished, 30 s at most.
	static string Run(string from)
	{
		for (int frame = 0; frame < 1800 && (Application.loadedLevelName == from || EngineHost.LevelLoading); frame++)
			EngineHost.Frame();
		EngineHost.Frames(10);
		return Application.loadedLevelName;
	}
}
