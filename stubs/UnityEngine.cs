// A plain stand-in for the Unity engine: what src/ calls, and for the host (example/) the scene,
// a frame loop, a physics step, touches and stored preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public static Vector2 zero => default;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero => default;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public struct Quaternion {
		public float x, y, z, w;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color yellow => new Color (1, 0.92f, 0.016f);
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
		public static float Range (float min, float max) => min + (float) random.NextDouble () * (max - min);
		public static Quaternion rotation { get {
			float u = Range (0f, 1), v = Range (0f, 6.2832f), w = Range (0f, 6.2832f), s = MathF.Sqrt (1 - u), t = MathF.Sqrt (u);
			return new Quaternion { x = s * MathF.Sin (v), y = s * MathF.Cos (v), z = t * MathF.Sin (w), w = t * MathF.Cos (w) };
		} }
	}

	public static class Screen {
		public static int width, height;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		// This frame's touches, set by the host.
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
	}

	public class Object {
		// The objects of the scene.
		public static List<GameObject> objects = new List<GameObject> ();

		/// <summary>
		/// Unity names a copy with a (Clone) suffix and also copies serialized private fields, but
		/// this stub keeps the name and sets only the public instance fields of each new component
		/// from the original.
		/// </summary>
		public static GameObject Instantiate (GameObject original) {
			GameObject copy = new GameObject (original.name);
			copy.components.Clear ();
			foreach (Component c in original.components) {
				Component n = (Component) Activator.CreateInstance (c.GetType ());
				foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
					f.SetValue (n, f.GetValue (c));
				n.gameObject = copy;
				copy.components.Add (n);
			}
			return copy;
		}

		public static void Destroy (GameObject obj) {
			// Removal is immediate here, while Unity delays destroying until after the current
			// Update loop.
			obj.destroyed = true;
			objects.Remove (obj);
		}
	}

	public class GameObject : Object {
		public string name;
		internal bool destroyed;
		internal List<Component> components = new List<Component> ();
		public Transform transform => GetComponent<Transform> ();

		public GameObject (string name) {
			this.name = name;
			objects.Add (this);
			AddComponent<Transform> ();
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position, localScale;
		public Quaternion rotation;
	}

	public enum RigidbodyConstraints { None, FreezeAll }

	public class Rigidbody : Component {
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 velocity { get; set; }
		internal Vector3 force;
		public void AddForce (Vector3 f) { force = force + f; }
	}

	public class Material {
		public string name;
	}

	public class Renderer : Component {
		public Material material;
		internal bool seen;
	}

	public class AudioSource : Component {
		public int played { get; private set; }
		public void Play () {
			played++;
			Console.WriteLine ("(sound: " + name + ")");
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class Collision {
		public Collider collider;
	}

	// A perspective camera, fieldOfView 60, looking along +z from its object's position.
	public class Camera : Component {
		static float tan = MathF.Tan (60 * MathF.PI / 360);
		public static Camera main;
		public Color backgroundColor;
		/// <summary>
		/// Camera.main here is simply the last camera constructed; Unity's returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public Camera () { main = this; }

		// The point's z is the depth in front of the camera.
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float h = p.z * tan, w = h * Screen.width / Screen.height;
			return transform.position + new Vector3 ((2 * p.x / Screen.width - 1) * w, (2 * p.y / Screen.height - 1) * h, p.z);
		}

		internal bool Sees (Vector3 p) {
			Vector3 d = p + transform.position * -1;
			float h = d.z * tan;
			return d.z > 0 && Mathf.Abs (d.y) <= h && Mathf.Abs (d.x) <= h * Screen.width / Screen.height;
		}
	}

	public static class PlayerPrefs {
		// The key=value file; tests set their own.
		public static string path = Environment.GetEnvironmentVariable ("HOME") + "/.basket-prefs";

		static Dictionary<string, string> Read () => File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => p[1]) : new Dictionary<string, string> ();

		public static int GetInt (string key) => Read ().TryGetValue (key, out string v) ? int.Parse (v) : 0;

		public static void SetInt (string key, int value) {
			Dictionary<string, string> d = Read ();
			d[key] = "" + value;
			File.WriteAllLines (path, d.Select (kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Engine {
		static HashSet<(Collider, Collider)> meeting = new HashSet<(Collider, Collider)> ();

		// One frame of 0.02 s in the engine's order.
		public static void Frame () {
			SendAll ("Start");
			SendAll ("FixedUpdate");
			Physics ();
			SendAll ("Update");
			SendAll ("Start");
			foreach (GameObject o in Object.objects.ToArray ()) {
				Renderer r = o.GetComponent<Renderer> ();
				if (r == null) continue;
				// Visibility here tests only the object's position point, where Unity uses the
				// renderer's bounds.
				bool seen = Camera.main.Sees (o.transform.position);
				if (r.seen && !seen) Send (o, "OnBecameInvisible");
				r.seen = seen;
			}
			Input.touches = new Touch[0];
		}

		static void SendAll (string message) {
			foreach (GameObject o in Object.objects.ToArray ()) Send (o, message);
		}

		static void Send (GameObject o, string message, params object[] args) {
			foreach (Component c in o.components.ToArray ()) {
				// Start comes first, and once.
				if (o.destroyed || !(c is MonoBehaviour m) || message == "Start" && m.started) continue;
				m.started = true;
				c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (c, args);
			}
		}

		static void Physics () {
			foreach (GameObject o in Object.objects.ToArray ()) {
				Rigidbody b = o.GetComponent<Rigidbody> ();
				if (b == null) continue;
				if (b.constraints != RigidbodyConstraints.FreezeAll) {
					b.velocity = b.velocity + (b.force + new Vector3 (0, b.useGravity ? -9.81f : 0, 0)) * 0.02f;
					o.transform.position = o.transform.position + b.velocity * 0.02f;
				}
				b.force = Vector3.zero;
			}
			Collider[] all = Object.objects.Select (o => o.GetComponent<Collider> ()).Where (c => c != null).ToArray ();
			HashSet<(Collider, Collider)> was = meeting;
			meeting = new HashSet<(Collider, Collider)> ();
			foreach (Collider a in all)
				foreach (Collider b in all.SkipWhile (c => c != a).Skip (1))
					if (Overlap (a.transform, b.transform) && meeting.Add ((a, b)) && !was.Contains ((a, b))) {
						Meet (a, b);
						Meet (b, a);
					}
		}

		/// <summary>
		/// Contacts here are axis-aligned boxes sized by localScale, with only the Enter messages
		/// and no collision response, so bodies pass through each other, unlike Unity's physics.
		/// </summary>
		static bool Overlap (Transform a, Transform b) {
			Vector3 d = a.position + b.position * -1, s = a.localScale + b.localScale;
			return Mathf.Abs (d.x) * 2 <= s.x && Mathf.Abs (d.y) * 2 <= s.y && Mathf.Abs (d.z) * 2 <= s.z;
		}

		static void Meet (Collider a, Collider other) {
			if (a.isTrigger)
				Send (a.gameObject, "OnTriggerEnter", other);
			else if (!other.isTrigger && a.GetComponent<Rigidbody> () != null)
				Send (a.gameObject, "OnCollisionEnter", new Collision { collider = other });
		}
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
		public int fontSize;
		public Color color;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Each scene's builder, set by the host.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();

		/// <summary>
		/// Loading is immediate here, while Unity's LoadScene completes in the next frame.
		/// </summary>
		public static void LoadScene (int index) {
			foreach (GameObject o in Object.objects) o.destroyed = true;
			Object.objects.Clear ();
			scenes[index] ();
		}
	}
}
