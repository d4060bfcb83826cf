// Stands in for Unity's Time, Input, PlayerPrefs, Application and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Time, Input, Application, PlayerPrefs and SceneManager, with the clocks,
	/// input frames and scene loads driven by the host. PlayerPrefs keeps values in memory and
	/// writes them to a tab-separated text file only when Save is called.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	/// <summary>Keys and the mouse are worked by the host; a key press or a left button press or
	/// release is seen for the next frame only; the mouse stays where the host put it.</summary>
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_next = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
		private static bool s_nextPress, s_nextRelease, s_press, s_release;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 is ever reported here, and other buttons always give false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_press; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_release; }
		internal static void SetMouse(Vector3 position, bool? pressed) { mousePosition = position; s_nextPress |= pressed == true; s_nextRelease |= pressed == false; }
		private static string s_nextText = "";
		public static string inputString { get; private set; } = "";
		public static bool anyKey { get { return s_down.Count > 0 || inputString.Length > 0; } }
		public static bool anyKeyDown { get { return anyKey; } }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		/// <summary>
		/// A pressed key is down only for the frame after Press, so GetKey is true just when
		/// GetKeyDown is, whereas Unity's GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		internal static void Press(KeyCode key) { s_next.Add(key); }
		internal static void TypeText(string text) { s_nextText += text; }
		internal static void BeginFrame()
		{
			s_down.Clear(); s_down.UnionWith(s_next); s_next.Clear();
			inputString = s_nextText; s_nextText = "";
			s_press = s_nextPress; s_release = s_nextRelease; s_nextPress = s_nextRelease = false;
		}
		internal static void EndFrame() { s_down.Clear(); inputString = ""; s_press = s_release = false; }
	}

	public static class Application
	{
		/// <summary>The folder named by the STANDIN_DATA_PATH environment variable, else a folder in the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("STANDIN_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ragdoll-standin");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static void Quit() { Host.Quit(); }
	}

	/// <summary>Values in memory; Save() writes them to a file in Application.persistentDataPath, read back at the next start.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						s_values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values.OrderBy(k => k.Key, StringComparer.Ordinal))
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		/// <summary>Drops the values in memory: the next read loads the saved file, as a new start would.</summary>
		internal static void Forget() { s_values = null; }

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Scenes are the builders the host registered under their names.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.LoadScene(sceneName, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
		/// <summary>
		/// This stub gives true for any name, even a scene that was never loaded, whereas Unity
		/// returns false when the scene cannot be unloaded.
		/// </summary>
		public static bool UnloadScene(string sceneName) { Host.UnloadScene(sceneName); return true; }
	}
}
