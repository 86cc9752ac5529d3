/*
 * Time-out panel that finishCollision enables on the main camera when the countdown ends. Start
 * hides the four direction controls, and OnGUI draws a TIME OUT box with menu and restart buttons.
 */
using UnityEngine;

public class timeoutScreen : MonoBehaviour {
	
	public GUIStyle bgbox;
	public GUIStyle resbutton;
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
		
		GUI.Box (new Rect (150 , 100 , 512, 256 ), "TIME OUT", bgbox );
		GUI.Label (new Rect (220, 180, 1, 1), "You need more faster!", subject);
		
		// Menu button
		if(GUI.Button(new Rect(500, 260, 64, 64), string.Empty, menubutton))
		{
			Application.LoadLevel("mainMenu");
		}
		
		//Restart button
		if(GUI.Button(new Rect(260, 260, 64, 64), string.Empty, resbutton))
		{
			// Reloads the current scene by index. finishCollision has already saved the coins
			// before this screen appears.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
