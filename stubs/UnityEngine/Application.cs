// Stand-in for the engine's static services: Application (levels, paths, screenshots, URLs), Time, Screen,
// Input, Debug, PlayerPrefs (kept in a file under persistentDataPath) and Resources (read from the
// Resources folder beside the running program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, French, German, Japanese, Korean, Chinese, Unknown }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static string persistentDataPath { get { return Directory.CreateDirectory(EngineHost.PersistentDataPath).FullName; } }
		public static string temporaryCachePath { get { return Directory.CreateDirectory(EngineHost.TemporaryCachePath).FullName; } }

		// The level changes at the end of the frame; the operation is done once the new scene is built.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation();
			EngineHost.pendingLoad = new KeyValuePair<string, AsyncOperation>(levelName, op);
			return op;
		}

		/// <summary>
		/// Only records the URL in EngineHost.OpenedUrls; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }

		// Writes the screen, as a blank image of the screen's size, under persistentDataPath.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Texture2D.BlankPng(Screen.width, Screen.height));
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Advances only with each frame's step, like time; Unity's counts real seconds since
		/// start-up.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			realtimeSinceStartup += dt;
			frameCount++;
		}
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		/// <summary>
		/// Starts at 640 by 1136 and the host may set it; Unity's width and height are read-only
		/// and follow the real screen or window.
		/// </summary>
		static Screen() { width = 640; height = 1136; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static bool mouseHeld, mouseWasHeld, mouseIsHeld;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only button 0 is tracked, so other buttons always give false; Unity also reports buttons
		/// 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseIsHeld && !mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseIsHeld && mouseWasHeld; }
		static Input() { Reset(); }
		internal static void Reset() { touches = new Touch[0]; mouseHeld = mouseWasHeld = mouseIsHeld = false; mousePosition = Vector3.zero; }
		internal static void BeginFrame() { mouseWasHeld = mouseIsHeld; mouseIsHeld = mouseHeld; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return EngineHost.IsDebugBuild; } }
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		static void Write(string level, object message)
		{
			string line = level + ": " + message;
			EngineHost.Logs.Add(line);
			if (EngineHost.EchoLog) Console.WriteLine(line);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return values;
			}
		}
		internal static void Unload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Only this call writes the file; Unity also writes prefs to disk when the application
		/// quits.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.Name;
			Object found;
			if (!cache.TryGetValue(key, out found))
			{
				found = Read(path, systemTypeInstance);
				if (found != null) cache[key] = found;
			}
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		static Object Read(string path, Type type)
		{
			string name = Path.GetFileName(path);
			foreach (string ext in new[] { ".txt", ".json", ".bytes", ".png", ".wav" })
			{
				string file = Path.Combine(EngineHost.ResourcesFolder, path + ext);
				if (!File.Exists(file)) continue;
				if (ext == ".wav") return new AudioClip { name = name };
				if (ext == ".png")
				{
					Texture2D tex = Texture2D.FromPng(File.ReadAllBytes(file));
					tex.name = name;
					// Asked for as any other type, Object included, an image comes back as a
					// Sprite; Unity gives its Texture2D for Object.
					if (type == typeof(Texture2D)) return tex;
					Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
					s.name = name;
					return s;
				}
				return new TextAsset(File.ReadAllText(file)) { name = name };
			}
			return null;
		}

		public static void UnloadUnusedAssets() { cache.Clear(); }
	}
}
