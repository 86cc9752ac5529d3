/*
 * Pushes this body down on each physics step. Hitting the object named Terrain shows an ad,
 * enables the failure screen and stops finishCollision's timer.
 */
using UnityEngine;

public class fallDown : MonoBehaviour {

	void Start () {
		StartApp.StartAppWrapper.loadAd ();
	}
	
	void FixedUpdate () {
		rigidbody.AddForce (0, -400, 0);
	}
	
	void OnCollisionEnter (Collision col){
		if (col.gameObject.name == "Terrain"){
			StartApp.StartAppWrapper.showAd ();
			StartApp.StartAppWrapper.loadAd ();
			Camera.main.GetComponent <failedScreen>().enabled = true;
			GetComponent <finishCollision>().runTimer = false;
		}
	}
}
