// Stand-in for the Unity 4 engine: not Unity, only the members the game's scripts call, doing their
// plain work (a frame loop, box colliders, reflection-called messages) so the scripts run in a console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal GameObject go;
		public string name { get { return go.objName; } set { go.objName = value; } }
		public string tag { get { return go.objTag; } set { go.objTag = value; } }
		public T GetComponent<T>() where T : Component { return go.components.OfType<T>().FirstOrDefault(); }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>
		/// Only a null test here; Unity's conversion also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
	}

	public class GameObject : Object {
		public static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal string objName, objTag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; }
		public GameObject(string name) { go = this; this.name = name; activeSelf = true; transform = AddComponent<Transform>(); all.Add(this); }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new() { var c = new T { go = this }; components.Add(c); return c; }
		public static GameObject FindWithTag(string tag) { return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public void SendMessageUpwards(string method) { for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method); }
		public void SendMessage(string method, object value = null) {
			if (!Send(method, value)) Debug.Log("SendMessage " + method + " has no receiver!");
		}
		internal bool Send(string method, object value) {
			bool found = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) found |= b.Call(method, value);
			return found;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal static List<Routine> routines = new List<Routine>();
		internal bool awoken, started;
		internal class Routine {
			public IEnumerator body;
			public float wait;
			public void Step() {
				if (body == null || !body.MoveNext()) { routines.Remove(this); return; }
				var w = body.Current as WaitForSeconds;
				wait = w == null ? 0 : w.seconds;
			}
		}
		public void StartCoroutine(string method, object value = null) {
			var r = new Routine { body = (IEnumerator)Invoke(Find(method), value) };
			routines.Add(r);
			r.Step();
		}
		public static void print(object message) { Debug.Log(message); }
		MethodInfo Find(string method) { return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }
		object Invoke(MethodInfo m, object value) {
			try { return m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); return null; }
		}
		internal bool Call(string method, object value = null) {
			var m = Find(method);
			if (m != null) Invoke(m, value);
			return m != null;
		}
	}

	public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	/// <summary>The engine's part, for the host: scenes built by a builder it registers, and the frame loop.</summary>
	public static class Engine {
		public static Action<int> builder;
		internal static int pending = -1;

		public static void Frame(float step) {
			Time.deltaTime = step * Time.timeScale;
			Physics.Step();
			if (Input.mouseDown && Camera.main) {
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) hit.collider.gameObject.Send("OnMouseDown", null);
			}
			var live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
			live = live.Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started)) { b.started = true; b.Call("Start"); }
			foreach (var b in live) b.Call("Update");
			foreach (var r in MonoBehaviour.routines.ToList()) if ((r.wait -= Time.deltaTime) <= 0) r.Step();
			if (pending < 0) return;
			Application.loadedLevel = pending;
			pending = -1;
			GameObject.all.Clear();
			MonoBehaviour.routines.Clear();
			builder(Application.loadedLevel);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static RuntimePlatform platform;
		public static bool quit;
		public static void LoadLevel(int index) { Engine.pending = index; }
		/// <summary>
		/// Sets the flag the host's loop checks, instead of closing the player as Unity does.
		/// </summary>
		public static void Quit() { quit = true; Console.WriteLine("quit"); }
		/// <summary>
		/// Prints the address, where Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum KeyCode { Escape, Return }

	public static class Time { public static float deltaTime, timeScale = 1; }
	public static class Screen { public static int width = 800, height = 480; }
	public static class Debug { public static void Log(object message) { Console.Error.WriteLine(message); } }

	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetMouseButtonDown(int button) { return mouseDown && button == 0; }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLower()); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString().ToLower()); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxDistance) {
			var d = to - from;
			return d.magnitude <= maxDistance ? to : from + d * (maxDistance / d.magnitude);
		}
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public class Transform : Component {
		public Vector3 position, localPosition, localScale = new Vector3(1, 1, 1), eulerAngles;
		public Transform parent;
		/// <summary>
		/// Built from the y angle alone, so pitch and roll are ignored, unlike Unity, which uses
		/// the whole rotation.
		/// </summary>
		public Vector3 forward { get { var a = eulerAngles.y * Math.PI / 180; return new Vector3((float)Math.Sin(a), 0, (float)Math.Cos(a)); } }
		public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
	}

	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		internal bool Overlaps(Collider o) {
			Vector3 a = transform.position, b = o.transform.position;
			// Axis-aligned boxes sized by size alone; rotation and scale do not count, as they do
			// for Unity's colliders.
			return Math.Abs(a.x - b.x) * 2 < size.x + o.size.x && Math.Abs(a.y - b.y) * 2 < size.y + o.size.y && Math.Abs(a.z - b.z) * 2 < size.z + o.size.z;
		}
	}

	public class Rigidbody : Component { public Vector3 velocity; public bool isKinematic; }
	public class Collision { public Collider collider; }
	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Collider collider; }

	public static class Physics {
		static List<Collider> Colliders() { return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList(); }

		/// <summary>Looks along z from the ray's x and y; the nearest collider under it is hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			var p = ray.origin;
			hit = new RaycastHit { collider = Colliders().Where(c => Math.Abs(c.transform.position.x - p.x) * 2 <= c.size.x && Math.Abs(c.transform.position.y - p.y) * 2 <= c.size.y)
				.OrderBy(c => c.transform.position.z - c.size.z / 2).FirstOrDefault() };
			return hit.collider != null;
		}

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Moves the non-kinematic bodies, then sends the enter messages of the pairs that began to overlap.</summary>
		internal static void Step() {
			// Bodies move only by their velocity, with no gravity and no collision response, so
			// overlapping bodies pass through each other, unlike in Unity's physics.
			foreach (var b in GameObject.all.Where(g => g.activeInHierarchy && g.rigidbody && !g.rigidbody.isKinematic))
				b.transform.position = b.transform.position + b.rigidbody.velocity * Time.deltaTime;
			var cs = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++) {
					Collider a = cs[i], b = cs[j];
					if ((a.rigidbody || b.rigidbody) && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b))) Touch(a, b);
				}
			touching = now;
		}

		static void Touch(Collider a, Collider b) {
			if (a.isTrigger || b.isTrigger) { Enter(a, "OnTriggerEnter", b); Enter(b, "OnTriggerEnter", a); }
			else { Enter(a, "OnCollisionEnter", new Collision { collider = b }); Enter(b, "OnCollisionEnter", new Collision { collider = a }); }
		}

		static void Enter(Collider c, string message, object other) {
			foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled)) b.Call(message, other);
		}
	}

	public class Camera : Behaviour {
		public static Camera main { get { var g = GameObject.FindWithTag("MainCamera"); return g ? g.camera : null; } }
		/// <summary>
		/// The ray starts at the screen point taken as world x and y, wherever the camera is; Unity
		/// projects the point through the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 point) { return new Ray { origin = point }; }
	}

	public class AudioListener : Behaviour { }
	public class AudioSource : Component { public int plays; public void Play() { plays++; } }
	public class AnimationState { public float length; }
	public class Animation : Component {
		public Dictionary<string, float> lengths = new Dictionary<string, float>();
		public string playing;
		public void Play() { Play("default"); }
		public void Play(string clip) { playing = clip; }
		/// <summary>
		/// An unknown clip throws KeyNotFoundException here, while Unity returns null.
		/// </summary>
		public AnimationState this[string clip] { get { return new AnimationState { length = lengths[clip] }; } }
	}

	public class Material { public Color color = Color.white; }
	public class Texture { }
	public class Sprite { }
	public class Renderer : Component { public Material[] materials; }
	public class SpriteRenderer : Component { public Sprite sprite; public Color color; }
	public class TextMesh : Component { public string text = ""; }

	public class AndroidJavaObject {
		protected string name;
		public AndroidJavaObject(string name) { this.name = name; }
		/// <summary>
		/// Logs the call and returns a new wrapper, where Unity on Android calls into Java.
		/// </summary>
		public T CallStatic<T>(string method) { Debug.Log("java " + name + "." + method); return (T)(object)new AndroidJavaObject(name + "." + method); }
		public void Call(string method) { Debug.Log("java " + name + "." + method); }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) : base(name) { } }
}
