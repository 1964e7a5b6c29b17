// Stand-in for the engine's platform services: time, input, screen, application, saved preferences,
// resources and the console. The host sets what a device would report (keys, screen size).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		internal static float unscaledTime;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and internal here. In Unity, Time.fixedDeltaTime is public and settable,
		/// with 0.02 as its default.
		/// </summary>
		internal const float fixedDeltaTime = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount;

		internal static void Reset()
		{
			time = unscaledTime = deltaTime = unscaledDeltaTime = smoothDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	/// <summary>Keys as the host sets them (Engine.SetKey, Engine.Click); no touches.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly Touch[] s_touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return s_touches; } }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && s_held.Add(key)) s_pressed.Add(key);
			if (!down) s_held.Remove(key);
		}

		internal static void Press(KeyCode key) { s_pressed.Add(key); }

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
		}

		internal static void EndFrame() { s_down.Clear(); }

		internal static void Reset()
		{
			s_held.Clear(); s_pressed.Clear(); s_down.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here so the host can set the device size. In Unity, Screen.width and
		/// Screen.height are read-only.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string s_dataPath;

		/// <summary>As in a device build.</summary>
		public static bool isEditor { get { return false; } }

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The address OpenURL was last asked to open.</summary>
		public static string lastOpenedURL { get; private set; }

		/// <summary>Where saves go: the GAME_DATA_PATH setting, else ./savedata; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_dataPath == null)
				{
					string s_env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					s_dataPath = Path.GetFullPath(string.IsNullOrEmpty(s_env) ? "savedata" : s_env);
				}
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set { s_dataPath = value; }
		}

		public static string loadedLevelName { get { return Engine.s_loadedLevel; } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void OpenURL(string url)
		{
			// Only records and logs the address here. Unity hands the address to the device to
			// open.
			lastOpenedURL = url;
			Debug.Log("OpenURL: " + url);
		}
	}

	/// <summary>Saved preferences, kept in a file under Application.persistentDataPath and written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_file;

		static Dictionary<string, string> Values
		{
			get
			{
				string s_path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (s_values == null || s_file != s_path)
				{
					s_file = s_path;
					s_values = File.Exists(s_path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_path))
						: new Dictionary<string, string>();
				}
				return s_values;
			}
		}

		internal static void Forget() { s_values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		static void Save() { File.WriteAllText(s_file, JsonSerializer.Serialize(Values)); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		static string Get(string key, string prefix)
		{
			return Values.TryGetValue(key, out string s) && s.StartsWith(prefix) ? s.Substring(2) : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s = Get(key, "i:");
			return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "s:") ?? defaultValue;
		}
	}

	/// <summary>Text assets from the game's Resources folder, copied beside the build.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string s_dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			if (!Directory.Exists(s_dir)) return null;
			foreach (string s_file in Directory.GetFiles(s_dir, Path.GetFileName(path) + ".*"))
				return new TextAsset(File.ReadAllText(s_file)) { name = Path.GetFileName(path) };
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message)
		{
			Engine.loggedErrors.Add(message?.ToString());
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.loggedErrors.Add(exception.ToString());
			Console.Error.WriteLine("Exception: " + exception);
		}
	}
}
