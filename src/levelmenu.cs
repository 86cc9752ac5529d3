/*
 * Drives the level-select scene. Start shows each of levels 2 to 5 as either its active or its
 * locked object, based on the unlock flags that finishCollision saves. Update turns a mouse click
 * on an active object into a scene load. The left and right buttons shift leftRight in steps of
 * 12, and Update clamps that value and applies it as this object's x position.
 */
using UnityEngine;

public class levelmenu : MonoBehaviour {

	/// <summary>
	/// Level 1 has no locked counterpart here, so it is always shown.
	/// </summary>
	public GameObject active1;

	public GameObject active2;
	public GameObject deactive2;

	public GameObject active3;
	public GameObject deactive3;

	public GameObject active4;
	public GameObject deactive4;

	public GameObject active5;
	public GameObject deactive5;

	public GUIStyle left;
	public GUIStyle right;

	private RaycastHit hit;
	public int leftRight;

	public GUIStyle menu;

	// Use this for initialization
	void Start () {
		// GetInt returns 0 for a missing key, so on a fresh install every level after the first
		// starts locked.
		if(PlayerPrefs.GetInt("scene2") == 1)
		{
			deactive2.active = false;
		}
		else
		{
			active2.active = false;
		}

		if(PlayerPrefs.GetInt("scene3") == 1)
		{
			deactive3.active = false;
		}
		else
		{
			active3.active = false;
		}

		if(PlayerPrefs.GetInt("scene4") == 1)
		{
			deactive4.active = false;
		}
		else
		{
			active4.active = false;
		}

		if(PlayerPrefs.GetInt("scene5") == 1)
		{
			deactive5.active = false;
		}
		else
		{
			active5.active = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Clamping after OnGUI has changed the value keeps x at one of five positions 12 apart: 0,
		// 12, 24, 36 or 48.
		if(leftRight < 0)
		{
			leftRight = 0;
		}
		if(leftRight > 48)
		{
			leftRight = 48;
		}

		transform.position = new Vector3(leftRight, transform.position.y, transform.position.z);
		if(Input.GetMouseButtonDown(0))     
		{
			Ray Click = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Casts a ray up to 100 units from the main camera through the mouse position and
			// loads the scene that matches the hit object's name.
			if(Physics.Raycast(Click, out hit, 100f))
			{
				if(hit.collider.gameObject.name == "active1")
				{
					Debug.Log("AAAAAAA");
					Application.LoadLevel("scene1");
				}
				if(hit.collider.gameObject.name == "active2")
				{
					Application.LoadLevel("scene2");
				}
				if(hit.collider.gameObject.name == "active3")
				{
					Application.LoadLevel ("scene3");
				}
				if(hit.collider.gameObject.name == "active4")
				{
					Application.LoadLevel("scene4");
				}
				if(hit.collider.gameObject.name == "active5")
				{
					Application.LoadLevel("scene5");
				}

			}
			
		}
	}

	void OnGUI(){
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 800f, Screen.height / 480f, 1));

		// Left button
		if(GUI.Button(new Rect(280, 400, 64, 64), string.Empty, left))
		{
			leftRight -= 12;
		}

		// right button
		if(GUI.Button(new Rect(480, 400, 64, 64), string.Empty, right))
		{
			leftRight += 12;
		}

		// Menu button
		if(GUI.Button(new Rect(660, 400, 64, 64), string.Empty, menu))
		{
			Application.LoadLevel("mainMenu");
		}
	}
}
