// Stands in for the Unity engine, which can't be had here: value types and the components whose
// fields the scripts set. Art and sound are blank placeholders that carry only a name.
namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = t < 0 ? 0 : t > 1 ? 1 : t;
			return a + new Vector3((b.x - a.x) * t, (b.y - a.y) * t, (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear between keys, flat beyond the ends, 0 when it has none.
	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time) {
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	// A clip that lasts length seconds and, where eventName is set, ends in that animation event.
	public class AnimationClip : Object {
		public float length;
		public string eventName;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Component {
		public string sortingLayerName;
		public int sortingOrder;
	}

	public class TextMesh : Component {
		public string text;
	}

	// A disabled collider takes no click.
	public class BoxCollider2D : Behaviour { }

	// Plays nothing: it writes what it would play, the stand-in for the speakers.
	public class AudioSource : Component {
		public float pitch = 1;
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Debug.Log("sound: " + clip.name + ", volume " + volumeScale);
		}
	}

	// Plays one clip at a time: the default clip from the start, a trigger's clip on SetTrigger
	// unless it is already playing; a clip that ends calls its event on this GameObject.
	public class Animator : Behaviour {
		public AnimationClip clip;
		public System.Collections.Generic.Dictionary<string, AnimationClip> triggers = new System.Collections.Generic.Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float time;

		void Start() { playing = clip; }
		void Update() {
			time += Time.deltaTime;
			if (playing == null || time < playing.length) return;
			AnimationClip ended = playing;
			playing = clip;
			time = 0;
			if (ended.eventName != null) Engine.Send(gameObject, ended.eventName);
		}
		public void SetTrigger(string name) {
			if (triggers.TryGetValue(name, out AnimationClip next) && next != playing) {
				playing = next;
				time = 0;
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}

	// A click calls what the scene wired to it.
	public class Button : Component {
		public System.Action onClick;
	}
}
