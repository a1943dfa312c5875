// Test helpers: build just the objects that a job's scripts look up, as the scene would hold them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	public static readonly string[] English = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "english.txt"));

	public static GameObject Object(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component
	{
		return Object(name, parent, tag).AddComponent<T>();
	}

	/// <summary>A UI button with its label Text as first child, as the scene holds the HUD's buttons.</summary>
	public static UnityEngine.UI.Button Button(string name, GameObject parent = null)
	{
		UnityEngine.UI.Button button = Add<UnityEngine.UI.Button>(name, parent);
		Add<UnityEngine.UI.Text>("Text", button.gameObject);
		return button;
	}

	/// <summary>Holds a key for one frame.</summary>
	public static void Key(KeyCode key)
	{
		UnityHost.SetKey(key, true);
		UnityHost.Frame();
		UnityHost.SetKey(key, false);
	}

	/// <summary>The localization object, its English strings set as the inspector would.</summary>
	public static localizedScript Strings()
	{
		localizedScript strings = Add<localizedScript>("Localization");
		Set(strings, "english", English);
		return strings;
	}

	/// <summary>Sets a serialized field, private ones too, as Unity's serializer would.</summary>
	public static void Set(object target, string field, object value)
	{
		Field(target, field).SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)Field(target, field).GetValue(target);
	}

	static FieldInfo Field(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
