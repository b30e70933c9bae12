// A plain stand-in for Unity's API, not Unity: Application, Resources, TextAsset, PlayerPrefs, Input, Debug, Screen,
// SystemInfo, QualitySettings, the Android bridge and GUI as the game's scripts call them. Nothing is drawn or
// sent to a device; values set are kept and given back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string dataPath { get { return StandIn.sDataFolder; } }

		/// Calls StandIn.onLoadLevel; the operation is done at once.
		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			if (StandIn.onLoadLevel != null) StandIn.onLoadLevel(index);
			return new AsyncOperation();
		}

		/// <summary>
		/// Unity saves a screenshot image and opens the URL in a browser; in this stub both calls
		/// do nothing.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
		public static void OpenURL(string url) { }
		/// Writes PlayerPrefs, as Unity does on quitting, and ends the frame loop.
		public static void Quit()
		{
			PlayerPrefs.Save();
			StandIn.bQuit = true;
		}
	}

	public class AsyncOperation
	{
	}

	public class TextAsset : Object
	{
		internal byte[] mBytes = new byte[0];
		internal string sText = "";

		public byte[] bytes { get { return mBytes; } }
		public string text { get { return sText; } }
	}

	/// Loads from <StandIn.sDataFolder>/Resources: text files as TextAssets, anything else as a blank placeholder.
	public static class Resources
	{
		static Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (mLoaded.TryGetValue(key, out o) && o) return o;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				o = loadText(path);
			else
				o = StandIn.placeholder(systemTypeInstance, Path.GetFileName(path), null, new HashSet<Type>(), true);
			if ((object)o != null && !(o is TextAsset)) mLoaded[key] = o;	// a file written since is read again
			return o;
		}

		static TextAsset loadText(string path_)
		{
			string full = Path.Combine(StandIn.sDataFolder, "Resources", path_);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				if (file.EndsWith(".meta")) continue;
				TextAsset t = new TextAsset();
				t.mName = Path.GetFileName(path_);
				t.mBytes = File.ReadAllBytes(file);
				t.sText = File.ReadAllText(file);
				return t;
			}
			return null;
		}

		/// <summary>
		/// Unity unloads the assets that nothing references any more; this stub unloads nothing and
		/// keeps its cache of loaded objects.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void clear() { mLoaded.Clear(); }
	}

	/// Held in memory; Save (and Application.Quit) writes <StandIn.sPrefsFolder>/playerprefs.txt, read back on first use.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> mValues;

		static Dictionary<string, object> values
		{
			get
			{
				if (mValues == null) reload();
				return mValues;
			}
		}

		static string file { get { return Path.Combine(StandIn.sPrefsFolder, "playerprefs.txt"); } }

		internal static void reload()
		{
			mValues = new Dictionary<string, object>();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = unescape(parts[1]);
				string value = unescape(parts[2]);
				if (parts[0] == "i") mValues[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else mValues[key] = value;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
				sb.Append(pair.Value is int ? "i" : "s").Append('\t').Append(escape(pair.Key)).Append('\t').Append(escape(pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : (string)pair.Value)).Append('\n');
			Directory.CreateDirectory(StandIn.sPrefsFolder);
			File.WriteAllText(file, sb.ToString());
		}

		static string escape(string s_)
		{
			return s_.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string unescape(string s_)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s_.Length; i++)
			{
				char c = s_[i];
				if (c == '\\' && i + 1 < s_.Length)
				{
					char n = s_[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public enum KeyCode
	{
		Escape = 27, Space = 32, Alpha4 = 52, P = 112, R = 114, S = 115, T = 116, U = 117, W = 119, Y = 121,
		UpArrow = 273, DownArrow = 274, Home = 278, Menu = 319
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// Holds what the start or a test gives it; key and button releases come from the change between frames.
	public static class Input
	{
		static HashSet<KeyCode> mKeys = new HashSet<KeyCode>(), mKeysLast = new HashSet<KeyCode>();
		static bool[] bButtons = new bool[3], bButtonsLast = new bool[3];
		static Touch[] mTouches = new Touch[0];

		public static Vector3 mousePosition;

		public static void setKey(KeyCode key, bool down)
		{
			if (down) mKeys.Add(key);
			else mKeys.Remove(key);
		}

		public static void setMouseButton(int button, bool down) { bButtons[button] = down; }

		public static void setTouches(params Touch[] touches) { mTouches = touches; }

		public static bool GetKey(KeyCode key) { return mKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !mKeys.Contains(key) && mKeysLast.Contains(key); }
		public static bool GetMouseButton(int button) { return bButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !bButtons[button] && bButtonsLast[button]; }
		public static int touchCount { get { return mTouches.Length; } }
		public static Touch GetTouch(int index) { return mTouches[index]; }

		internal static void endFrame()
		{
			mKeysLast = new HashSet<KeyCode>(mKeys);
			Array.Copy(bButtons, bButtonsLast, bButtons.Length);
		}

		internal static void clear()
		{
			mKeys.Clear();
			mKeysLast.Clear();
			bButtons = new bool[3];
			bButtonsLast = new bool[3];
			mTouches = new Touch[0];
			mousePosition = new Vector3(0, 0, 0);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// Unity pauses the editor on Break and draws lines in the Scene view; in this stub these
		/// calls do nothing.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity gives the real screen size through read-only properties; this stub starts at 1920
		/// by 1080 and lets the game or a test set it.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size takes effect at once here, unlike Unity, which applies it at the end of
			// the frame.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static int processorCount = Environment.ProcessorCount;
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		/// <summary>
		/// This stub gives a fixed value, where Unity reports the graphics card's memory in
		/// megabytes.
		/// </summary>
		public static int graphicsMemorySize = 1024;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public enum SystemLanguage
	{
		Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28,
		Spanish = 34
	}

	/// The Android bridge: nothing is there, calls do nothing and give back defaults.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void Call(string methodName, params object[] args) { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class GUIStyle
	{
	}

	public class GUISkin : Object
	{
		public GUIStyle textArea = new GUIStyle();
	}

	/// Nothing is drawn; a text area gives back its text.
	public static class GUI
	{
		public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
	}
}
