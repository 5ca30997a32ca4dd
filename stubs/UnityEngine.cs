// A plain stand-in for the Unity engine: the members the scripts call, and the little a host needs to play them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject o = (GameObject)original, copy = new GameObject (o.name + "(Clone)") { tag = o.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Copies only this object's own components, as shallow member copies, and no children;
			// Unity's Instantiate clones the whole hierarchy.
			foreach (Component c in o.components.Skip (1))
				copy.Add ((Component)c.MemberwiseClone ());
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal void Call (string method, params object[] args) => GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, args);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) => GameObject.Step (routine);
	}

	public class GameObject : Object {
		static List<GameObject> scene = new ();
		static List<(IEnumerator routine, float due)> routines = new ();
		static HashSet<MonoBehaviour> started = new ();
		internal List<Component> components = new ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public GameObject gameObject => this;
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new() => (T)Add (new T ());

		internal Component Add (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			// Awake runs here even on an inactive object, where Unity waits until the object is
			// first activated.
			c.Call ("Awake");
			return c;
		}

		/// <summary>
		/// With no receiver nothing happens, while Unity by default logs an error.
		/// </summary>
		public void SendMessage (string method, object value) => components.OfType<MonoBehaviour> ().ToList ().ForEach (b => b.Call (method, value));
		public static GameObject Find (string name) => scene.FirstOrDefault (g => g.activeSelf && g.name == name);
		public static GameObject FindWithTag (string tag) => scene.FirstOrDefault (g => g.activeSelf && g.tag == tag);
		public static GameObject FindGameObjectWithTag (string tag) => FindWithTag (tag);

		internal static void Step (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// The host's frame: Start before a behaviour's first Update, then the coroutines that are due.
		public static void RunFrame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in scene.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ())
				if (b.enabled && b.gameObject.activeSelf) {
					if (started.Add (b))
						b.Call ("Start");
					b.Call ("Update");
				}
			foreach (var r in routines.Where (r => r.due <= Time.time).ToList ()) {
				routines.Remove (r);
				Step (r.routine);
			}
		}

		public static void ClearScene ()
		{
			scene.Clear ();
			routines.Clear ();
			started.Clear ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		List<Transform> children = new ();
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Transform GetChild (int index) => children[index];
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;

		public void SetParent (Transform p)
		{
			parent?.children.Remove (this);
			(parent = p)?.children.Add (this);
		}

		// Turns about y only: the game's ground is flat.
		public void LookAt (Transform target)
		{
			float half = MathF.Atan2 (target.position.x - position.x, target.position.z - position.z) / 2;
			rotation = new Quaternion { y = MathF.Sin (half), w = MathF.Cos (half) };
		}
	}

	public struct Vector3 (float x, float y, float z) {
		public float x = x, y = y, z = z;
		public static Vector3 right => new (1, 0, 0);
		public static Vector3 forward => new (0, 0, 1);
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator * (Vector3 a, float f) => new (a.x * f, a.y * f, a.z * f);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
	}

	public struct Quaternion {
		public float y, w;
		public static Quaternion identity => new () { w = 1 };

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			float sin = 2 * q.y * q.w, cos = q.w * q.w - q.y * q.y;
			return new (v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
		}
	}

	public struct Color { public static Color red; }
	public struct ContactPoint { public Vector3 point; }
	public struct RaycastHit { }
	public class AudioClip : Object { }
	public class WaitForSeconds (float seconds) { public float seconds = seconds; }
	public static class Time { public static float deltaTime, time; }

	public class Collision (GameObject other, params Vector3[] points) {
		public GameObject gameObject = other;
		public ContactPoint[] contacts = points.Select (p => new ContactPoint { point = p }).ToArray ();
		public Collider collider => gameObject.GetComponent<Collider> ();
		public Transform transform => gameObject.transform;
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }
	public class CharacterController : Collider { }

	public class Rigidbody : Component {
		public bool isKinematic;
		public float drag;
		public Vector3 velocity;
	}

	public class Animator : Behaviour {
		public string state;
		public void Play (string stateName) => state = stateName;
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new ();
		public static int GetInt (string key) => ints.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => ints[key] = value;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	// A device: no phone here to vibrate.
	public static class Handheld { public static void Vibrate () { } }
}

namespace UnityEngine.UI {
	public class Image : Component {
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp (value, 0, 1); }
	}

	public class Slider : Component {
		float v;
		public float value { get => v; set => v = Math.Clamp (value, 0, 1); }
	}

	public class Text : Component { public string text; }
}
