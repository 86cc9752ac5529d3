/*
 * Shows a failure panel once enabled. Start, which runs when the component is first enabled, hides
 * the four touch buttons. OnGUI draws the box, a button back to mainMenu and one that reloads the
 * current level.
 */
using UnityEngine;

public class failedScreen : MonoBehaviour {

	public GUIStyle bgbox;
	public GUIStyle levelsbutton;
	public GUIStyle menubutton;
	public GUIStyle subject;

	void Start () {
		GameObject.Find ("up").GetComponent <GUITexture>().enabled = false;
		GameObject.Find ("down").GetComponent <GUITexture>().enabled = false;
		GameObject.Find ("right").GetComponent <GUITexture>().enabled = false;
		GameObject.Find ("left").GetComponent <GUITexture>().enabled = false;
	}
	
	void Update () {
	
	}
	
	void OnGUI () {
	
		// Scales GUI coordinates from an 800x480 layout to the real screen, so the fixed rects
		// below stretch with the resolution.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 800.0f, Screen.height / 480.0f, 1)); 
		GUI.Box (new Rect (150,100,512,256), "FAILED", bgbox);		
		
		GUI.Label (new Rect (230, 180, 1, 1), "You are failed!", subject);
		if (GUI.Button (new Rect (260,260,64,64), string.Empty, menubutton)){
			Application.LoadLevel ("mainMenu");
		}		
		if (GUI.Button (new Rect (500,260,64,64), string.Empty, levelsbutton)){
			Application.LoadLevel (Application.loadedLevel);
		}
	}
}
