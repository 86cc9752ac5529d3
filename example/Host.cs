// The host: plays the engine's part for the scripts in src/. It builds each scene's objects in code, by the
// names that the scripts look up, runs the frames, and takes one typed command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the engine loop over the static state of the UnityEngine stubs. Load rebuilds
/// GameObject.all for a level. Frame sends one round of messages, then acts on any level change or
/// quit that the scripts asked for. Run turns a command into input plus frames. Load and Frame call
/// each other: a frame that asks for a level ends by loading it, and that load runs the new scene's
/// first frame.
/// </summary>
public class Host {

	/// <summary>The build order: a level's build index is its place here.</summary>
	public static readonly string[] Levels = { "mainMenu", "levelMenu", "shopMenu", "scene1", "scene2", "scene3", "scene4", "scene5" };
	const string Usage = "commands: click X Y | touch X Y FRAMES | key W|A|S|D FRAMES | hit NAME | wait SECONDS | look";
	/// <summary>
	/// Behaviours that have had Start. Cleared on each Load, so each behaviour of a new scene gets
	/// Start once, in the first frame it is enabled on an active object.
	/// </summary>
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();
	/// <summary>
	/// Copied from Application.quitting at the end of a frame; Main stops reading commands once it
	/// is true, and the tests read it to see that Quit was asked for.
	/// </summary>
	public bool quit;

	static void Main () {
		Host host = new Host ();
		host.Load (0);
		string line;
		while (!host.quit && (line = Console.ReadLine ()) != null)
			host.Run (line);
		// As Unity does on quitting.
		PlayerPrefs.Save ();
	}

	/// <summary>Builds the scene: every object first, then the Inspector's values, then Awake on each behaviour;
	/// then runs its first frame.</summary>
	public void Load (int level) {
		// Dropping the old objects is what unloads the previous scene; the frame that asked for
		// this level has already finished its message loops.
		GameObject.all.Clear ();
		started.Clear ();
		// Set before any Awake runs, so the new scene's scripts see their own level.
		Application.loadedLevel = level;
		Application.loadedLevelName = Levels [level];
		GameObject camera = Make ("Main Camera", 0, 0, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		if (level == 0) {
			camera.AddComponent<mainMenu> ();
		} else if (level == 1) {
			camera.transform.position = new Vector3 (0, 0, -10);
			camera.AddComponent<levelmenu> ();
			// Level n sits at x = 12(n-1), so level 5 is at 48. Level 1 has only active1; each
			// other level gets both an active and a deactive object, of which the tests expect
			// only one to stay active. The 8 by 8 colliders let a ray from the screen's centre hit
			// the level in view.
			for (int n = 1; n <= 5; n++)
				foreach (string name in n == 1 ? new[] { "active1" } : new[] { "active" + n, "deactive" + n })
					Make (name, 12 * (n - 1), 0, 0).AddComponent<Collider> ().size = new Vector3 (8, 8, 1);
		} else if (level == 2) {
			camera.AddComponent<storeSystem> ();
			Make ("cart", 0, 0, 5).AddComponent<cartForShop> ();
			Make ("wolfleft", -1, 0, 3).AddComponent<Renderer> ();
			Make ("wolfright", 1, 0, 3).AddComponent<Renderer> ();
		} else {
			BuildLevel (camera);
		}
		// Fills only public fields declared on the behaviour's own class. A GUIStyle gets a
		// background texture named after the field, so GUI.drawn shows that name in brackets. A
		// Texture2D or AudioClip gets a blank object of that name. A GameObject gets the active
		// object named like the field, or null. Other types are left alone.
		foreach (MonoBehaviour behaviour in Behaviours ()) {
			foreach (FieldInfo field in behaviour.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				if (field.FieldType == typeof (GUIStyle))
					field.SetValue (behaviour, new GUIStyle { normal = { background = new Texture2D { name = field.Name } } });
				else if (field.FieldType == typeof (Texture2D) || field.FieldType == typeof (AudioClip)) {
					UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance (field.FieldType);
					blank.name = field.Name;
					field.SetValue (behaviour, blank);
				}
				else if (field.FieldType == typeof (GameObject))
					field.SetValue (behaviour, GameObject.Find (field.Name));
			}
		}
		// Awake goes to every behaviour, enabled or not, only after all fields are filled.
		foreach (MonoBehaviour behaviour in Behaviours ())
			Call (behaviour, "Awake");
		Frame ();
	}

	/// <summary>
	/// Lays out scene1 to scene5 alike: camera with follow script and three end screens, the cart
	/// as Player, wolves, touch buttons, coins, water, finish and terrain.
	/// </summary>
	void BuildLevel (GameObject camera) {
		camera.transform.position = new Vector3 (0, 3, 8);
		camera.AddComponent<cameraFollow> ();
		// A disabled behaviour gets no message from Frame, not even Start, until it is enabled.
		camera.AddComponent<failedScreen> ().enabled = false;
		camera.AddComponent<finishScreen> ().enabled = false;
		camera.AddComponent<timeoutScreen> ().enabled = false;
		GameObject cart = Make ("cart", 0, 0, 0);
		cart.tag = "Player";
		cart.AddComponent<Rigidbody> ();
		cart.AddComponent<Collider> ();
		// Set here because Load's field filling leaves AudioSource fields as they are.
		cart.AddComponent<cartSystem> ().wolfSound = cart.AddComponent<AudioSource> ();
		cart.AddComponent<finishCollision> ();
		cart.AddComponent<fallDown> ();
		GameObject wolfFront = Make ("wolfFront", 0, 0, -4);
		wolfFront.AddComponent<Animator> ();
		wolfFront.AddComponent<wolfControl> ();
		foreach (string name in new[] { "wolfMidLeft", "wolfMidRight", "wolfLeft", "WolfRight" })
			Make (name, 0, 0, -2).AddComponent<Animator> ();
		Make ("wolfleft", -1, 0, -2).AddComponent<Renderer> ();
		Make ("wolfright", 1, 0, -2).AddComponent<Renderer> ();
		// The touch buttons, 80 pixels square along the bottom of the screen.
		string[] buttons = { "left", "right", "down", "up" };
		// Left edges. With y 20 from the bottom, a touch at 740 420 from the top left becomes
		// (740, 60), inside up's box of 700–780 by 20–100.
		int[] lefts = { 20, 120, 600, 700 };
		for (int i = 0; i < buttons.Length; i++)
			Make (buttons [i], 0, 0, 0).AddComponent<GUITexture> ().pixelInset = new Rect (lefts [i], 20, 80, 80);
		// All three are named coin, so Find and hit coin take the first one still in
		// GameObject.all, starting with z = -20.
		for (int i = 1; i <= 3; i++)
			Make ("coin", 0, 0, -20 * i).AddComponent<Collider> ().isTrigger = true;
		Make ("WaterSurface", 20, -2, -60).AddComponent<Collider> ().isTrigger = true;
		Make ("finish", 0, 0, -150).AddComponent<Collider> ().isTrigger = true;
		// Not a trigger, so hit Terrain sends OnCollisionEnter, not OnTriggerEnter.
		Make ("Terrain", 0, -1, 0).AddComponent<Collider> ().size = new Vector3 (500, 1, 500);
		// The camera's scripts run after the cart's, so it follows the cart's place in the same frame.
		GameObject.all.Remove (camera);
		GameObject.all.Add (camera);
	}

	static GameObject Make (string name, float x, float y, float z) {
		GameObject made = new GameObject (name);
		made.transform.position = new Vector3 (x, y, z);
		return made;
	}

	static List<MonoBehaviour> Behaviours () {
		// A snapshot in object order, then component order, so a script that destroys an object
		// mid-loop does not break the caller's foreach.
		return GameObject.all.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
	}

	static void Call (MonoBehaviour behaviour, string message, params object[] args) {
		// Looks the message up by name, public or not; a behaviour without it is passed over.
		MethodInfo method = behaviour.GetType ().GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (method != null)
			method.Invoke (behaviour, args);
	}

	/// <summary>One frame with the input set: each message to each enabled behaviour on an active object, Start
	/// before its first; then the level asked for is loaded, or Quit ends.</summary>
	void Frame () {
		foreach (Rigidbody body in GameObject.all.Select (g => g.GetComponent<Rigidbody> ()).Where (b => b != null))
			body.force = Vector3.zero;
		GUI.drawn.Clear ();
		// Each message goes to all behaviours before the next message starts, so every FixedUpdate
		// of the frame runs before any Update.
		foreach (string message in new[] { "FixedUpdate", "Update", "OnGUI" }) {
			foreach (MonoBehaviour behaviour in Behaviours ()) {
				// Skips behaviours whose object was destroyed earlier in this message's loop,
				// which the snapshot still holds.
				if (!behaviour.enabled || !behaviour.gameObject.active || !GameObject.all.Contains (behaviour.gameObject))
					continue;
				if (started.Add (behaviour))
					Call (behaviour, "Start");
				Call (behaviour, message);
			}
		}
		// Input lasts one frame; commands that span frames set it again before each one.
		Input.touches = new Touch[0];
		Input.mouseDown = false;
		Input.keys.Clear ();
		GUI.click = null;
		// Both requests are taken and reset before acting, so the loaded scene starts with none
		// pending. Quit wins over a level asked for in the same frame.
		object level = Application.levelToLoad;
		Application.levelToLoad = null;
		quit = Application.quitting;
		Application.quitting = false;
		if (quit || level == null)
			return;
		// A build index is used as given, and a name is looked up: LoadLevel("scene2") gives 4,
		// while an unknown name gives -1 and is reported.
		int index = level is int ? (int)level : Array.IndexOf (Levels, level);
		if (index < 0 || index >= Levels.Length)
			Console.Error.WriteLine ("error: level '" + level + "' is not in the build");
		else
			Load (index);
	}

	/// <summary>Runs one command; points are in screen pixels from the top left, as the GUI lays out.</summary>
	public void Run (string line) {
		// n lines up with words by position, with NaN for a word that is not a number. The command
		// check therefore tests only the arguments after the name, and their exact count.
		string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float[] n = words.Select (w => float.TryParse (w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray ();
		Func<string, int, bool> command = (name, count) => words.Length == count + 1 && words [0] == name && n.Skip (1).All (v => !float.IsNaN (v));
		KeyCode key;
		// Looked up before the command runs; hit needs an active object tagged Player.
		GameObject player = GameObject.FindWithTag ("Player");
		GameObject other = words.Length == 2 && words [0] == "hit" ? GameObject.Find (words [1]) : null;
		if (command ("click", 2)) {
			Input.mouseDown = true;
			// mousePosition counts y from the bottom, GUI.click from the top: click 600 130 gives
			// (600, 350) and (600, 130).
			Input.mousePosition = new Vector3 (n [1], Screen.height - n [2], 0);
			GUI.click = new Vector2 (n [1], n [2]);
			Frame ();
		} else if (command ("touch", 3)) {
			for (int i = 0; i < n [3]; i++) {
				Input.touches = new[] { new Touch { position = new Vector2 (n [1], Screen.height - n [2]), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } };
				Frame ();
			}
		} else if (words.Length == 3 && words [0] == "key" && Enum.TryParse (words [1], true, out key) && !float.IsNaN (n [2])) {
			for (int i = 0; i < n [2]; i++) {
				Input.keys.Add (key);
				Frame ();
			}
		} else if (other != null && player != null) {
			Collider collider = other.GetComponent<Collider> ();
			// The enter message goes straight to each behaviour on the Player, enabled or not,
			// before one frame runs. A trigger collider gives OnTriggerEnter; any other gives a
			// Collision naming the object.
			foreach (MonoBehaviour behaviour in player.components.OfType<MonoBehaviour> ().ToList ()) {
				if (collider != null && collider.isTrigger)
					Call (behaviour, "OnTriggerEnter", collider);
				else
					Call (behaviour, "OnCollisionEnter", new Collision { gameObject = other });
			}
			Frame ();
		} else if (command ("wait", 1)) {
			// Seconds over the fixed 0.02 deltaTime, rounded: wait 1 runs 50 frames, wait 0.02
			// runs one.
			for (int i = 0; i < Math.Round (n [1] / Time.deltaTime); i++)
				Frame ();
		} else if (line.Trim () == "look") {
			Look ();
		} else {
			// The note appears for any hit that could not run: unknown name, no Player, or wrong
			// word count.
			Console.WriteLine (Usage + (words.Length > 0 && words [0] == "hit" ? " (nothing here to hit by that name)" : ""));
		}
	}

	void Look () {
		Console.WriteLine ("scene: " + Application.loadedLevelName);
		foreach (string drawn in GUI.drawn)
			Console.WriteLine ("gui: " + drawn);
		foreach (GameObject g in GameObject.all.Where (g => g.active)) {
			string shown = g.name + " " + g.transform.position + " yaw " + g.transform.eulerAngles.y.ToString ("0", CultureInfo.InvariantCulture);
			if (g.renderer != null)
				shown += g.renderer.enabled ? ", shown" : ", hidden";
			if (g.guiTexture != null)
				shown += g.guiTexture.enabled ? ", on" : ", off";
			Animator animator = g.GetComponent<Animator> ();
			if (animator != null && animator.triggers.Count > 0) {
				shown += ", triggers " + string.Join (" ", animator.triggers);
				// Reading the triggers clears them, so each look shows only those set since the
				// last one.
				animator.triggers.Clear ();
			}
			Rigidbody body = g.GetComponent<Rigidbody> ();
			if (body != null)
				shown += ", force " + body.force;
			AudioSource source = g.GetComponent<AudioSource> ();
			if (source != null)
				shown += source.enabled ? ", sound on" : ", sound off";
			Console.WriteLine (shown);
		}
		Console.WriteLine ("volume " + AudioListener.volume.ToString (CultureInfo.InvariantCulture));
	}
}
