/*
 * Shop screen that spends saved coins on two upgrades that must be bought in order. Purchases are
 * written to preferences. Every frame, Update re-reads the purchase flags, stores a movespeed
 * preference of 100 or 120, and switches the art of bought buttons.
 */
using UnityEngine;

public class storeSystem : MonoBehaviour {

	public int money;

	public GUIStyle wheel2Style;
	public GUIStyle wheel3Style;

	public GUIStyle moneyStyle;
	public GUIStyle menuStyle;

	public int wolf1Bought;
	public int wolf2Bought;

	public Texture2D button2active;

	// Use this for initialization
	void Start () {
		// Loads saved coins
		money = PlayerPrefs.GetInt ("money");
	}
	
	// Update is called once per frame
	void Update () {
		// When both upgrades are bought, the second block runs last, so movespeed ends at 120.
		wolf1Bought = PlayerPrefs.GetInt("wolf1Bought");
		wolf2Bought = PlayerPrefs.GetInt("wolf2Bought");

		if(wolf1Bought == 1)
		{
			PlayerPrefs.SetInt("movespeed", 100);
			PlayerPrefs.Save();
			wheel2Style.normal.background = button2active;
		}

		if(wolf2Bought == 1)
		{
			PlayerPrefs.SetInt("movespeed", 120);
			PlayerPrefs.Save();
			wheel3Style.normal.background = button2active;
		}
	}
	
	
	void OnGUI(){
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 800f, Screen.height / 480f, 1));
		GUI.Label (new Rect (310 , -20 , 192 , 96 ), string.Empty + money , moneyStyle );
		
		// Menu button
		if(GUI.Button(new Rect(310, 400, 196, 64), "MENU", menuStyle))
		{
			Application.LoadLevel("mainMenu");
		}
		
		if(GUI.Button(new Rect(20, 160, 196, 64), "Wolf 60$", wheel2Style))
		{
			if(wolf1Bought == 0)
			{
				// The check is strictly greater than, so exactly 700 coins is not enough. The
				// local money and the saved value are decreased together.
				if(money > 700)
				{
					money -= 700;
					PlayerPrefs.SetInt("money", money);
					PlayerPrefs.SetInt("wolf1Bought",1);
					PlayerPrefs.Save();
				}
			}
		}
		if(GUI.Button(new Rect(580, 160, 196, 64), "Wolf 120$", wheel3Style))
		{
			// The second upgrade can be bought only after the first, and that flag is read
			// straight from preferences.
			if(PlayerPrefs.GetInt("wolf1Bought") == 1)
			{
				if(wolf2Bought == 0)
				{
					if(money > 1500)
					{
						money -= 1500;
						PlayerPrefs.SetInt("money", money);
						PlayerPrefs.SetInt("wolf2Bought",1);
						PlayerPrefs.Save();
					}
				}
			}
		}
	}
}
