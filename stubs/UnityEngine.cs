// Stand-in for the Unity engine (Unity 4 API): only the members that the scripts in src/ call, plus what the
// host in example/ needs to feed input and read the screen. Vector and rotation math is real (System.Numerics);
// no physics is simulated and nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {

	public class Object {
		public string name;

		public static void Destroy (Object obj) {
			// Removes the object from the scene at once, not at the end of the frame as Unity
			// does. A component passed here is ignored, since it is not a GameObject, whereas
			// Unity would destroy it.
			GameObject.all.Remove (obj as GameObject);
		}
	}

	public class GameObject : Object {
		/// <summary>The live objects of the scene, in the order made; the host reads and clears it.</summary>
		public static readonly List<GameObject> all = new List<GameObject> ();
		public readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool active = true;
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture> (); } }

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name) {
			return all.FirstOrDefault (g => g.active && g.name == name);
		}

		public static GameObject FindWithTag (string tag) {
			return all.FirstOrDefault (g => g.active && g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void Translate (Vector3 translation) {
			position += rotation * translation;
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			rotation = rotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public void Rotate (Vector3 axis, float angle) {
			rotation = rotation * Quaternion.AngleAxis (angle, axis);
		}

		public void LookAt (Transform target) {
			N.Vector3 d = N.Vector3.Normalize ((target.position - position).v);
			rotation = Quaternion.Euler (MathF.Asin (-d.Y) * Quaternion.Degrees, MathF.Atan2 (d.X, d.Z) * Quaternion.Degrees, 0);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3 (N.Vector3 v) : this (v.X, v.Y, v.Z) { }
		internal N.Vector3 v { get { return new N.Vector3 (x, y, z); } }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.v + b.v); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.v - b.v); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.v); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.v * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.v / d); }

		public override string ToString () {
			return string.Format ("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	/// <summary>Unity's conventions: Euler applies z, then x, then y; positive yaw turns forward towards +x.</summary>
	public struct Quaternion {
		internal const float Degrees = 180f / MathF.PI;
		N.Quaternion q;

		Quaternion (N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity { get { return new Quaternion (N.Quaternion.Identity); } }

		internal static Quaternion AngleAxis (float angle, Vector3 axis) {
			return new Quaternion (N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (axis.v), angle / Degrees));
		}

		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, Vector3.forward);
		}

		public Vector3 eulerAngles {
			get {
				N.Vector3 f = N.Vector3.Transform (N.Vector3.UnitZ, q);
				float roll = MathF.Atan2 (N.Vector3.Transform (N.Vector3.UnitX, q).Y, N.Vector3.Transform (N.Vector3.UnitY, q).Y);
				return new Vector3 (Wrap (MathF.Asin (Math.Clamp (-f.Y, -1, 1))), Wrap (MathF.Atan2 (f.X, f.Z)), Wrap (roll));
			}
		}

		static float Wrap (float radians) {
			return (radians * Degrees + 360) % 360;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion (a.q * b.q); }
		public static Vector3 operator * (Quaternion a, Vector3 v) { return new Vector3 (N.Vector3.Transform (v.v, a.q)); }
	}

	public struct Matrix4x4 {
		internal N.Matrix4x4 m;

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
			Vector3 x = q * new Vector3 (s.x, 0, 0), y = q * new Vector3 (0, s.y, 0), z = q * new Vector3 (0, 0, s.z);
			return new Matrix4x4 { m = new N.Matrix4x4 (x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, pos.x, pos.y, pos.z, 1) };
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				return GameObject.all.Where (g => g.active && g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null);
			}
		}

		/// <summary>Perspective, 60 degrees of vertical field of view, the screen's aspect.</summary>
		public Ray ScreenPointToRay (Vector3 pos) {
			float tan = MathF.Tan (30 / Quaternion.Degrees);
			Vector3 local = new Vector3 ((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray { origin = transform.position, direction = new Vector3 (N.Vector3.Normalize ((transform.rotation * local).v)) };
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		/// <summary>The nearest active collider whose box, centred on its object, the ray meets within distance.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) {
			// Tests axis-aligned boxes of the collider's size around the object's position,
			// ignoring rotation and scale, where Unity uses the collider's real shape in world
			// space.
			hitInfo = new RaycastHit ();
			float nearest = distance;
			foreach (GameObject g in GameObject.all.Where (g => g.active)) {
				Collider c = g.GetComponent<Collider> ();
				if (c == null)
					continue;
				N.Vector3 centre = g.transform.position.v, half = c.size.v / 2, o = ray.origin.v, d = ray.direction.v;
				N.Vector3 t1 = (centre - half - o) / d, t2 = (centre + half - o) / d;
				N.Vector3 near = N.Vector3.Min (t1, t2), far = N.Vector3.Max (t1, t2);
				float enter = MathF.Max (0, MathF.Max (near.X, MathF.Max (near.Y, near.Z)));
				float exit = MathF.Min (far.X, MathF.Min (far.Y, far.Z));
				if (enter <= exit && enter <= nearest) {
					nearest = enter;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		/// <summary>The force given in the current frame; the host clears it before each frame.</summary>
		public Vector3 force;

		public void AddForce (float x, float y, float z) {
			force += new Vector3 (x, y, z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class GUITexture : Behaviour {
		/// <summary>Where it sits, in screen pixels from the bottom left.</summary>
		public Rect pixelInset;

		public bool HitTest (Vector2 screenPosition) {
			return pixelInset.Contains (screenPosition);
		}
	}

	public class Animator : Behaviour {
		static readonly List<string> names = new List<string> ();
		/// <summary>The triggers set until the host reads them.</summary>
		public readonly SortedSet<string> triggers = new SortedSet<string> ();

		/// <summary>
		/// Returns the name's place in a list kept by this stub, counting from 0, not the hash that
		/// Unity computes from the name.
		/// </summary>
		public static int StringToHash (string name) {
			if (!names.Contains (name))
				names.Add (name);
			return names.IndexOf (name);
		}

		public void SetTrigger (int id) {
			triggers.Add (names [id]);
		}
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("sound: " + clip.name);
		}
	}

	public class AudioClip : Object { }

	public class Texture2D : Object { }

	public static class AudioListener {
		public static float volume = 1;
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI {
		public static Matrix4x4 matrix;
		/// <summary>What Box, Label and Button drew this frame, in order; the host clears it.</summary>
		public static readonly List<string> drawn = new List<string> ();
		/// <summary>This frame's click, in screen pixels from the top left, or null.</summary>
		public static Vector2? click;

		static void Draw (string kind, string text, GUIStyle style) {
			drawn.Add (kind + " \"" + text + "\" [" + (style.normal.background == null ? "" : style.normal.background.name) + "]");
		}

		public static void Box (Rect position, string text, GUIStyle style) {
			Draw ("Box", text, style);
		}

		public static void Label (Rect position, string text, GUIStyle style) {
			Draw ("Label", text, style);
		}

		public static bool Button (Rect position, string text, GUIStyle style) {
			Draw ("Button", text, style);
			N.Matrix4x4 inverse;
			if (click == null || !N.Matrix4x4.Invert (matrix.m, out inverse))
				return false;
			N.Vector2 p = N.Vector2.Transform (new N.Vector2 (click.Value.x, click.Value.y), inverse);
			return position.Contains (new Vector2 (p.X, p.Y));
		}
	}

	public enum KeyCode { A, D, S, W }

	public enum TouchPhase { Began, Stationary, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Set by the host for each frame; positions in screen pixels from the bottom left, as in Unity.</summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetMouseButtonDown (int button) {
			// Only button 0 can ever report a press here, where Unity also reports the other mouse
			// buttons.
			return button == 0 && mouseDown;
		}

		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 800 by 480 here, where Unity reports the real window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 seconds here, where Unity gives each frame's measured time.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Debug {
		public static void Log (object message) {
			// Writes to standard error, which the tests throw away.
			Console.Error.WriteLine (message);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;
		/// <summary>The level name or build index asked for this frame; the host loads it after the frame.</summary>
		public static object levelToLoad;
		public static bool quitting;

		public static void LoadLevel (string name) {
			levelToLoad = name;
		}

		public static void LoadLevel (int index) {
			levelToLoad = index;
		}

		public static void Quit () {
			quitting = true;
		}
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null)
					prefs = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
				return prefs;
			}
		}

		public static int GetInt (string key) {
			int value;
			return Prefs.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Prefs [key] = value;
		}

		public static void Save () {
			File.WriteAllLines (path, Prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll () {
			prefs = new Dictionary<string, int> ();
			File.Delete (path);
		}
	}
}
