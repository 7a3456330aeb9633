// Stand-in for the Unity engine (UnityEngine): a scene of objects and components, the frame loop that the host
// drives (Application.Run), prefabs kept as the functions that build them, PlayerPrefs in a file, and the math the
// scripts use. No physics and no renderer: the host reports contacts by sending OnTriggerEnter2D / OnCollisionEnter2D.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		internal static List<GameObject> scene = new();
		internal static bool inPrefab;
		static List<Object> doomed = new();
		static List<(MonoBehaviour owner, IEnumerator steps, float at)> routines = new();

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator == (Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object o) => doomed.Add(o);
		public static T[] FindObjectsOfType<T>() where T : Object =>
			scene.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object =>
			Copy(original, t => t.SetParent(parent, false));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Copy(original, t => { t.position = position; t.rotation = rotation; });
		static T Copy<T>(T original, Action<Transform> place) where T : Object {
			// Unlike Unity, which clones the original as it now stands, this stub reruns the
			// prefab's build function, so later edits to the prefab are not copied, and an object
			// not made by GameObject.Prefab has no build to run.
			GameObject copy = (original as GameObject ?? (original as Component).gameObject).build();
			place(copy.transform);
			AwakeAll();
			return original is GameObject ? copy as T : copy.comps.First(original.GetType().IsInstanceOfType) as T;
		}

		internal static void Kill(Object o) {
			if (!o)
				return;
			o.destroyed = true;
			if (o is Component c)
				c.gameObject.comps.Remove(c);
			else if (o is GameObject g) {
				scene.Remove(g);
				g.comps.ForEach(k => k.destroyed = true);
				g.transform.children.ForEach(t => Kill(t.gameObject));
			}
		}
		internal static void Call(Component c, string method, object arg = null) =>
			c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				?.Invoke(c, arg == null ? null : new[] { arg });
		static List<MonoBehaviour> Live() => FindObjectsOfType<MonoBehaviour>().Where(m => m.enabled).ToList();
		static void AwakeAll() {
			// Only enabled behaviours get Awake here, while Unity also wakes disabled ones on an
			// active object.
			foreach (MonoBehaviour m in Live().Where(m => !m.awoken)) {
				m.awoken = true;
				Call(m, "Awake");
			}
		}
		internal static void Step(MonoBehaviour owner, IEnumerator steps) {
			if (owner && steps.MoveNext())
				routines.Add((owner, steps, Time.time + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
		}
		// One frame: Awake, then Start, then coroutines and Invokes that are due, Update, and the frame's Destroys.
		internal static void Frame() {
			AwakeAll();
			foreach (MonoBehaviour m in Live().Where(m => !m.started)) {
				m.started = true;
				Call(m, "Start");
			}
			Time.time += Time.deltaTime;
			// Due coroutines and Invokes resume here, before Update, while Unity resumes them
			// after Update.
			foreach (var r in routines.Where(r => r.at <= Time.time).ToList()) {
				routines.Remove(r);
				Step(r.owner, r.steps);
			}
			foreach (MonoBehaviour m in Live().Where(m => m.started))
				Call(m, "Update");
			doomed.ToList().ForEach(Kill);
			doomed.Clear();
			Input.anyKeyDown = false;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> comps = new();
		internal Func<GameObject> build;

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = AddComponent<Transform>();
			if (!inPrefab)
				scene.Add(this);
		}
		// A prefab: built once outside the scene; Instantiate builds a copy that joins it.
		public static GameObject Prefab(Func<GameObject> build) {
			bool was = inPrefab;
			inPrefab = true;
			GameObject prefab = build();
			inPrefab = was;
			prefab.build = build;
			return prefab;
		}
		internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes: a first activation's Awake and Start come at the next Frame or
		/// Instantiate here, where Unity runs Awake inside SetActive.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		/// <summary>
		/// A message with no receiver is skipped silently here, where Unity's default logs an
		/// error; and any component can receive it, where Unity sends only to MonoBehaviours.
		/// </summary>
		public void SendMessage(string method, object arg = null) => comps.ToList().ForEach(c => Call(c, method, arg));
		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string method, object arg = null) => gameObject.SendMessage(method, arg);
	}
	public class Behaviour : Component {
		public bool enabled = true;
	}
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) => Step(this, routine);
		/// <summary>
		/// Unity's Invoke calls the method on this behaviour alone; here it is sent to every
		/// component of the object after the delay.
		/// </summary>
		public void Invoke(string method, float delay) => StartCoroutine(Later(method, delay));
		IEnumerator Later(string method, float delay) {
			yield return new WaitForSeconds(delay);
			SendMessage(method);
		}
	}
	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;
		Transform up;
		internal List<Transform> children = new();

		public Transform parent { get => up; set => SetParent(value); }
		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			up?.children.Remove(this);
			up = p;
			p?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}
		public Vector3 position {
			get => up ? up.rotation * localPosition + up.position : localPosition;
			set => localPosition = up ? Quaternion.Inverse(up.rotation) * (value - up.position) : value;
		}
		public Quaternion rotation {
			get => up ? up.rotation * localRotation : localRotation;
			set => localRotation = up ? Quaternion.Inverse(up.rotation) * value : value;
		}
		public Transform Find(string name) => children.FirstOrDefault(t => t && t.gameObject.name == name);
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// A zero vector gives NaN parts here, where Unity returns the zero vector.
		/// </summary>
		public Vector2 normalized => this * (1 / MathF.Sqrt(x * x + y * y));
		public static Vector2 operator * (Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
	}
	public struct Quaternion {
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
		public static Quaternion Inverse(Quaternion a) => new Quaternion(N.Quaternion.Inverse(a.q));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, t));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator * (Quaternion a, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}
	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}
	public struct Rect {
		public Rect(float x, float y, float width, float height) { }
	}
	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		/// <summary>
		/// Math.Clamp throws when min is above max; Unity's Mathf.Clamp does not.
		/// </summary>
		public static float Clamp(float f, float min, float max) => Math.Clamp(f, min, max);
	}
	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static Vector2 insideUnitCircle {
			get {
				float angle = Range(0, 2 * MathF.PI), r = MathF.Sqrt(Range(0f, 1f));
				return new Vector2(r * MathF.Cos(angle), r * MathF.Sin(angle));
			}
		}
	}

	public static class Time {
		/// <summary>
		/// deltaTime is a fixed 1/60 s, and time advances only by the frames the host runs, not
		/// with the real clock.
		/// </summary>
		public static float time, deltaTime = 1 / 60f;
	}
	public static class Input {
		public static bool anyKeyDown;
		public static Dictionary<string, float> axes = new();
		/// <summary>
		/// Returns the set value at once, or 0 for an unknown name, where Unity smooths keyboard
		/// axes and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
	}
	public static class Screen {
		public static int width = 1280, height = 720;
	}
	public static class QualitySettings {
		public static int vSyncCount;
	}
	public static class Application {
		public static int targetFrameRate;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
		public static Action[] levels;
		// Runs the scene for the given time, in frames of Time.deltaTime.
		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
				Object.Frame();
		}
		public static void LoadLevel(int index) {
			Object.scene.ToList().ForEach(Object.Kill);
			levels[index]();
		}
	}
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;
		static string loadedFile;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		// Read from the data folder on first use, and again whenever that folder changes.
		static Dictionary<string, string> Prefs {
			get {
				if (loadedFile != File) {
					loadedFile = File;
					prefs = System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}
		public static string GetString(string key, string defaultValue = "") => Prefs.GetValueOrDefault(key, defaultValue);
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize;
		/// <summary>
		/// The first Camera found, where Unity's Camera.main is the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
			(p.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * orthographicSize);
	}
	public class AudioClip : Object { }
	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
	// The sound device: a clip that plays is printed, unless the listener is off or silent.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play() {
			if (Camera.main.GetComponent<AudioListener>().enabled && AudioListener.volume > 0)
				Console.WriteLine("  ♪ " + clip.name);
		}
	}
	public class Texture2D : Object {
		int width, height;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
		// No renderer: the screen reads as black.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() {
			MemoryStream png = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(new byte[width * height * 3], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}
	public class Renderer : Component {
		public string sortingLayerName;
		public int sortingOrder;
	}
	public class SpriteRenderer : Renderer {
		public Color color;
	}
	public class Animator : Behaviour {
		public void SetTrigger(string name) { }
	}
	public class Rigidbody2D : Component {
		public float gravityScale, mass;
	}
	public class Collider2D : Behaviour { }
	public class CircleCollider2D : Collider2D { }
	public class BoxCollider2D : Collider2D { }
	public class Collision2D {
		public GameObject gameObject;
	}
	public class HideInInspector : Attribute { }
}
