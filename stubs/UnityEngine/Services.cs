// Stand-in for the Unity engine's services and value types: Time, Random, Input, Screen,
// Application, Resources, PlayerPrefs (kept in a file), WWW (HttpClient and file://), Debug and the
// math types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Engine services and value types kept in plain fields. Time is set by EngineHost's Frame and
	/// Reset, Input by the host, and PlayerPrefs and Resources read files beside the assemblies.
	/// </summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Unity's identity is (0, 0, 0, 1). This struct has no components, so identity is only its
		/// default value.
		/// </summary>
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Set by the host: where the next tap lands and which keys are down.</summary>
	public static class Input
	{
		public static int touchCount;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }

		internal static void Clear()
		{
			touchCount = 0;
			mousePosition = new Vector3();
			touches = new Touch[0];
			keysDown.Clear();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 here, where Unity reports the real display size.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

		/// <summary>Sends OnApplicationQuit; the host then exits.</summary>
		public static void Quit()
		{
			EngineHost.SendToAll("OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}

		/// <summary>
		/// Only logs the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>A registered prefab, else a file under Resources/ beside the assemblies, else null.</summary>
		public static Object Load(string path)
		{
			if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			if (loaded.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".txt")) asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
			else if (File.Exists(file + ".png")) asset = new Texture2D();
			else if (File.Exists(file + ".wav")) asset = new AudioClip();
			else return null;
			asset.name = path;
			loaded[path] = asset;
			return asset;
		}
	}

	/// <summary>Kept in a file, written on each change, so that the next run sees this run's values.</summary>
	public static class PlayerPrefs
	{
		private static string filePath;
		private static Dictionary<string, string> values;

		public static string FilePath {
			get { return filePath ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
			set { filePath = value; values = null; }
		}

		private static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? string.Empty;
			Save();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n")).ToArray());
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>http through HttpClient (HttpClient.DefaultProxy applies), file:// from the disk; a coroutine that yields it waits for it.</summary>
	public class WWW
	{
		private readonly Task<string> request;
		private readonly string url;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://")) request = Task.Run(() => File.ReadAllText(url.Substring(7)));
			else request = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetStringAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }

		public string text { get { return request.Status == TaskStatus.RanToCompletion ? request.Result : null; } }

		public string error { get { return request.Exception == null ? null : request.Exception.InnerException.Message; } }

		/// <summary>
		/// Unity decodes the downloaded image. This stub returns an empty Texture2D named after the
		/// URL.
		/// </summary>
		public Texture2D texture { get { return text == null ? null : new Texture2D { name = url }; } }
	}
}
