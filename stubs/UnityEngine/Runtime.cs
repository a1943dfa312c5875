// Plain stand-in for the Unity engine's runtime services: Time, Input, Screen, PlayerPrefs,
// Debug, Random, Application, SystemInfo and LayerMask; not Unity's code. UnityHost sets them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Spanish = 34, Unknown = 42 }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal const int Mouse0 = -1;
		internal static readonly HashSet<int> keys = new HashSet<int>();
		static readonly HashSet<int> previous = new HashSet<int>(), current = new HashSet<int>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		internal static void Set(HashSet<int> set, int key, bool held) { if (held) set.Add(key); else set.Remove(key); }

		internal static void NextFrame()
		{
			previous.Clear(); previous.UnionWith(current);
			current.Clear(); current.UnionWith(keys);
		}

		internal static void Clear()
		{
			keys.Clear(); previous.Clear(); current.Clear(); axes.Clear();
			touches = new Touch[0]; mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return current.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return current.Contains((int)key) && !previous.Contains((int)key); }
		public static bool GetMouseButton(int button) { return current.Contains(Mouse0 - button); }
		public static bool GetMouseButtonDown(int button) { return current.Contains(Mouse0 - button) && !previous.Contains(Mouse0 - button); }
		public static bool GetMouseButtonUp(int button) { return !current.Contains(Mouse0 - button) && previous.Contains(Mouse0 - button); }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for the run; Unity saves PlayerPrefs so they outlast
		/// the process.
		/// </summary>
		internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		public static int GetInt(string key) { return store.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static string GetString(string key) { return store.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { store[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(Convert.ToString(message)); }

		public static void LogError(object message) { Write("Error: " + message); }

		static void Write(string text)
		{
			UnityHost.Log.Add(text);
			Console.WriteLine(text);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool isLoadingLevel { get { return UnityHost.pendingLevel.HasValue; } }
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { UnityHost.pendingLevel = index; }
		/// <summary>
		/// Only records the address for the host; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { UnityHost.OpenedUrls.Add(url); }
		/// <summary>
		/// Only raises a flag for the host; Unity closes the player.
		/// </summary>
		public static void Quit() { UnityHost.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; internal set; } = "Phone";
	}

	public struct LayerMask
	{
		internal static readonly Dictionary<string, int> names = new Dictionary<string, int>();

		public static int NameToLayer(string layerName) { return names.TryGetValue(layerName, out int i) ? i : -1; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
	}
}
