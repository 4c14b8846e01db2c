// Stand-in for the Unity engine's player loop and services: frames, life cycle, scenes, time,
// input, saved prefs, resources, random numbers and the log. The start (host/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		internal static int building;
		internal static int frameCount;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static int pendingScene = -1;

		// Raised once a frame after every Update (the tween library runs on it).
		public static event Action onFrame;

		// The scene table: each scene is built in code by the start.
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static int loadedScene = -1;
		public static bool quit;

		// Builds objects as one batch: their Awake runs after the whole batch is built.
		public static T Build<T>(Func<T> build)
		{
			building++;
			T result;
			try
			{
				result = build();
			}
			finally
			{
				building--;
			}
			WakeAll();
			return result;
		}

		internal static void WakeAll()
		{
			if (building > 0)
				return;
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var mb in go.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToArray())
						mb.Wake();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, methodName = methodName, root = routine };
			if (routine == null)
			{
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void DestroyLater(Object obj)
		{
			if (!doomed.Contains(obj))
				doomed.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.IsDead)
				return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (var c in go.components.ToArray())
					DestroyNow(c);
				go.destroyed = true;
				go.transform.parent = null;
				objects.Remove(go);
				return;
			}
			var component = (Component)obj;
			if (component is MonoBehaviour mb && mb.awoken)
				mb.Call("OnDestroy");
			component.destroyed = true;
			component.gameObject.components.Remove(component);
		}

		public static void LoadScene(int index)
		{
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
				DestroyNow(go);
			loadedScene = index;
			Build(() => { scenes[index].Value(); return 0; });
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.ToArray().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
		}

		// One frame: Start for new behaviours, Update, the frame event, coroutines, then the end of
		// the frame (destroyed objects, scene loads).
		public static void Frame()
		{
			frameCount++;
			Time.time = frameCount * Time.deltaTime;
			foreach (var mb in Running().Where(m => m.enabled && !m.started).ToArray())
			{
				mb.started = true;
				if (mb.Call("Start") is IEnumerator routine)
					StartCoroutine(mb, routine, null);
			}
			foreach (var mb in Running())
				if (mb.enabled && mb.started && !mb.IsDead)
					mb.Call("Update");
			onFrame?.Invoke();
			foreach (var c in coroutines.ToArray())
			{
				if (c.owner.IsDead || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				if (!c.done && c.Ready)
					c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			keysDown.Clear();
			foreach (var obj in doomed.ToArray())
				DestroyNow(obj);
			doomed.Clear();
			if (pendingScene >= 0)
			{
				var index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0 && !quit; i--)
				Frame();
		}

		public static void Quit()
		{
			if (quit)
				return;
			foreach (var mb in Running())
				mb.Call("OnApplicationQuit");
			quit = true;
		}

		// Clears the world for a new launch: every object goes, kept ones too.
		public static void Reset()
		{
			foreach (var go in objects.Where(o => o.transform.parent == null).ToArray())
				DestroyNow(go);
			coroutines.Clear();
			doomed.Clear();
			keysDown.Clear();
			pendingScene = -1;
			loadedScene = -1;
			quit = false;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy); } }
	}

	public static class Application
	{
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "EVT_GAME_5_Data");
		public static bool runInBackground;
		public static int targetFrameRate;

		public static void LoadLevel(int index) { Engine.RequestScene(index); }

		public static void LoadLevel(string name)
		{
			var index = Engine.scenes.FindIndex(s => s.Key == name);
			if (index < 0)
				throw new ArgumentException("No scene named " + name);
			Engine.RequestScene(index);
		}

		public static string loadedLevelName { get { return Engine.loadedScene < 0 ? "" : Engine.scenes[Engine.loadedScene].Key; } }

		public static void Quit() { Engine.Quit(); }

		/// <summary>
		/// Only prints the URL, where the engine opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second, so Time.time grows by exactly that each frame. In the
		/// engine, deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static void PressKey(KeyCode key) { Engine.keysDown.Add(key); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;

		/// <summary>
		/// Does nothing here; in the engine it changes the screen resolution.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error instead of the engine's console.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

		// Both ends can come out, as in the engine.
		public static float Range(float min, float max) { return min + (max - min) * (random.Next(0, (1 << 24) + 1) / (float)(1 << 24)); }
	}

	// Saved values, kept in a file in the data folder so that they last across launches.
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Read()
		{
			return File.Exists(FilePath)
				? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}

		static void Write(string key, string value)
		{
			var all = Read();
			all[key] = value;
			Directory.CreateDirectory(Application.dataPath);
			File.WriteAllLines(FilePath, all.Select(p => p.Key + "\t" + p.Value));
		}

		public static string GetString(string key, string defaultValue = "") { return Read().TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Write(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key, null), out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Write(key, value.ToString()); }
	}

	// Assets the start registered; text files under Resources as TextAsset; any other path gives
	// a blank placeholder of the asked type (no art here).
	public static class Resources
	{
		static readonly Dictionary<string, object> assets = new Dictionary<string, object>();

		public static void Register(string path, object asset) { assets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// Where the engine returns null for a missing asset, this returns a blank placeholder of
		/// the asked type, named after the last part of the path. With no type given, the
		/// placeholder is a Texture2D.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset))
				return (Object)asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var dir = Path.GetDirectoryName(file);
			var text = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
			if (text != null && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(text) };
			var placeholder = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Texture2D) : type);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}

		/// <summary>
		/// Returns only an array registered under exactly this path, and an empty one otherwise,
		/// while the engine loads every matching asset in the folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.TryGetValue(path, out var all) && all is T[] list ? list : new T[0];
		}
	}
}
