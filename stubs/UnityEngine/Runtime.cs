// Stand-in for Unity's runtime services: Time, Application, Screen, Debug, Resources, PlayerPrefs,
// WWW, Input and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		public static float timeScale = 1f;
		/// <summary>
		/// Every frame lasts exactly 1/60 s here, about 0.0167 s at timeScale 1, while Unity
		/// measures the real frame time.
		/// </summary>
		public static float deltaTime { get { return FrameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float time { get; private set; }
		/// <summary>
		/// This advances by the fixed step each frame, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance()
		{
			time += deltaTime;
			realtimeSinceStartup += FrameStep;
		}

		internal static void Reset() { time = 0; realtimeSinceStartup = 0; timeScale = 1f; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		/// <summary>The game is the Android build of the scripts.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		static string dataFolder = Path.Combine(Path.GetTempPath(), "game-data");

		/// <summary>The app's own writable folder; it exists once asked for, as on a device.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataFolder); return dataFolder; }
			// Unity's path is read-only, but here a setter lets it be moved.
			set { dataFolder = value; }
		}

		public static int targetFrameRate = -1;
		public static string loadedLevelName = string.Empty;
		public static bool quitRequested;

		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.LoadLevel(name, true); }
		public static void Quit() { quitRequested = true; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>The device's screen, in pixels: a 9:16 phone unless a test says otherwise.</summary>
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 320f;
		public static bool fullScreen;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Debug
	{
		public static readonly List<string> History = new List<string>();

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lock (History) History.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The folder that holds the game's Resources (copied beside the build).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Clear() { assets.Clear(); }

		public static Object Load(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(candidate) != file) continue;
				string ext = Path.GetExtension(candidate);
				// Text files are not cached, so each load gives a new object, while Unity hands
				// back the same loaded asset.
				if (ext != ".prefab" && ext != ".asset") return new TextAsset { name = file, bytes = File.ReadAllBytes(candidate) };
				return assets[path] = PrefabLoader.Load(file, ext, File.ReadAllText(candidate));
			}
			return null;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		/// <summary>
		/// This unloads nothing and does not clear the cache, while Unity frees assets that are no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	/// <summary>Kept in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(loadedFrom))
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Every change is written to disk at once, while Unity keeps it in memory until Save or
		/// quit.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in Values)
				sb.Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(pair.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
	}

	/// <summary>A real HTTP request; a body makes it a POST. isDone turns true when the answer is in.</summary>
	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get { return done; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			client.SendAsync(request).ContinueWith(t =>
			{
				try
				{
					HttpResponseMessage response = t.Result;
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = (e.InnerException ?? e).Message; }
				done = true;
			});
		}

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public enum KeyCode { None, Backspace, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }

	/// <summary>
	/// Answers from what the Player or a test feeds it: each fed press, release or key release takes
	/// effect at the start of a frame of its own, in the order fed. A touch is the mouse's button 0.
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// Nothing ever adds to held, so GetKey is false for every key, unlike Unity.
		/// </summary>
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		static readonly Queue<Action> fed = new Queue<Action>();
		static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>A finger or the mouse goes down at a screen point.</summary>
		public static void FeedPress(Vector2 screenPoint)
		{
			fed.Enqueue(() => { mousePosition = screenPoint; mouseHeld = true; mouseDown = true; });
		}

		/// <summary>The finger or mouse comes up at a screen point.</summary>
		public static void FeedRelease(Vector2 screenPoint)
		{
			fed.Enqueue(() => { mousePosition = screenPoint; mouseHeld = false; mouseUp = true; });
		}

		/// <summary>A key comes up; GetKeyUp answers true for it during that frame.</summary>
		public static void FeedKeyRelease(KeyCode key)
		{
			fed.Enqueue(() => released.Add(key));
		}

		internal static void BeginFrame()
		{
			released.Clear(); mouseDown = false; mouseUp = false;
			if (fed.Count > 0) fed.Dequeue()();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		internal static void Reset()
		{
			held.Clear(); released.Clear(); fed.Clear();
			mouseHeld = mouseDown = mouseUp = false; mousePosition = Vector3.zero;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tip) { } }
	/// <summary>
	/// The limits are dropped here, while Unity's RangeAttribute keeps them as min and max.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
