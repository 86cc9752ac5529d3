/*
 * Moves this object from four on-screen touch buttons: up drives along negative Z with a ramping
 * speed, down backs off at half moveSpeed, and right and left turn. Start must run first, because
 * it caches the buttons, animators and saved values that Update uses. FixedUpdate adds a constant
 * downward force.
 */
using UnityEngine;

public class cartSystem : MonoBehaviour {
	
	public int wolf1Bought;
	public int wolf2Bought;
	public GameObject wolfFront;
	public GameObject wolfMidLeft;
	public GameObject wolfMidRight;
	public GameObject wolfLeft;
	public GameObject wolfRight;
	public GameObject wolf1;
	public GameObject wolf2;
	public int moveSpeed;
	private Animator anim;
	private Animator anim2;
	private Animator anim3;
	private Animator anim4;
	private Animator anim5;
	/// <summary>
	/// Hashed once, so SetTrigger avoids a string lookup on every frame.
	/// </summary>
	private int idle = Animator.StringToHash("idle");
	private int walk = Animator.StringToHash("backWalk");
	private int run = Animator.StringToHash("run");
	private int runLeft = Animator.StringToHash("runLeft");
	private int runRight = Animator.StringToHash("runRight");
	public GUITexture up;
	public GUITexture down;
	public GUITexture right;
	public GUITexture left;
	public int speed;
	public AudioSource wolfSound;
	public float turnSpeed = 50.0f;

	void Start (){
		
		// Stored values under 99 become 70, and so does the 0 returned for a missing key; a stored
		// 120 stays 120.
		moveSpeed = PlayerPrefs.GetInt ("movespeed");
		if (moveSpeed < 99){
			moveSpeed = 70;
		}
		wolfFront = GameObject.Find ("wolfFront");
		wolfMidLeft = GameObject.Find ("wolfMidLeft");
		wolfMidRight = GameObject.Find ("wolfMidRight");
		wolfLeft = GameObject.Find ("wolfleft");
		wolfRight = GameObject.Find ("wolfright");
		wolf1 = GameObject.Find ("wolfLeft");
		wolf2 = GameObject.Find ("WolfRight");
		anim = wolfFront.GetComponent <Animator>();
		anim2 = wolfMidLeft.GetComponent <Animator>();
		anim3 = wolfMidRight.GetComponent <Animator>();
		anim4 = wolf1.GetComponent <Animator>();
		anim5 = wolf2.GetComponent <Animator>();
		// The flags are read once, so CheckCart shows only purchases saved before Start ran.
		wolf1Bought = PlayerPrefs.GetInt ("wolf1Bought");
		wolf2Bought = PlayerPrefs.GetInt ("wolf2Bought");
		up =  GameObject.Find ("up").guiTexture;
		down = GameObject.Find ("down").guiTexture;
		right = GameObject.Find ("right").guiTexture;
		left = GameObject.Find ("left").guiTexture;
	}
	
	void Update (){

		CheckCart ();
		// Touches are checked in order, and any touch outside the four buttons turns the sound
		// off, even while another touch holds a button; so does lifting every finger.
		if (Input.touches.Length == 0){
			wolfSound.enabled = false;
		}
		foreach (Touch t in Input.touches) {
			if (up.HitTest(t.position) && t.phase != TouchPhase.Canceled){
				Debug.Log (speed);
				transform.Translate (-Vector3.forward * speed * Time.deltaTime);
				// Ramps up by 5 per held frame until it reaches moveSpeed: from 0 with a moveSpeed
				// of 70, this takes fourteen frames. Nothing here lowers it on release.
				if (speed < moveSpeed){
					speed += 5;
				}
				anim.SetTrigger (run);
				anim2.SetTrigger (run);
				anim3.SetTrigger (run);
				wolfSound.enabled = true;			
			} else if (down.HitTest(t.position) && t.phase != TouchPhase.Canceled){
				// Uses half of moveSpeed directly, not the ramped speed.
				transform.Translate (Vector3.forward * moveSpeed / 2f * Time.deltaTime);
				anim.SetTrigger (walk);
				anim2.SetTrigger (walk);
				anim3.SetTrigger (walk);
				wolfSound.enabled = true;
			} else if (right.HitTest(t.position) && t.phase != TouchPhase.Canceled){
				transform.Rotate (Vector3.up, turnSpeed * Time.deltaTime);
				wolfSound.enabled = true;
			} else if (left.HitTest(t.position) && t.phase != TouchPhase.Canceled){
				transform.Rotate (Vector3.up, -turnSpeed * Time.deltaTime);
				wolfSound.enabled = true;
			} else {
				wolfSound.enabled = false;
			}
		}
	}

	void FixedUpdate() {
		// Applied on each physics step on top of gravity; as a plain force, its effect is smaller
		// on a heavier body.
		rigidbody.AddForce (0, -4300, 0);
	}
	
	/// <summary>
	/// A missing first wolf hides both models, but the second check then shows wolfRight again when
	/// wolf2Bought is 1.
	/// </summary>
	void CheckCart(){
		if (wolf1Bought == 1){
			wolfLeft.renderer.enabled = true;
		} else {
			wolfLeft.renderer.enabled = false;
			wolfRight.renderer.enabled = false;
		}
		if (wolf2Bought == 1){
			wolfRight.renderer.enabled = true;
		} else {
			wolfRight.renderer.enabled = false;
		}
	}
}
