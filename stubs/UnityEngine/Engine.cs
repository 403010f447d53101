// Stands in for the Unity engine, which can't be had here: the frame loop, the simulated clock,
// input, resources, scene loading and the other static services that src/ calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static string nextScene;
		public static bool quit;
		internal static int frame;
		static bool atEndOfFrame;
		static GameObject hovered;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		// Calls a method by name, private ones too, on every component of the object.
		internal static void Send(GameObject go, string method) {
			foreach (Component c in go.components.ToArray()) Call(c, method);
		}
		static void Call(Component c, string method) {
			if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m)) {
				m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				methods[(c.GetType(), method)] = m;
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		internal static void Awake(GameObject go) {
			if (!go.activeInHierarchy) return;
			Send(go, "Awake");
			foreach (Transform child in go.transform.children.ToArray()) Awake(child.gameObject);
		}

		// Replaces the whole scene with the named one.
		internal static void Load(string scene) {
			foreach (GameObject go in objects.ToArray()) Kill(go);
			routines.Clear();
			doomed.Clear();
			nextScene = null;
			// Resources here holds live GameObjects built once, and they register in objects like
			// any other; clearing the list keeps them out of every scene, where Unity's prefab
			// assets never are.
			if (Resources.prefabs.Count == 0) {
				Scenes.Prefabs();
				objects.Clear();
			}
			Scenes.Build(scene);
			foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) Send(go, "Awake");
		}
		static void Kill(GameObject go) {
			if (go == null) return;
			go.destroyed = true;
			objects.Remove(go);
			go.transform.p?.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
		}

		internal static void Frame() {
			for (bool starting = true; starting;) {
				starting = false;
				foreach (Component c in Live()) if (!c.started) {
					c.started = starting = true;
					Call(c, "Start");
				}
			}
			Mouse();
			// Disabled behaviours get Update too; Unity skips a component whose enabled is false.
			foreach (Component c in Live()) if (c.started) Call(c, "Update");
			Resume(false);
			Resume(true);
			foreach (GameObject go in doomed.ToArray()) Kill(go);
			doomed.Clear();
			if (nextScene != null) Load(nextScene);
			Input.mouse = Input.escape = false;
			Input.target = null;
			frame++;
		}
		static List<Component> Live() {
			List<Component> live = new List<Component>();
			foreach (GameObject go in objects) if (go.activeInHierarchy) live.AddRange(go.components);
			return live;
		}

		// OnMouseExit, OnMouseOver and OnMouseDown go to an active object whose collider is enabled;
		// a Button's click calls what the scene wired to it.
		static void Mouse() {
			if (Input.hover != hovered) {
				if (hovered != null) Send(hovered, "OnMouseExit");
				hovered = Input.hover;
			}
			if (Hit(hovered)) Send(hovered, "OnMouseOver");
			if (Input.target == null) return;
			Button button = Input.target.GetComponent<Button>();
			if (button != null) button.onClick();
			else if (Hit(Input.target)) Send(Input.target, "OnMouseDown");
		}
		static bool Hit(GameObject go) {
			BoxCollider2D collider = go == null || !go.activeInHierarchy ? null : go.GetComponent<BoxCollider2D>();
			return collider != null && collider.enabled;
		}

		static void Resume(bool endOfFrame) {
			atEndOfFrame = endOfFrame;
			foreach (Coroutine c in routines.ToArray())
				if (!c.waiting && c.endOfFrame == endOfFrame && c.frame <= frame && c.until <= Time.time + 0.0001f && routines.Contains(c)) Step(c);
			atEndOfFrame = false;
		}
		internal static void Step(Coroutine c) {
			if (c.owner == null) {
				routines.Remove(c);
				return;
			}
			if (!c.routine.MoveNext()) {
				c.done = true;
				routines.Remove(c);
				if (c.parent != null) {
					c.parent.waiting = false;
					Step(c.parent);
				}
				return;
			}
			object yielded = c.routine.Current;
			c.frame = frame + 1;
			c.until = 0;
			c.endOfFrame = yielded is WaitForEndOfFrame;
			if (yielded is WaitForSeconds wait) c.until = Time.time + wait.seconds;
			else if (c.endOfFrame && !atEndOfFrame) c.frame = frame;
			else if (yielded is Coroutine child) {
				if (child.done) Step(c);
				else {
					child.parent = c;
					c.waiting = true;
				}
			}
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly 1/30 s and time counts frames, so waits are exact; in Unity
		/// both follow the real clock.
		/// </summary>
		public static float deltaTime { get { return 1f / 30; } }
		public static float time { get { return Engine.frame / 30f; } }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool mouse, escape;
		internal static GameObject target, hover;
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
	}

	public static class Resources {
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) {
			prefabs.TryGetValue(path, out GameObject prefab);
			return prefab;
		}
		public static Object[] LoadAll(string path) {
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, GameObject> prefab in prefabs) if (prefab.Key.StartsWith(path + "/")) found.Add(prefab.Value);
			return found.ToArray();
		}
	}

	public static class Application {
		public static void Quit() { Engine.quit = true; }
	}
}

namespace UnityEngine.SceneManagement {

	public enum LoadSceneMode { Single }

	// Loads at the end of the frame.
	public static class SceneManager {
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.nextScene = sceneName; }
	}
}
