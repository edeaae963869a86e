// The start: plays the engine's part for the first scene. It builds that scene, runs frames until the
// curtain has closed and the next scene has loaded, and prints the engine's log and the scene reached.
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

		EngineHost.SceneLoaded += name =>
		{
			GameScenes.BuildCommon();
			if (name == "NameSettingScene" && catName != null) GameScenes.BuildNameSetting();
		};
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
