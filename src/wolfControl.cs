using UnityEngine;

/// <summary>
/// Fires Animator triggers from the WASD keys.
/// </summary>
public class wolfControl : MonoBehaviour {
	
	// Animation change
	private Animator anim;
	
	// Animation Parameters (gettings off bools)
	private int back;
	private int run;
	private int runLeft;
	private int runRight;
	
	// Use this for initialization
	void Start () {
		
		// Getting ints for paramters
		back = Animator.StringToHash("backWalk");
		// Hashed once here so Update avoids string lookups. The names must match the Animator's
		// parameters.
		run = Animator.StringToHash("run");
		runLeft = Animator.StringToHash("runLeft");
		runRight = Animator.StringToHash("runRight");
		
		// Getting connected to the animator
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// BackWalk
		if(Input.GetKey(KeyCode.S))
		{
			// Set on every frame the key is held.
			anim.SetTrigger(back);
		}
		
		// Run
		if(Input.GetKey(KeyCode.W))
		{
			anim.SetTrigger(run);
		}
		
		// RunLeft
		if(Input.GetKey(KeyCode.A))
		{
			anim.SetTrigger(runLeft);
		}
		
		// RunRight
		if(Input.GetKey(KeyCode.D))
		{
			anim.SetTrigger(runRight);
		}

	}
}
