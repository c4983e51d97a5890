// Stand-in for the engine's runtime services: Time, Input, Application, SystemInfo, Screen,
// PlayerPrefs (kept in memory for the run), Debug, Handheld, CrashReport and RenderSettings.
// The host sets input, the device model and the system language through the members marked as
// the host's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, where the engine moves the clock and input by itself, here they change only
	/// when Time.Advance, Input.BeginFrame and Input.EndFrame are called. A frame's scripts must
	/// run between BeginFrame and EndFrame. BeginFrame makes the queued touches current and holds
	/// the one-frame presses. EndFrame releases those presses and copies the held keys into
	/// heldLast, which GetKeyDown and GetKeyUp compare against.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = time = smoothDeltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2, Menu = 319
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLast = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static Touch[] next = new Touch[0], current = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static bool mousePresent { get; set; }

		/// The host holds a key down (GetKeyDown is true on the first frame it is held) or lets go.
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		/// The host presses a key for the next frame only.
		public static void Press(KeyCode key) { pressed.Add(key); }
		/// The host's touches for the next frame only.
		public static void SetTouches(params Touch[] touches) { next = touches; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldLast.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && heldLast.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool anyKeyDown { get { return held.Any(k => !heldLast.Contains(k)); } }

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		internal static void BeginFrame()
		{
			current = next;
			next = new Touch[0];
			foreach (KeyCode k in pressed) held.Add(k);
		}

		internal static void EndFrame()
		{
			foreach (KeyCode k in pressed) held.Remove(k);
			pressed.Clear();
			heldLast.Clear();
			heldLast.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear(); heldLast.Clear(); pressed.Clear();
			next = current = new Touch[0];
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
			mousePresent = false;
		}

		static Input() { Reset(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 20, WP = 20 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// Settable by the host, so that each platform and language can be run.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		/// What the host can read back: the addresses opened, and whether the game quit.
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool HasQuit { get; private set; }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(name); }
		/// <summary>
		/// Unlike Unity, which opens the address in the device's browser, this only records it in
		/// OpenedUrls and logs it.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Unlike Unity, whose Quit ends the player, the process keeps running here: it sends
		/// OnApplicationQuit through Engine.SendToAll and sets HasQuit for the host to read.
		/// </summary>
		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit");
			HasQuit = true;
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			loadedLevel = 0;
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
			OpenedUrls.Clear();
			HasQuit = false;
			SystemInfo.deviceModel = "Generic Android Phone";
			Screen.width = 1280; Screen.height = 720;
			Screen.currentResolution = new Resolution { width = 1280, height = 720 };
		}

		static Application() { Reset(); }
	}

	public static class SystemInfo
	{
		/// Settable by the host: a model containing "amazon" takes the game's Amazon path.
		public static string deviceModel = "Generic Android Phone";
		/// <summary>
		/// A fixed identifier, the same on every run, where Unity gives one per device.
		/// </summary>
		public static string deviceUniqueIdentifier = "0123456789abcdef";
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// These are plain fields here, where Unity's Screen.width and height are read-only, so the
		/// host can set the screen size directly.
		/// </summary>
		public static int width = 1280, height = 720;
		public static Resolution currentResolution = new Resolution { width = 1280, height = 720 };
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which switches into or out of
		/// fullscreen as asked.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Does nothing, unlike Unity, which writes the preferences to storage.
		/// </summary>
		public static void Save() { }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// Everything logged in the run, for the host to read back.
		public static readonly List<string> Logged = new List<string>();
		/// The host may silence the console; the log is kept either way.
		public static bool Quiet;

		static void Write(LogType type, object message)
		{
			string line = (type == LogType.Log ? "" : type + ": ") + message;
			Logged.Add(line);
			if (Quiet) return;
			if (type == LogType.Log) Console.WriteLine(line); else Console.Error.WriteLine(line);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	/// Plays no video: the host can read which videos were asked for.
	public static class Handheld
	{
		public static readonly List<string> PlayedMovies = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			PlayedMovies.Add(path);
			return true;
		}
	}

	/// The engine's store of crash reports from earlier runs; the host may add some.
	public sealed class CrashReport
	{
		static readonly List<CrashReport> stored = new List<CrashReport>();
		public readonly DateTime time;
		public readonly string text;
		public CrashReport(DateTime time, string text) { this.time = time; this.text = text; }
		public static CrashReport[] reports { get { return stored.ToArray(); } }
		public static void RemoveAll() { stored.Clear(); }
		public static void Add(CrashReport report) { stored.Add(report); }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}
}
