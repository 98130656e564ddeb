// Stand-in for Unity's engine statics (UnityEngine): Time, Input, Application, Screen, Debug, PlayerPrefs, SystemInfo, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Simulated time: Host.Frame(dt) advances it, never the wall clock.
	public static class Time
	{
		internal static double now, fixedNow, real;
		internal static float delta, scale = 1f, fixedDelta = 0.02f;
		internal static int frames;
		internal static bool inFixed;
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static float deltaTime { get { return inFixed ? fixedDelta : delta; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return frames; } }
		internal static void Reset() { now = fixedNow = real = 0; delta = 0; scale = 1f; fixedDelta = 0.02f; frames = 0; inFixed = false; }
	}

	// Keys by Unity's names ("up", "space", "return", "a"); mouse buttons are kept as "mouse 0".."mouse 2".
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static readonly List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
		static readonly List<string> releaseNext = new List<string>();
		internal static Vector3 mouse;

		static string Norm(string key) { return (key ?? "").Trim().ToLowerInvariant(); }
		public static bool GetKey(string name) { return held.Contains(Norm(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Norm(name)); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Gives no smoothing and reads only the arrow keys, so both axes return just -1, 0 or 1.
		/// Unity's default Horizontal and Vertical axes also read A/D and W/S, and GetAxis eases
		/// toward the raw value. Any other axis name gives 0 here, where Unity throws for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal") return (GetKey("right") ? 1f : 0f) - (GetKey("left") ? 1f : 0f);
			if (axisName == "Vertical") return (GetKey("up") ? 1f : 0f) - (GetKey("down") ? 1f : 0f);
			return 0f;
		}

		internal static void Queue(string key, bool release) { queued.Add(new KeyValuePair<string, bool>(Norm(key), release)); }
		// At the start of a frame: what the host queued becomes this frame's down/released; a key pressed and released
		// before the same frame stays held for that frame and is released on the next one.
		internal static void NextFrame()
		{
			down.Clear();
			foreach (string k in releaseNext) held.Remove(k);
			releaseNext.Clear();
			foreach (var e in queued)
			{
				if (!e.Value) { if (held.Add(e.Key)) down.Add(e.Key); }
				else if (down.Contains(e.Key)) releaseNext.Add(e.Key);
				else held.Remove(e.Key);
			}
			queued.Clear();
		}
		internal static void Reset() { held.Clear(); down.Clear(); queued.Clear(); releaseNext.Clear(); mouse = Vector3.zero; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, LinuxPlayer = 13
	}

	// A standalone player: level loads are queued to the end of the frame; web calls are logged.
	public static class Application
	{
		internal static int level;
		public static int loadedLevel { get { return level; } }
		public static void LoadLevel(int index) { EngineWorld.pendingLevel = index; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return true; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
		public static float GetStreamProgressForLevel(int levelIndex) { return 1f; }
		public static float GetStreamProgressForLevel(string levelName) { return 1f; }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string absoluteURL { get { return ""; } }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Host.Print("ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen has a fixed size of 1000 by 750, unlike Unity, which reports the real window
		/// size.
		/// </summary>
		internal static int w = 1000, h = 750;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Host.Print(Text(message)); }
		/// <summary>
		/// The context object is ignored; Unity uses it to link the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Print("warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Print("error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	// Kept in the file Host.PrefsPath (written on every change, so a second start finds the values).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string loadedFrom;

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null && loadedFrom == Host.PrefsPath) return data;
				data = new Dictionary<string, object>();
				loadedFrom = Host.PrefsPath;
				try
				{
					if (File.Exists(loadedFrom))
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							string[] f = line.Split('\t');
							if (f.Length != 3) continue;
							string key = Unescape(f[1]), v = Unescape(f[2]);
							if (f[0] == "i") data[key] = int.Parse(v, CultureInfo.InvariantCulture);
							else if (f[0] == "f") data[key] = float.Parse(v, CultureInfo.InvariantCulture);
							else data[key] = v;
						}
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: can't read " + loadedFrom + ": " + e.Message); }
				return data;
			}
		}
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float fv ? fv.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			try { File.WriteAllText(loadedFrom, sb.ToString()); }
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: can't write " + loadedFrom + ": " + e.Message); }
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Data[key] = value; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Data.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		internal static void Forget() { data = null; }
	}

	/// <summary>
	/// Returns fixed values and reports every format and effect as supported, whereas Unity queries
	/// the actual graphics device.
	/// </summary>
	public static class SystemInfo
	{
		public static string graphicsDeviceVendor { get { return "Stand-in"; } }
		public static string graphicsDeviceName { get { return "Stand-in renderer"; } }
		public static string graphicsDeviceVersion { get { return "Stand-in 1.0"; } }
		public static int graphicsMemorySize { get { return 256; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
	}

	/// <summary>
	/// The menu name is dropped; Unity uses it to place the script in the editor's Add Component
	/// menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
