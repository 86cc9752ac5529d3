/*
 * End-of-level panel that finishCollision enables on the main camera when the finish is reached.
 * On start it hides the four direction controls, then it draws a FINISHED box with buttons for the
 * main menu and the next level.
 */
using UnityEngine;

public class finishScreen : MonoBehaviour {

	public GUIStyle bgbox;
	public GUIStyle levelbutton;
	public GUIStyle menubutton;
	public GUIStyle subject;

	// Use this for initialization
	void Start () {
		GameObject.Find("up").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("down").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("right").GetComponent<GUITexture>().enabled = false;
		GameObject.Find("left").GetComponent<GUITexture>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 800f, Screen.height / 480f, 1));
		
		GUI.Box (new Rect (150 , 100 , 512, 256 ), "FINISHED", bgbox );

		GUI.Label (new Rect (230, 180, 1, 1), "New level unlocked!", subject);
		
		// Menu button
		if(GUI.Button(new Rect(260, 260, 64, 64), string.Empty, menubutton))
		{
			Application.LoadLevel("mainMenu");
		}
			
		//Next level button
		if(GUI.Button(new Rect(500, 260, 64, 64), string.Empty, levelbutton))
		{
			// Loads the next scene index in build order, not a scene name.
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
