/*
 * Main menu that adds a bottom banner ad on start and offers play, shop and exit buttons on a
 * scaled 800x480 layout.
 */
using UnityEngine;
using StartApp;

public class mainMenu : MonoBehaviour {

	public GUIStyle play;
	public GUIStyle shop;
	public GUIStyle exit;

	// Use this for initialization

	void Start () {
		StartAppWrapper.addBanner (StartAppWrapper.BannerType.AUTOMATIC, StartAppWrapper.BannerPosition.BOTTOM);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	
	void OnGUI(){
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 800f, Screen.height / 480f, 1));
		
		// Play button
		if(GUI.Button(new Rect(520, 100, 196, 64), "PLAY", play))
		{
			// The banner added in Start is removed when leaving for the level or shop menu; Exit
			// quits without removing it.
			Application.LoadLevel("levelMenu");
			StartAppWrapper.removeBanner (StartAppWrapper.BannerPosition.BOTTOM);
		}
		
		// Shop button
		if(GUI.Button(new Rect(520, 200, 196, 64), "SHOP", shop))
		{
			Application.LoadLevel("shopMenu");
			StartAppWrapper.removeBanner (StartAppWrapper.BannerPosition.BOTTOM);
		}
		
		// Exit button
		if(GUI.Button(new Rect(520, 300, 196, 64), "EXIT", exit))
		{
			Application.Quit();
		}
		
	}
}
