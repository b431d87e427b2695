// Stand-in for the Unity engine: only the members the game's scripts call, and a Player that does the
// Unity player's part (scenes, frames, timed destroys). Nothing is drawn or played: orientation is not
// kept, sound is silent, the player settings live in memory and space has no rotation or scale.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal virtual bool Gone => false;

		public static implicit operator bool (Object o) => o is not null && !o.Gone;

		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();

		public static T[] FindObjectsOfType<T> () where T : Object => Player.Objects.Where (g => g.Live).SelectMany (g => g.components.OfType<T> ()).ToArray ();

		/// <summary>
		/// Copies the whole GameObject hierarchy of the original; references into it point at the copy.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			GameObject root = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			foreach (GameObject g in Tree (root)) {
				GameObject c = (GameObject)g.MemberwiseClone ();
				c.components = g.components.Select (k => (Component)k.MemberwiseClone ()).ToList ();
				copies [g] = c;
				for (int i = 0; i < c.components.Count; i++)
					copies [g.components [i]] = c.components [i];
				Player.Objects.Add (c);
			}
			foreach (Component k in copies.Values.OfType<Component> ()) {
				if (k is MonoBehaviour b)
					b.started = false;
				for (Type t = k.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (k, Remap (f.GetValue (k), copies));
			}
			GameObject copy = (GameObject)copies [root];
			copy.transform.parent = null;
			copy.inScene = true;
			return (T)copies [original];
		}

		static object Remap (object v, Dictionary<Object, Object> copies) {
			if (v is Object o)
				return copies.TryGetValue (o, out Object c) ? c : o;
			if (v is Array a) {
				a = (Array)a.Clone ();
				for (int i = 0; i < a.Length; i++)
					a.SetValue (Remap (a.GetValue (i), copies), i);
				return a;
			}
			return v;
		}

		static List<GameObject> Tree (GameObject g) {
			List<GameObject> all = new List<GameObject> { g };
			foreach (GameObject c in Player.Objects.Where (o => o.transform.parent == g.transform).ToList ())
				all.AddRange (Tree (c));
			return all;
		}

		public static void Destroy (Object obj, float t = 0f) {
			Player.timed.Add ((obj, Player.clock + t));
		}

		public static void DestroyImmediate (Object obj) {
			// Only a GameObject, with its children, is removed here; a component passed to Destroy
			// or DestroyImmediate is left in place. Unity would remove just that component.
			if (obj is GameObject g)
				foreach (GameObject d in Tree (g)) {
					d.dead = true;
					Player.Objects.Remove (d);
				}
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool dead, inScene = true;
		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// A new object joins the loaded scene.
		/// </summary>
		public GameObject (string name = "") {
			this.name = name;
			AddComponent<Transform> ();
			Player.Objects.Add (this);
		}

		public Transform transform => (Transform)components [0];
		internal override bool Gone => dead;
		internal bool Live => activeSelf && (transform.parent ? transform.parent.gameObject.Live : inScene);

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal override bool Gone => gameObject.dead;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Call (string method) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = Vector3.one;
		public Transform parent;

		public void SetParent (Transform p) {
			// localPosition is kept as it is, unlike Unity's SetParent(p), which by default keeps
			// the world position and changes the local one.
			parent = p;
		}

		/// <summary>
		/// Adds parent positions only. Unity also applies each parent's rotation and scale.
		/// </summary>
		public Vector3 TransformPoint (Vector3 p) => parent ? parent.TransformPoint (localPosition + p) : localPosition + p;

		/// <summary>
		/// LookAt and both Rotate overloads have empty bodies in this stub, whereas Unity turns the
		/// transform.
		/// </summary>
		public void LookAt (Vector3 worldPosition) {
		}

		public void Rotate (Vector3 axis, float angle) {
		}

		public void Rotate (float x, float y, float z) {
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 back => new Vector3 (0, 0, -1);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static bool operator == (Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && v == this;
		public override int GetHashCode () => (x, y, z).GetHashCode ();

		/// <summary>
		/// Lands exactly on the target once the distance left fits in one step.
		/// </summary>
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
			float d = (float)Math.Sqrt (dx * dx + dy * dy + dz * dz);
			if (d <= maxDistanceDelta)
				return target;
			float k = maxDistanceDelta / d;
			return new Vector3 (current.x + dx * k, current.y + dy * k, current.z + dz * k);
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame counts exactly .02 seconds here. In Unity deltaTime is the measured length
		/// of the last frame.
		/// </summary>
		public const float deltaTime = .02f;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Mathf {
		public static float Pow (float f, float p) => (float)Math.Pow (f, p);
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip;

		/// <summary>
		/// Play does nothing in this stub; Unity starts the clip.
		/// </summary>
		public void Play () {
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Sprite : Object {
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static bool HasKey (string key) => prefs.ContainsKey (key);
		public static int GetInt (string key) => prefs.TryGetValue (key, out object v) && v is int i ? i : 0;
		public static string GetString (string key) => prefs.TryGetValue (key, out object v) && v is string s ? s : "";

		public static void SetInt (string key, int value) {
			prefs [key] = value;
		}

		public static void SetString (string key, string value) {
			prefs [key] = value;
		}

		public static void DeleteAll () {
			prefs.Clear ();
		}
	}

	/// <summary>
	/// Reads the Resources folder beside the running program: a TextAsset from path.txt, a Sprite (its
	/// name only) from any path.*; null when there is none.
	/// </summary>
	public static class Resources {
		public static T Load<T> (string path) where T : Object {
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName (file);
			if (typeof (T) == typeof (TextAsset))
				return File.Exists (file + ".txt") ? (T)(Object)new TextAsset { text = File.ReadAllText (file + ".txt") } : null;
			bool found = Directory.Exists (dir) && Directory.GetFiles (dir, Path.GetFileName (file) + ".*").Length > 0;
			return found ? (T)(Object)new Sprite { name = Path.GetFileName (file) } : null;
		}
	}

	public static class Application {
		public static void Quit () {
			Player.QuitCalled = true;
		}
	}

	public static class Social {
		public static SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser ();
	}

	/// <summary>
	/// What the Unity player does: builds registered scenes, runs frames (Start once, then Update on
	/// every active behaviour, then timed destroys) and loads a scene asked for at the end of a frame.
	/// </summary>
	public static class Player {
		internal static List<GameObject> Objects = new List<GameObject> ();
		internal static List<(Object, float)> timed = new List<(Object, float)> ();
		internal static float clock;
		internal static string next;
		static List<Action> later = new List<Action> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string Scene;
		public static int Loads;
		public static bool QuitCalled;

		public static void Register (string scene, Action build) {
			scenes [scene] = build;
		}

		/// <summary>
		/// Keeps a prefab and its children out of the scene: not found, not updated.
		/// </summary>
		public static void KeepOut (GameObject prefab) {
			prefab.inScene = false;
		}

		internal static void Later (Action action) {
			later.Add (action);
		}

		public static void Load (string scene) {
			foreach (GameObject g in Objects)
				g.dead = true;
			Objects.Clear ();
			timed.Clear ();
			Scene = scene;
			Loads++;
			scenes [scene] ();
		}

		/// <summary>
		/// Only Start and Update are called. Unity also sends Awake, OnEnable, LateUpdate,
		/// OnDestroy and the other messages, which never run here.
		/// </summary>
		public static void Frame () {
			List<Action> now = later;
			later = new List<Action> ();
			now.ForEach (a => a ());
			List<MonoBehaviour> fresh;
			while ((fresh = Object.FindObjectsOfType<MonoBehaviour> ().Where (b => !b.started).ToList ()).Count > 0)
				foreach (MonoBehaviour b in fresh)
					if (b && !b.started) {
						b.started = true;
						b.Call ("Start");
					}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour> ())
				if (b && b.started)
					b.Call ("Update");
			clock += Time.deltaTime;
			foreach ((Object, float) t in timed.Where (t => t.Item2 <= clock).ToList ()) {
				timed.Remove (t);
				Object.DestroyImmediate (t.Item1);
			}
			if (next != null) {
				string scene = next;
				next = null;
				Load (scene);
			}
		}
	}
}
