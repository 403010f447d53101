// Stands in for the Unity engine, which can't be had here: objects, components, transforms and
// coroutines, only as far as src/, the scenes and the start use them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.doomed.Add(obj as GameObject); }

		public static T Instantiate<T>(T original) where T : Object {
			return Instantiate(original, (original as GameObject).transform.position, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject copy = Copy(original as GameObject, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			Engine.Awake(copy);
			return copy as T;
		}
		static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.components.Clear();
			foreach (Component c in original.components) {
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.children = new List<Transform>();
			copy.transform.p = parent;
			parent?.children.Add(copy.transform);
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is taken as a tag; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.p == null || transform.p.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only flips the flag: there is no OnEnable or OnDisable, and an object that is inactive
		/// at load never gets Awake, which Unity sends on its first activation.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++) found = transform.children[i].gameObject.GetComponentInChildren<T>();
			return found;
		}
		public T AddComponent<T>() where T : Component, new() {
			// Awake is not called here; Unity calls it at once on a component added to an active
			// object.
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.routines.Add(c);
			Engine.Step(c);
			return c;
		}
	}

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1), eulerAngles, localEulerAngles;

		// The world position: the parent's position plus localPosition.
		public Vector3 position {
			get { return p == null ? localPosition : p.position + localPosition; }
			set { localPosition = p == null ? value : value - p.position; }
		}
		// Setting the parent keeps the world position.
		public Transform parent {
			get { return p; }
			set {
				Vector3 world = position;
				p?.children.Remove(this);
				p = value;
				p?.children.Add(this);
				position = world;
			}
		}
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal Coroutine parent;
		internal bool done, waiting, endOfFrame;
		internal int frame;
		internal float until;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class HeaderAttribute : System.Attribute {
		public HeaderAttribute(string header) { }
	}

	public class SerializeField : System.Attribute { }
}
