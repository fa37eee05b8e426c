// Stand-in for Unity's UnityEngine (not available here): the engine's static services (Application, Time, Resources,
// PlayerPrefs, Debug, Input, Screen, SystemInfo, RenderSettings, GUI) and the small enums and attributes.
// Their state is driven by PlayerLoop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(PlayerLoop.PersistentDataPath);
				return PlayerLoop.PersistentDataPath;
			}
		}

		// The folder the game runs from.
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		// The host's scene loader builds the scene at the start of the next frame; the operation is then done.
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return PlayerLoop.QueueSceneLoad(levelName); }

		// No screen exists to capture.
		public static void CaptureScreenshot(string filename) { }

		// Saves the PlayerPrefs (as Unity does on quitting), sends OnApplicationQuit to every script and tells the host's loop to stop.
		public static void Quit() { PlayerLoop.Quit(); }
	}

	public static class Time
	{
		internal const float FrameLength = 1f / 30f;
		internal static float s_deltaTime = FrameLength;
		internal static float s_time;
		internal static float s_realtime;
		internal static int s_frameCount;
		private static float s_timeScale = 1f;
		public static float deltaTime { get { return s_deltaTime; } }
		public static float time { get { return s_time; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }

		internal static void Advance()
		{
			s_frameCount++;
			s_deltaTime = FrameLength * s_timeScale;
			s_time += s_deltaTime;
			s_realtime += FrameLength;
		}

		internal static void Reset() { s_timeScale = 1f; s_deltaTime = FrameLength; s_time = s_realtime = 0f; s_frameCount = 0; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A registered prefab; else a TextAsset from <ResourcesPath>/<path>.xml|.txt|.bytes; else, when art was asked
		// for by type, a blank placeholder of that type; else null (a missing asset).
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			GameObject prefab;
			if (s_prefabs.TryGetValue(path, out prefab) && type.IsAssignableFrom(typeof(GameObject)))
				return prefab;
			Object loaded;
			if (s_loaded.TryGetValue(path, out loaded) && loaded && type.IsInstanceOfType(loaded))
				return loaded;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
				{
					string file = Path.Combine(PlayerLoop.ResourcesPath, path + ext);
					if (File.Exists(file))
					{
						TextAsset asset = new TextAsset { name = Path.GetFileName(path), m_bytes = File.ReadAllBytes(file) };
						s_loaded[path] = asset;
						return asset;
					}
				}
			}
			if (type != typeof(Object) && type.IsSubclassOf(typeof(Object)) && !type.IsSubclassOf(typeof(Component)) && type != typeof(GameObject) && type != typeof(TextAsset) && !type.IsAbstract)
			{
				Object art = (Object)Activator.CreateInstance(type);
				art.name = Path.GetFileName(path);
				s_loaded[path] = art;
				return art;
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_loaded))
				if ((object)pair.Value == assetToUnload)
					s_loaded.Remove(pair.Key);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	// Kept in memory; Save() writes them to playerprefs.json in persistentDataPath, read back on first use.
	public static class PlayerPrefs
	{
		private sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store s_store;
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		private static Store Values
		{
			get
			{
				if (s_store == null)
					s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return s_store;
			}
		}

		internal static void Forget() { s_store = null; }

		public static int GetInt(string key)
		{
			int value;
			return Values.Ints.TryGetValue(key, out value) ? value : 0;
		}

		public static string GetString(string key)
		{
			string value;
			return Values.Strings.TryGetValue(key, out value) ? value : "";
		}

		public static void SetInt(string key, int value)
		{
			Values.Strings.Remove(key);
			Values.Ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values.Ints.Remove(key);
			Values.Strings[key] = value ?? "";
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

		internal static void SaveIfUsed()
		{
			if (s_store != null)
				Save();
		}
	}

	// Prints each message on its own line on standard output.
	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19
	}

	// Keys the host pressed (PlayerLoop.PressKey) are down for one frame; the mouse and tilt are what the host set.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		internal static readonly bool[] s_mouse = new bool[3];
		internal static Vector3 s_mousePosition;
		internal static Vector3 s_acceleration = new Vector3(0f, 0f, -1f);

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pending);
			s_pending.Clear();
		}

		internal static void Reset()
		{
			s_pending.Clear();
			s_down.Clear();
			Array.Clear(s_mouse, 0, s_mouse.Length);
			s_mousePosition = Vector3.zero;
			s_acceleration = new Vector3(0f, 0f, -1f);
		}

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }

		// Unity's key names: "a", "1", "space", "return", "escape", "up", "f1", "left ctrl", "joystick button 0", ...
		public static bool GetKey(string name)
		{
			foreach (KeyCode key in s_down)
				if (KeyName(key) == name)
					return true;
			return false;
		}

		private static string KeyName(KeyCode key)
		{
			string s = key.ToString();
			if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19)
				return "joystick button " + (key - KeyCode.JoystickButton0);
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
				return s.Substring(5);
			if (s.EndsWith("Arrow"))
				return s.Substring(0, s.Length - 5).ToLowerInvariant();
			if (s.StartsWith("Left") || s.StartsWith("Right"))
			{
				string side = s.StartsWith("Left") ? "left" : "right";
				return side + " " + s.Substring(side.Length).ToLowerInvariant().Replace("control", "ctrl");
			}
			return key == KeyCode.BackQuote ? "`" : s.ToLowerInvariant();
		}

		// Unity's default virtual button "Fire1", by its key.
		public static bool GetButtonDown(string buttonName)
		{
			return buttonName == "Fire1" && s_down.Contains(KeyCode.LeftControl);
		}

		// No joystick or axis device exists here.
		public static float GetAxis(string axisName) { return 0f; }
		public static bool anyKey { get { return s_down.Count > 0 || s_mouse[0] || s_mouse[1] || s_mouse[2]; } }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < s_mouse.Length && s_mouse[button]; }
		public static Vector3 acceleration { get { return s_acceleration; } }
	}

	public static class Screen
	{
		internal static int s_width = 1280;
		internal static int s_height = 720;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
	}

	public static class SystemInfo
	{
		// The machine's memory in MB (what the runtime reports as available to this process).
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public enum FogMode
	{
		Linear = 1, Exponential, ExponentialSquared
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}

	public enum SystemLanguage
	{
		Chinese, English, French, German, Japanese, Korean, Spanish, Unknown
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}

	// Draws nothing. A button is "clicked" when the host queued a click on its label (PlayerLoop.ClickGuiButton);
	// a text field returns the text the host typed (PlayerLoop.TypeGuiText), once.
	public static class GUI
	{
		internal static string s_queuedClick, s_click;
		internal static bool s_missed;
		internal static string s_queuedText, s_text;
		internal static void BeginPass() { s_click = s_queuedClick; s_text = s_queuedText; s_queuedClick = s_queuedText = null; }
		internal static void EndPass() { s_missed = s_click != null; s_click = s_text = null; }

		public static bool Button(Rect position, string text)
		{
			if (s_click != null && s_click == text)
			{
				s_click = null;
				return true;
			}
			return false;
		}

		public static string TextField(Rect position, string text)
		{
			if (s_text != null)
			{
				text = s_text;
				s_text = null;
			}
			return text;
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return value; }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] m_types;
		public RequireComponent(Type requiredComponent) { m_types = new[] { requiredComponent }; }
	}
}

namespace UnityEngine.Assertions
{
	// Stand-in for Unity's UnityEngine.Assertions: src only names the namespace.
	public static class Assert
	{
	}
}
