/*
 * Spins this object around its Y axis and shows each of two wolf models only while its purchase
 * flag in PlayerPrefs equals 1, rereading both flags every frame.
 */
using UnityEngine;

public class cartForShop : MonoBehaviour {

	public int wolf1Bought;
	public int wolf2Bought;
	public GameObject wolf1;
	public GameObject wolf2;
	private bool positiveRotation;
	private int posOrNeg = 1;	
	public float myRotationSpeed = 60.0f;
	
	void Start (){

		// positiveRotation is never set here, so posOrNeg becomes -1 and the spin uses a negative
		// angle.
		if (!positiveRotation)
			posOrNeg = -1;		

		

		wolf1 = GameObject.Find ("wolfleft");
		wolf2 = GameObject.Find ("wolfright");
	}
	
	void Update (){

		transform.Rotate (0,myRotationSpeed * Time.deltaTime * posOrNeg,0);

		wolf1Bought = PlayerPrefs.GetInt ("wolf1Bought");
		wolf2Bought = PlayerPrefs.GetInt ("wolf2Bought");

		if (wolf1Bought == 1){
			wolf1.renderer.enabled = true;
		} else {
			wolf1.renderer.enabled = false;
		}
		if (wolf2Bought == 1){
			wolf2.renderer.enabled = true;
		} else {
			wolf2.renderer.enabled = false;
		}
	}
}
