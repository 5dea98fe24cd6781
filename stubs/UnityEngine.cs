// Stand-in for the Unity engine, which is not rebuilt: the members that src/ calls, as plain
// state (no rendering, physics or sound), and Engine, the frame loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) { return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return base.Equals (other); }
		public override int GetHashCode () { return base.GetHashCode (); }
		internal Object Clone () { return (Object)MemberwiseClone (); }

		/// <summary>
		/// Removes the object and its children at once, whereas Unity destroys only at the end of
		/// the current frame.
		/// </summary>
		public static void Destroy (Object obj) { Engine.Remove ((GameObject)obj); }

		// References inside the copy point at the copy's own objects, as in Unity.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			Dictionary<object, object> copies = new Dictionary<object, object> ();
			GameObject copy = ((GameObject)(Object)original).Copy (null, copies);
			foreach (Component c in copies.Values.OfType<Component> ())
				foreach (FieldInfo field in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object value = field.GetValue (c);
					if (value is Object[] array) {
						array = (Object[])array.Clone ();
						for (int i = 0; i < array.Length; i++)
							if (array [i] is object item && copies.ContainsKey (item))
								array [i] = (Object)copies [item];
						field.SetValue (c, array);
					} else if (value != null && copies.ContainsKey (value))
						field.SetValue (c, copies [value]);
				}
			copy.transform.position = position;
			return (T)(Object)copy;
		}
	}

	public class GameObject : Object {
		public string tag;
		bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public bool activeInHierarchy { get { return !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponentsInChildren<T> () {
			if (!activeInHierarchy)
				return new T[0];
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		/// <summary>
		/// A method name that no behaviour has is skipped silently here, whereas Unity's
		/// SendMessage by default logs an error when nothing receives it.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ())
				behaviour.Call (methodName, value);
		}

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy); }

		internal GameObject Copy (Transform parent, Dictionary<object, object> copies) {
			GameObject copy = (GameObject)Clone ();
			copies [this] = copy;
			copy.components = components.Select (c => {
				Component n = (Component)c.Clone ();
				n.gameObject = copy;
				return (Component)(copies [c] = n);
			}).ToList ();
			copy.transform.children = new List<Transform> ();
			if (parent != null)
				copy.transform.SetParent (parent);
			Engine.objects.Add (copy);
			foreach (Transform child in transform.children)
				child.gameObject.Copy (copy.transform, copies);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	// Position is the parent's position plus the own offset: no rotation or scale in it.
	public class Transform : Component {
		public Transform parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}

		public Vector3 lossyScale {
			get {
				Vector3 scale = parent is null ? new Vector3 (1, 1, 1) : parent.lossyScale;
				return new Vector3 (scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) { localEulerAngles += new Vector3 (xAngle, yAngle, zAngle); }
		public Transform GetChild (int index) { return children [index]; }

		/// <summary>
		/// Unlike Unity, the object stays in its old parent's child list, and a null parent throws
		/// instead of detaching it.
		/// </summary>
		public void SetParent (Transform p) {
			parent = p;
			p.children.Add (this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal object Call (string methodName, params object[] args) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void StartCoroutine (string methodName) {
			Engine.Step (new Engine.Routine { owner = this, routine = (IEnumerator)Call (methodName) });
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { parameters [name] = value; }
		public bool GetBool (string name) { return parameters.TryGetValue (name, out bool value) && value; }
		/// <summary>
		/// The trigger stays true until SetBool clears it, whereas in Unity a transition that
		/// consumes a trigger resets it.
		/// </summary>
		public void SetTrigger (string name) { SetBool (name, true); }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, isPlaying;
		public float volume = 1;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material ();
		/// <summary>
		/// Here, visible means enabled and active, whereas Unity's isVisible asks whether any
		/// camera renders the object.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer {}
	public class SpriteRenderer : Renderer {}
	public class AudioClip : Object {}
	public class Texture : Object {}
	public class Sprite : Object {}
	public class Collider : Component {}
	public class Collider2D : Component {}
	public class Canvas : Behaviour {}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class PhysicsMaterial2D : Object {
		public float bounciness;
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {}
	}

	/// <summary>
	/// Values live only in memory for the process, whereas Unity's PlayerPrefs are saved between
	/// runs.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue) { return values.TryGetValue (key, out int value) ? value : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
	}

	public enum KeyCode { None, Escape }

	// Answers what the host set for the coming frame; Engine.Frame forgets it afterwards.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButtonUp;
		public static KeyCode keyDown;
		/// <summary>
		/// The button number is ignored, unlike Unity, which reports each mouse button separately.
		/// </summary>
		public static bool GetMouseButtonUp (int button) { return mouseButtonUp; }
		public static bool GetKeyDown (KeyCode key) { return key == keyDown; }
	}

	public static class Screen {
		/// <summary>
		/// The height is fixed, whereas Unity reports the real screen height in pixels.
		/// </summary>
		public static int height = 1920;
	}

	public static class Application {
		/// <summary>
		/// Only sets the flag that the host's loop checks, whereas Unity's Quit closes the player.
		/// </summary>
		public static void Quit () { Engine.quit = true; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	// The host's side: the loaded scene, the scenes' builders, and the frame loop.
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		public static int scene = -1;
		public static bool quit;
		internal static int? next;
		static readonly List<Routine> routines = new List<Routine> ();
		static int frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float wait;
			public int frame;
		}

		// Starts, then Updates, then coroutines; a scene asked for is loaded at the end.
		public static void Frame (float dt) {
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			for (bool again = true; again; ) {
				again = false;
				foreach (MonoBehaviour b in Behaviours ())
					if (!b.started && b.isActiveAndEnabled) {
						b.started = again = true;
						b.Call ("Start");
					}
			}
			foreach (MonoBehaviour b in Behaviours ())
				if (b.started && b.isActiveAndEnabled)
					b.Call ("Update");
			foreach (Routine r in routines.ToArray ())
				if (!r.owner.gameObject.activeInHierarchy)
					routines.Remove (r);
				else if (r.frame != frame && (r.wait -= Time.deltaTime) < 1e-4f)
					Step (r);
			Input.mouseButtonUp = false;
			Input.keyDown = KeyCode.None;
			if (next != null)
				Load ((int)next);
		}

		public static void Load (int index) {
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear ();
			routines.Clear ();
			next = null;
			scene = index;
			scenes [index] ();
		}

		static MonoBehaviour[] Behaviours () { return objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToArray (); }

		internal static void Step (Routine r) {
			r.frame = frame;
			if (r.routine.MoveNext ()) {
				r.wait = r.routine.Current is WaitForSeconds w ? w.seconds : 0;
				if (!routines.Contains (r))
					routines.Add (r);
			} else
				routines.Remove (r);
		}

		internal static void Remove (GameObject o) {
			o.destroyed = true;
			objects.Remove (o);
			foreach (Transform child in o.transform.children)
				Remove (child.gameObject);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (int sceneBuildIndex) { Engine.next = sceneBuildIndex; }
	}
}
