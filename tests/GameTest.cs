// Shared set-up for the tests: a fresh engine, fresh data folders and the game's static state cleared,
// as at a new start of the program. GameModel, LocalizationManager and the engine are static, so the
// tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string dataFolder = Path.Combine(Path.GetTempPath(), "kk-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.EchoLog = false;
		EngineHost.SceneLoaded += GameScenes.Build;
		EngineHost.PersistentDataPath = Path.Combine(dataFolder, "persistent");
		EngineHost.TemporaryCachePath = Path.Combine(dataFolder, "cache");
		SetStatic(typeof(GameModel), "_instance", null);
		SetStatic(typeof(SceneManager), "inTransition", false);
		SetStatic(typeof(SceneManager), "currentSceneModel", null);
		SetStatic(typeof(LocalizationManager), "IsSetup", false);
		SetStatic(typeof(LocalizationManager), "language", null);
		((Dictionary<string, string>)Static(typeof(LocalizationManager), "dictionary")).Clear();
		MobageSDKFacade.Reset();
		LocalNotificationManager.Instance.Scheduled.Clear();
		GoogleAnalytics.instance = null;
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	protected static object Static(Type type, string name)
	{
		return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
	}
	protected static void SetStatic(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}
	protected static T Get<T>(object target, string name) { return GameScenes.Field<T>(target, name); }
	protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	/// <summary>The game set up as _InitializeScene does, over the shared scene parts, with a new cat.</summary>
	protected static CommonObject StartWithNewCat()
	{
		CommonObject common = GameScenes.BuildCommon();
		GameModel.Instance.SetupAudio();
		GameModel.Instance.LoadMasters();
		GameModel.Instance.InitModels();
		GameModel.Instance.SetupLocalization();
		GameModel.Instance.CreateUserData();
		EngineHost.Frame();
		return common;
	}

	/// <summary>Frames until the level has changed and finished loading (or the time runs out).</summary>
	protected static void RunUntilLoaded(string level, float seconds = 5f)
	{
		for (float t = 0; t < seconds && (Application.loadedLevelName != level || EngineHost.LevelLoading); t += 1f / 60f)
			EngineHost.Frame();
		EngineHost.Frames(3);
	}
}
