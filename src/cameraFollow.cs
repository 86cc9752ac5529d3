/*
 * Orbits the camera with the player's yaw, keeping the starting offset and always looking at the
 * player.
 */
using UnityEngine;

public class cameraFollow : MonoBehaviour {

	public Transform Player;
	public Vector3 offset;
	
	void Awake () {
	
		Player = GameObject.FindWithTag("Player").transform;
	}
	
	
	void Start () {

		// Captured once, after Awake has found Player.
		offset = Player.position - transform.position;
	}
	
	
	void Update () {

		float desiredAngle = Player.eulerAngles.y;
		Quaternion rotation = Quaternion.Euler (0, desiredAngle, 0);
		transform.position = Player.position - (rotation * offset);
		transform.LookAt (Player);
	}
}
