// A plain stand-in for Unity's API, not Unity: StandIn holds the host's controls (not Unity API) that the start
// (example/) and the tests use to load scripts, run frames and reset the stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// Where Resources/ is read from (Application.dataPath).
		public static string sDataFolder = AppContext.BaseDirectory;

		/// Where PlayerPrefs.Save writes playerprefs.txt.
		public static string sPrefsFolder = Environment.GetEnvironmentVariable("UNITY_STANDIN_PREFS") ?? Directory.GetCurrentDirectory();

		/// Unscaled length of one frame, in seconds.
		public static float fFrameTime = 1 / 60f;

		/// Called by Application.LoadLevelAdditiveAsync with the level index.
		public static Action<int> onLoadLevel;

		/// Set by Application.Quit: no frame runs after it until reset.
		internal static bool bQuit;

		/// A new active root GameObject carrying T, its unset references filled as a scene load gives, Awake run.
		public static T load<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.bActive = false;
			T c = go.AddComponent<T>();
			fill(c, new HashSet<Type>());
			go.SetActive(true);
			return c;
		}

		/// A prefab: an asset GameObject (out of the frame loop) carrying T, its unset references filled.
		public static T prefab<T>(string name) where T : Component
		{
			return (T)placeholder(typeof(T), name, null, new HashSet<Type>(), true);
		}

		/// A new child of parent carrying T, its unset references filled, as a scene or prefab holds one there.
		public static T child<T>(Component parent, string name) where T : Object
		{
			return (T)placeholder(typeof(T), name, parent.gameObject, new HashSet<Type>(), false);
		}

		/// Gives each unset serialized reference of the component a blank placeholder of its type.
		public static void fillReferences(Component c)
		{
			fill(c, new HashSet<Type>());
		}

		/// One frame.
		public static void step()
		{
			if (!bQuit) frame();
		}

		/// Frames until that much game time has passed (while the time scale is 0, until that much real time has),
		/// or until the game quits.
		public static void run(float seconds)
		{
			double end = Time.dTime + seconds;
			double endReal = Time.dRealtime + seconds;
			while (!bQuit && Time.dTime < end - 1e-7 && !(Time.timeScale <= 0 && Time.dRealtime >= endReal - 1e-7))
				frame();
		}

		/// For tests: destroys every object, zeroes the clock, restores timeScale and fixedDeltaTime, clears Input,
		/// forgets loaded resources, re-reads PlayerPrefs and lets the frames run again after a quit.
		public static void reset()
		{
			bQuit = false;
			foreach (GameObject go in lObjects.ToArray())
				destroyNow(go);
			lObjects.Clear();
			lBehaviours.Clear();
			lDestroyQueue.Clear();
			Time.dTime = Time.dFixedTime = Time.dRealtime = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.clear();
			Resources.clear();
			PlayerPrefs.reload();
		}
	}
}
