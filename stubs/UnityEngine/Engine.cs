// A plain stand-in for the Unity engine: the frame loop that runs the scripts, the scenes, and the time, input,
// saved settings, resources, log and application members that the scripts use. The start (game/) drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float Step = 0.02f;
		public static string scene;
		public static bool quitting;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object o, float t)> destroys = new List<(Object, float)>();
		internal static string pending;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();

		public static void Register(string name, Action build) { builders[name] = build; }

		// Destroys the scene's objects and builds the named scene.
		public static void Load(string name) {
			foreach (GameObject o in objects.ToArray()) o.Kill();
			destroys.Clear();
			pending = null;
			scene = name;
			builders[name]();
		}

		// One frame: Start of the behaviours that have not started, FixedUpdate and the physics step (not while
		// time stands still), Update, then the frame's Destroys and scene load. Says whether it loaded a scene.
		public static bool Frame() {
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all) {
				if (b.started || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Start");
			}
			float dt = Time.deltaTime;
			if (dt > 0) {
				foreach (MonoBehaviour b in Behaviours()) if (b.Runs) Call(b, "FixedUpdate");
				List<Component> live = Live().ToList();
				List<Collider> colliders = live.OfType<Collider>().Where(c => c.enabled).ToList();
				foreach (Rigidbody r in live.OfType<Rigidbody>()) if (!r.destroyed) r.Step(dt, colliders);
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.Runs) Call(b, "Update");
			List<(Object o, float t)> waiting = new List<(Object, float)>();
			foreach ((Object o, float t) in destroys) {
				if (t - dt > 0) waiting.Add((o, t - dt));
				else o.Kill();
			}
			destroys = waiting;
			if (pending != null) {
				string name = pending;
				pending = null;
				Load(name);
				return true;
			}
			return false;
		}

		// The components of the active objects.
		internal static IEnumerable<Component> Live() { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components); }

		static List<MonoBehaviour> Behaviours() { return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList(); }

		// Calls a script's method by name; an exception is printed and the frame goes on, as in Unity.
		public static void Call(object target, string method, params object[] args) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.Step * timeScale; } }
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved }
	public struct Touch {
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// The start sets these for the frames that it runs.
	public static class Input {
		public static float horizontal;
		public static bool escape;
		public static Touch[] touches = new Touch[0];
		public static float GetAxis(string axis) { return axis == "Horizontal" ? horizontal : 0; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
		public static int touchCount { get { return touches.Length; } }
	}

	// Kept in a plain file beside the program, so that they last from one run to the next.
	public static class PlayerPrefs {
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs {
			get {
				return prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
		}
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return Prefs.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}
		public static void DeleteAll() {
			prefs = new Dictionary<string, int>();
			File.Delete(file);
		}
	}

	// The placeholder assets in Resources/ beside the program: NAME.mat is a blank material, NAME.prefab a blank
	// object whose file gives its tag.
	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static Object Load(string path) {
			if (loaded.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".mat")) {
				asset = new Material(path);
			} else if (File.Exists(file + ".prefab")) {
				GameObject prefab = new GameObject(path) { tag = File.ReadAllText(file + ".prefab").Split(':')[1].Trim() };
				Engine.objects.Remove(prefab);
				asset = prefab;
			}
			return loaded[path] = asset;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		public static void Quit() { Engine.quitting = true; }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// At the end of the frame.
		public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
	}
}
