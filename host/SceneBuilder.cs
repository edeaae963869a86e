// The loader's part of the engine: builds in code the objects a scene or prefab would hold. A component
// is put on a new GameObject and each empty serialized reference of the game's own classes gets a new
// child holding what the field asks for; a field named like a prefab gets a prefab asset instead.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
	const int MaxDepth = 4;

	public static T Make<T>(string name = null, Transform parent = null) where T : Component
	{
		using (EngineHost.Loading())
		{
			return (T)Make(typeof(T), name ?? typeof(T).Name, parent, 0);
		}
	}

	public static T Prefab<T>(string name = null) where T : Component
	{
		T made = Make<T>(name);
		EngineHost.MarkAsset(made.gameObject);
		return made;
	}

	public static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static Component Make(Type type, string name, Transform parent, int depth)
	{
		GameObject go = parent == null ? new GameObject(name) : Child(name, parent);
		Component c = go.AddComponent(type);
		Fill(c, depth);
		return c;
	}

	/// <summary>Fills the empty serialized references of a component (and of what it creates).</summary>
	public static void Fill(Component c, int depth = 0)
	{
		if (depth >= MaxDepth) return;
		for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), false)) continue;
				// Serialized arrays load as empty arrays, never null.
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				if (f.FieldType.IsAbstract || !typeof(Object).IsAssignableFrom(f.FieldType) || (Object)f.GetValue(c) != null) continue;
				bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
				Object value;
				if (f.FieldType == typeof(GameObject)) value = Child(f.Name, c.transform);
				else if (f.FieldType == typeof(Transform)) value = Child(f.Name, c.transform).transform;
				else if (typeof(Component).IsAssignableFrom(f.FieldType)) value = Make(f.FieldType, f.Name, c.transform, depth + 1);
				else continue;
				if (prefab)
				{
					GameObject go = value is GameObject ? (GameObject)value : ((Component)value).gameObject;
					go.transform.parent = null;
					EngineHost.MarkAsset(go);
				}
				f.SetValue(c, value);
			}
	}
}
