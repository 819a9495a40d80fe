// Stand-in for the Unity engine: Resources, PlayerPrefs, Application, Screen, Input, GUI, Debug,
// WWW, the Android bridge, scenes, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textTypes = { ".txt", ".csv", ".json", ".xml", ".bytes" };
		static readonly string[] soundTypes = { ".wav", ".ogg", ".mp3" };

		/// <summary>A registered prefab, or the file under the Resources folder with any extension.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			asset = Engine.Prefab(path);
			if (asset == null) {
				string folder = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
				// Only the text and sound types listed above become assets; a file of any other
				// type gives null here, where Unity loads it as its own asset type.
				asset = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Select(FromFile).FirstOrDefault(a => a != null) : null;
			}
			if (asset != null) loaded[path] = asset;
			return asset;
		}

		/// <summary>Every asset in the folder and below it, in name order.</summary>
		public static Object[] LoadAll(string path)
		{
			string folder = Path.Combine(Engine.ResourcesPath, path);
			if (!Directory.Exists(folder)) return new Object[0];
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Path.ChangeExtension(Path.GetRelativePath(Engine.ResourcesPath, f), null).Replace('\\', '/'))
				.Select(Load).Where(a => a != null).ToArray();
		}

		static Object FromFile(string file)
		{
			string type = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (textTypes.Contains(type)) return new TextAsset(File.ReadAllText(file)) { name = name };
			if (soundTypes.Contains(type)) return new AudioClip { name = name };
			return null;
		}
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	/// <summary>Kept in playerprefs.txt in the folder that UNITY_PLAYERPREFS_DIR names.</summary>
	public static class PlayerPrefs
	{
		static string FilePath
		{
			get { return Path.Combine(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR") ?? AppContext.BaseDirectory, "playerprefs.txt"); }
		}

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath)) {
				foreach (string line in File.ReadAllLines(FilePath)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) prefs[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			}
			return prefs;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else {
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}

		/// <summary>
		/// Each call reads and rewrites the whole file at once, while Unity keeps prefs in memory
		/// and writes them on Save or on quitting.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllLines(FilePath, prefs.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
			} catch (IOException e) {
				throw new PlayerPrefsException(e.Message);
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Settable, and WindowsEditor until set, unlike Unity, where platform is read-only and
		/// reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

		/// <summary>
		/// Prints the URL instead of opening it in a browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[url] " + url); }

		/// <summary>
		/// Only prints and raises QuitRequested, where Unity ends the player.
		/// </summary>
		public static void Quit() { Engine.Print("[quit]"); Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 2160 by 1080 pixels and 420 dpi, unlike Unity, which reports the current
		/// screen.
		/// </summary>
		public static int width { get { return 2160; } }
		public static int height { get { return 1080; } }
		public static float dpi { get { return 420f; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.clicked; }

		public static int touchCount { get { return Engine.touches.Length; } }

		public static Touch GetTouch(int index) { return Engine.touches[index]; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Nothing is drawn: each draw is kept as a line of Engine.GuiLog.</summary>
	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { Engine.gui.Add("DrawTexture " + position + " color " + color); }

		public static void Label(Rect position, string text) { Engine.gui.Add("Label \"" + text + "\" color " + color); }

		public static void Label(Rect position, string text, GUIStyle style) { Engine.gui.Add("Label \"" + text + "\" color " + style.normal.textColor); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("[log] " + message); }

		public static void LogError(object message) { Engine.Print("[error] " + message); }
	}

	public class WWW
	{
		/// <summary>URL form escaping, UTF-8, lower-case hex, space as '+'.</summary>
		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}

	/// <summary>No Java here: each call that the bridge gets is printed.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args) : this(className, true, args) { }

		internal AndroidJavaObject(string className, bool print, object[] args)
		{
			this.className = className;
			if (print) Engine.Print("[android] new " + className + "(" + string.Join(", ", args) + ")");
		}

		public void Call(string methodName, params object[] args)
		{
			Engine.Print("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			Engine.Print("[android] " + className + "." + fieldName);
			// A field of any type but AndroidJavaObject gives default(T), such as 0 or null, where
			// Unity returns the Java field's value.
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName, false, new object[0]) : default(T);
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false, new object[0]) { }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal bool done, atEndOfFrame;
		internal int frame;
		internal float until;
		internal Coroutine inner;
		internal AsyncOperation operation;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

		/// <summary>Progress reaches 0.9 a frame later; the scene loads a frame after activation is allowed.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueLoad(sceneName); }
	}
}
