// Stand-in for the engine's built-in components and assets: Camera (orthographic and perspective mapping),
// Renderer, Animator and Animation (states advancing with time; an Animator state's clip events), ParticleSystem, colliders, Mesh,
// Sprite/Texture2D (blank, sized), TextAsset, AudioSource/AudioClip (recording what plays), GUI and
// render settings. There is no renderer, physics or sound output.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				return EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		// Half the view's height at a distance, in world units.
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float h = HalfHeight(p.z);
			var local = new Vector3((p.x - r.x - r.width * 0.5f) / (r.height * 0.5f) * h, (p.y - r.y - r.height * 0.5f) / (r.height * 0.5f) * h, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 local = transform.rotation.Inverse() * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3(r.x + r.width * 0.5f + local.x / h * r.height * 0.5f, r.y + r.height * 0.5f + local.y / h * r.height * 0.5f, local.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string name) { return stateName == name; }
	}

	public class Animator : Behaviour
	{
		class State { public float length = 1f; public string next; public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>(); }
		readonly Dictionary<string, State> states = new Dictionary<string, State>();
		AnimatorStateInfo[] current = new AnimatorStateInfo[1];
		float[] weights = { 1f };

		public int layerCount { get { return current.Length; } }

		/// <summary>Host: the layers and states the animator asset holds (length in seconds, the state that follows).</summary>
		public void DefineLayers(int count) { current = new AnimatorStateInfo[count]; weights = new float[count]; weights[0] = 1f; }
		public void DefineState(string name, float length, string next = null) { states[name] = new State { length = length, next = next }; }
		/// <summary>Host: an event of a state's clip: the method messaged on this object as the state passes that point (normalized time, 0 = its first frame).</summary>
		public void DefineEvent(string state, float at, string method) { states[state].events.Add(new KeyValuePair<float, string>(at, method)); }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		// Layer -1 plays the state on every layer, as the asset's synced layers do. No name, no state.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (stateName == null) return;
			for (int i = 0; i < current.Length; i++)
				if (layer < 0 || layer == i) current[i] = Enter(stateName, normalizedTime);
		}
		AnimatorStateInfo Enter(string name, float t)
		{
			State s;
			return new AnimatorStateInfo { stateName = name, normalizedTime = t, length = states.TryGetValue(name, out s) ? s.length : 1f };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return current[layerIndex]; }
		public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }

		internal override void Tick(float dt)
		{
			for (int i = 0; i < current.Length; i++)
			{
				if (current[i].stateName == null) continue;
				AnimatorStateInfo was = current[i];
				float now = current[i].normalizedTime += dt / current[i].length;
				State s;
				if (!states.TryGetValue(was.stateName, out s)) continue;
				// The clip's events passed in this step, on a layer that has weight; one may play another state.
				if (weights[i] > 0f)
					foreach (var e in s.events)
						if ((was.normalizedTime < e.Key || was.normalizedTime == 0f) && e.Key <= now) gameObject.SendMessage(e.Value);
				if (current[i].stateName == was.stateName && now >= 1f && s.next != null)
					current[i] = Enter(s.next, 0f);
			}
		}
	}

	public class Animation : Behaviour
	{
		readonly HashSet<string> playing = new HashSet<string>();
		public bool Play(string animation) { playing.Add(animation); return true; }
		public void Stop(string name) { playing.Remove(name); }
		public bool IsPlaying(string name) { return playing.Contains(name); }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public int maxParticles = 1000;
		public float time { get; private set; }
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		// Without the flag each acts on the system and its children, as the engine's defaults do.
		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { p.isPlaying = true; p.isPaused = false; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => { p.isPlaying = false; p.time = 0; }); }
		public void Pause() { Each(true, p => { if (p.isPlaying) { p.isPlaying = false; p.isPaused = true; } }); }
		public void Clear() { Each(true, p => p.time = 0); }
		public bool IsAlive()
		{
			return GetComponentsInChildren<ParticleSystem>(true).Any(p => (p.isPlaying || p.isPaused) && (p.loop || p.time < p.duration));
		}
		void Each(bool withChildren, Action<ParticleSystem> act)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) act(p);
		}
		internal override void Tick(float dt) { if (isPlaying) time += dt; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] u = new Vector2[0];
		Vector4[] t = new Vector4[0];
		int[] tri = new int[0];
		// The engine hands out copies of a mesh's arrays.
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])n.Clone(); } set { n = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])u.Clone(); } set { u = (Vector2[])value.Clone(); } }
		public Vector4[] tangents { get { return (Vector4[])t.Clone(); } set { t = (Vector4[])value.Clone(); } }
		public int[] triangles { get { return (int[])tri.Clone(); } set { tri = (int[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		internal static Texture2D FromPng(byte[] png)
		{
			return new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
		}
		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		// A fully transparent RGBA image of the given size, as a PNG file.
		internal static byte[] BlankPng(int width, int height)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 4], 0, 1 + width * 4);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			Put(header, 0, (uint)width); Put(header, 4, (uint)height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			Put(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			Put(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		bool paused;

		public void Play() { if (clip != null) { isPlaying = true; paused = false; EngineHost.Played.Add(clip.name); } }
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { paused = isPlaying; isPlaying = false; }
		public void UnPause() { isPlaying |= paused; paused = false; }
		public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) EngineHost.Played.Add(oneShot.name); }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(builtIn, layerName);
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { EngineHost.Drawn.Add("Label " + position + " " + text); }
		public static void Box(Rect position, string text) { EngineHost.Drawn.Add("Box " + position + " " + text); }
	}
}
