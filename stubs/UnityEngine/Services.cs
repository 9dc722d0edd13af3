// Stand-in for UnityEngine's static services: Time, Input, Application, PlayerPrefs (kept in one file),
// Resources (prefabs read from Resources/NAME.prefab), Debug, SystemInfo, and the enums the game uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static bool inFixedStep;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
	}

	/// <summary>
	/// Holds only the keys the game uses, numbered from zero in order, so the values differ from
	/// Unity's key codes.
	/// </summary>
	public enum KeyCode { None, B, Space, UpArrow, DownArrow, RightArrow, LeftArrow, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public class AsyncOperation : YieldInstruction { }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		static Application()
		{
			platform = RuntimePlatform.Android;
			loadedLevelName = string.Empty;
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLoad(name); return new AsyncOperation(); }
		/// <summary>
		/// Only writes the address to the log, while Unity opens it in the browser or the store.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class PlayerPrefs
	{
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamePlayerPrefs", "PlayerPrefs.txt");
		static Dictionary<string, object> values;

		/// <summary>The file the values are kept in; setting it reads that file anew.</summary>
		public static string FilePath
		{
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(path)) return values;
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[0]), text = Unescape(parts[2]);
					if (parts[1] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else values[key] = text;
				}
				return values;
			}
		}

		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			var lines = new List<string>();
			foreach (var pair in values)
			{
				string type = pair.Value is int ? "i" : "s";
				lines.Add(Escape(pair.Key) + "\t" + type + "\t" + Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(path, lines, Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			GameObject prefab;
			if (!loaded.TryGetValue(path, out prefab))
			{
				string file = System.IO.Path.Combine(Engine.ResourcesPath, path + ".prefab");
				if (!File.Exists(file)) return null;
				prefab = SceneReader.ReadPrefab(file);
				loaded[path] = prefab;
			}
			return prefab;
		}

		/// <summary>
		/// Frees nothing and returns a new operation, whereas Unity unloads the assets that nothing
		/// refers to.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
	}

	public static class SystemInfo
	{
		/// <summary>The phone's system as the player reports it.</summary>
		public static string operatingSystem
		{
			// Gives one fixed string per platform, unlike Unity, which reports the device's real
			// system.
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 9.0" : "Android OS 4.4.2 / API-19"; }
		}
	}
}
