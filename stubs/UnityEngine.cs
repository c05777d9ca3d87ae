// Stand-in for the Unity engine: what the scripts and the example call; Engine is the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class HideInInspector : Attribute {}
	public class Header : Attribute { public Header (string text) {} }

	public record struct Vector2 (float x, float y);
	public record struct Vector3 (float x, float y, float z) {
		public static Vector3 zero => new ();
		public static Vector3 one => new (1, 1, 1);
		public static Vector3 right => new (1, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new (a.x * f, a.y * f, a.z * f);
	}
	public struct Quaternion { public static Quaternion identity; }
	public record struct Color (float r, float g, float b) {
		public static Color black => new ();
		public static Color white => new (1, 1, 1);
	}

	public static class Time { public static float deltaTime; }
	/// <summary>
	/// The screen is fixed at 1080 by 1920 in this stub, unlike Unity, which reports the real
	/// window size.
	/// </summary>
	public static class Screen { public static int width = 1080, height = 1920; }
	public static class Input { public static Vector3 mousePosition; }
	public static class Random {
		static System.Random _Random = new ();
		public static int Range (int min, int max) => _Random.Next (min, max);
		public static float Range (float min, float max) => min + (float)_Random.NextDouble () * (max - min);
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Prefs live only in memory in this stub and are lost when the process ends, unlike Unity,
		/// which saves them to disk.
		/// </summary>
		static Dictionary<string, object> _Prefs = new ();
		public static int GetInt (string key, int defaultValue) => _Prefs.TryGetValue (key, out object v) ? (int)v : defaultValue;
		public static string GetString (string key, string defaultValue) => _Prefs.TryGetValue (key, out object v) ? (string)v : defaultValue;
		public static void SetInt (string key, int value) => _Prefs[key] = value;
		public static void SetString (string key, string value) => _Prefs[key] = value;
		public static void DeleteAll () => _Prefs.Clear ();
	}

	public class Object {
		public string name;

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<object, object> map = new ();
			GameObject clone = Engine._Clone (original, map);
			foreach (Component c in map.Values.OfType<Component> ())
				foreach (FieldInfo f in c.GetType ().GetFields (Engine._Members))
					if (f.GetValue (c) is object v && map.TryGetValue (v, out object part))
						f.SetValue (c, part);
			clone.transform._Parent = null;
			clone.transform.localPosition = position;
			return clone;
		}
		public static void Destroy (GameObject obj, float t = 0) => Engine._Destroys.Add ((Engine._Now + t, () => Engine._End (obj)));
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> _Components = new ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine._All.Add (this);
		}
		internal bool _InScene => activeSelf && (transform.parent == null || transform.parent.gameObject._InScene);
		public void SetActive (bool value) => activeSelf = value;
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			_Components.Add (c);
			return c;
		}
		public T GetComponent<T> () => _Components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () where T : class {
			T c = GetComponent<T> ();
			foreach (Transform child in transform)
				c ??= child.gameObject.GetComponentInChildren<T> ();
			return c;
		}
		public void SendMessage (string methodName) => Engine._Send (this, methodName);
		public static GameObject Find (string name) => Engine._All.FirstOrDefault (g => g._InScene && g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Engine._All.FirstOrDefault (g => g._InScene && g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal Component _Copy () => (Component)MemberwiseClone ();
	}

	public class MonoBehaviour : Component {
		public void Invoke (string methodName, float time) => Engine._Invokes.Add ((Engine._Now + time, () => Engine._Call (this, methodName)));
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale;
		public Quaternion rotation;
		internal Transform _Parent;
		public Vector3 position {
			get => _Parent == null ? localPosition : _Parent.position + localPosition;
			set => localPosition = _Parent == null ? value : value - _Parent.position;
		}
		public Transform parent {
			get => _Parent;
			set { Vector3 p = position; _Parent = value; position = p; }
		}
		/// <summary>
		/// LookAt does nothing in this stub, unlike Unity, which turns the transform to face the
		/// target.
		/// </summary>
		public void LookAt (Transform target) {}
		public IEnumerator GetEnumerator () => Engine._All.Where (g => g.transform._Parent == this).Select (g => g.transform).ToList ().GetEnumerator ();
	}

	public class RectTransform : Component { public Vector2 sizeDelta; }
	public class Camera : Component {
		public float orthographicSize;
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
	}
	public class WebCamTexture : Object {
		public bool isPlaying;
		public void Play () => isPlaying = true;
	}
	public class Material { public WebCamTexture mainTexture; }
	public class MeshRenderer : Component { public Material material = new (); }
	public class Sprite : Object {}
	public class AudioClip : Object {}
	public class AudioSource : Component {
		/// <summary>
		/// This stub prints the clip's name instead of playing sound, as Unity does.
		/// </summary>
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound: " + clip.name);
	}
	public class SpriteRenderer : Component { public Sprite sprite; }
	public class TextMesh : Component { public string text; public int fontSize; }
	public class Collider : Component { public float radius = 0.5f; }
	public class Collision { public Collider collider; public GameObject gameObject => collider.gameObject; }
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		/// <summary>
		/// The force is added straight to velocity, ignoring mass and timestep, unlike Unity's
		/// default force mode.
		/// </summary>
		public void AddForce (Vector3 force) => velocity += force;
	}

	public static class Engine {
		internal const BindingFlags _Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> _All = new ();
		internal static List<(float t, Action a)> _Invokes = new (), _Destroys = new ();
		static HashSet<MonoBehaviour> _Started = new ();
		internal static float _Now;

		public static void Step (float seconds) {
			Time.deltaTime = seconds;
			_Now += seconds;
			List<MonoBehaviour> scripts = _Live<MonoBehaviour> ();
			foreach (MonoBehaviour b in scripts.Where (_Started.Add))
				_Call (b, "Start");
			foreach (MonoBehaviour b in scripts)
				_Call (b, "Update");
			_Run (_Invokes);
			foreach (Rigidbody r in _Live<Rigidbody> ().Where (r => !r.isKinematic)) {
				r.transform.position += r.velocity * seconds;
				Collider own = r.GetComponent<Collider> ();
				foreach (Collider c in _Live<Collider> ()) {
					Vector3 d = c.transform.position - r.transform.position;
					// OnCollisionEnter goes only to the struck object, and it repeats on every
					// step while the two overlap. Unity notifies both bodies, and only once when
					// contact begins.
					if (c != own && !r.isKinematic && d.x * d.x + d.y * d.y + d.z * d.z < MathF.Pow (c.radius + own.radius, 2))
						_Send (c.gameObject, "OnCollisionEnter", new Collision { collider = own });
				}
			}
			_Run (_Destroys);
		}

		public static void Reset () {
			_All.Clear ();
			_Invokes.Clear ();
			_Destroys.Clear ();
		}

		static List<T> _Live<T> () => _All.Where (g => g._InScene).SelectMany (g => g._Components.OfType<T> ()).ToList ();
		static void _Run (List<(float t, Action a)> calls) {
			foreach (var c in calls.Where (c => c.t <= _Now).ToList ()) {
				calls.Remove (c);
				c.a ();
			}
		}
		internal static void _Call (object target, string methodName, params object[] args) => target.GetType ().GetMethod (methodName, _Members)?.Invoke (target, args);
		internal static void _Send (GameObject g, string methodName, params object[] args) {
			foreach (MonoBehaviour b in g._Components.OfType<MonoBehaviour> ())
				_Call (b, methodName, args);
		}
		internal static void _End (GameObject g) {
			foreach (Transform child in g.transform)
				_End (child.gameObject);
			_All.Remove (g);
		}
		internal static GameObject _Clone (GameObject original, Dictionary<object, object> map) {
			GameObject clone = new (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = clone;
			clone._Components = original._Components.Select (c => (Component)(map[c] = c._Copy ())).ToList ();
			clone.transform = (Transform)map[original.transform];
			foreach (Transform child in original.transform)
				_Clone (child.gameObject, map);
			return clone;
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component { public Sprite sprite; public Color color = Color.white; }
	public class Text : Component { public string text; }
}
