/*
 * Runs one level's play state. It keeps a countdown timer whose start value is picked by scene
 * name, a coin count loaded from saved preferences, and a HUD with sound, pause, restart and home
 * buttons. Trigger contacts with objects named coin, WaterSurface or finish either add coins or
 * end the run by enabling an end screen on the main camera and stopping the timer. Running out of
 * time and reaching the finish both write the coin total back to preferences, and the finish also
 * unlocks the next scene. runTimer is the flag that Update, the triggers and the pause button all
 * read or clear.
 */
using UnityEngine;
using StartApp;

public class finishCollision : MonoBehaviour {

	public int money;

	/// <summary>
	/// Once OutOfTime sets it, timer counts up to timerDelay, resets to zero and repeats.
	/// </summary>
	bool setTimer = false;
	float timer = 0;
	public float timerDelay;

	public bool runTimer = true;
	/// <summary>
	/// Seconds remaining. Start overwrites it for the five known scenes; for any other scene the
	/// serialized value stays.
	/// </summary>
	public float timeLeft;
	int min;
	int sec;

	bool outOfTime = false;

	string levelname;

	// Styles
	public GUIStyle time;
	public GUIStyle moneyStyle;

	public GUIStyle sound;
	public GUIStyle pause;
	bool paused;
	public Texture2D playTexture;
	public Texture2D pauseTexture;
	public GUIStyle pauseStyle;
	public GUIStyle restart;
	public GUIStyle home;

	// Audio Source
	public AudioClip coin;

	/// <summary>
	/// The sound button toggles this, and Update applies it every frame to both the listener volume
	/// and the button's icon.
	/// </summary>
	public bool soundBool;
	public Texture2D soundOn;
	public Texture2D soundOff;
	
	void Awake ()
	{
		soundBool = true;
	}
	
	void Start(){
		levelname = Application.loadedLevelName;
		switch (levelname)
		{
		case "scene1":	timeLeft = 170;
			break;
		case "scene2":	timeLeft = 190;
			break;
		case "scene3":	timeLeft = 182;
			break;
		case "scene4":	timeLeft = 230;
			break;
		case "scene5":	timeLeft = 120;
			break;
		}

		paused = false;

		// Loads saved coins, so the coins of this level are added to them when saved.
		money = PlayerPrefs.GetInt ("money");

		StartAppWrapper.loadAd ();
	}
	
	void Update () {

		if(soundBool)
		{
			sound.normal.background = soundOn;
			AudioListener.volume = 1;
			Debug.Log(AudioListener.volume);
		}
		else
		{
			sound.normal.background = soundOff;
			AudioListener.volume = 0;
			Debug.Log(AudioListener.volume);
		}

		// min and sec are taken before this frame's decrement, so the HUD lags by one frame. For
		// example, timeLeft 125.7 truncates to 125, which gives 2 minutes and 5 seconds.
		min = ((int)timeLeft)/60;
		sec = ((int)timeLeft)%60;
		
		if (runTimer == true) 
		{
			// At zero or below, timeLeft is clamped to 0 and OutOfTime runs. OutOfTime clears
			// runTimer, so this branch fires only once.
			if (timeLeft > 0) 
			{
				timeLeft -= 1 * Time.deltaTime;
			} 
			else 
			{
				timeLeft = 0;
				OutOfTime ();
			}
		}
		
		if (setTimer == true) 
		{
			if(timer < timerDelay)
			{ 
				timer += 1 * Time.deltaTime;
				
			} 
			else 
			{
				timer = 0;
			}
		}
	}

	/// <summary>
	/// Clearing runTimer here also disables the pause button, because its handler needs runTimer or
	/// paused to be true.
	/// </summary>
	public void OutOfTime()
	{
		outOfTime = true;
		setTimer = true;
		runTimer = false;

		StartAppWrapper.showAd();
		Camera.main.GetComponent<timeoutScreen>().enabled = true;

		// Saves to player preferences every level, so we can save coins collected in level.
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// The other collider's GameObject is matched by exact name. Each coin adds 5 and is destroyed.
	/// </summary>
	void OnTriggerEnter(Collider col){
		
		if (col.gameObject.name == "coin")
		{
			Destroy(col.gameObject);
			money += 5;
			audio.PlayOneShot(coin);
		}
		if (col.gameObject.name == "WaterSurface")
		{
			StartAppWrapper.showAd();
			// Falling into water shows the failed screen without saving money, so coins picked up
			// in this attempt are not kept.
			Camera.main.GetComponent<failedScreen>().enabled = true;
			runTimer = false;
		}
		if (col.gameObject.name == "finish")
		{
			StartAppWrapper.showAd();
			Camera.main.GetComponent<finishScreen>().enabled = true;
			runTimer = false;

			// Saves to player preferences every level, so we can save coins collected in level.
			PlayerPrefs.SetInt("money", money);
			PlayerPrefs.Save();

			// Unlock level
			if(levelname == "scene1"){PlayerPrefs.SetInt("scene2" , 1);}
			if(levelname == "scene2"){PlayerPrefs.SetInt("scene3" , 1);}
			if(levelname == "scene3"){PlayerPrefs.SetInt("scene4" , 1);}
			if(levelname == "scene4"){PlayerPrefs.SetInt("scene5" , 1);}
		}

	}
	
	void OnGUI(){
		
		// Scales a fixed 800x480 layout to the real screen, so every Rect below is in that virtual
		// space. On a 1600x960 screen, for example, every coordinate doubles.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 800f, Screen.height / 480f, 1));
		GUI.Label (new Rect (10 , -20 , 192 , 96 ), FormatTime () , time );
		GUI.Label (new Rect (600 , -20 , 192 , 96 ), string.Empty + money , moneyStyle );

		// Sound button
		if(GUI.Button( new Rect (320, 10, 64, 64), string.Empty, sound))
		{
			if(soundBool == false)
			{
				soundBool = true;
			}
			else
			{
				soundBool = false;
			}
		}

		// Pause button; it does nothing once an end screen has stopped the timer
		if(GUI.Button( new Rect (440, 10, 64, 64), string.Empty, pause) && (runTimer || paused))
		{
			// Pausing stops the countdown through runTimer and hides the four on-screen direction
			// controls; resuming reverses both.
			if(paused == false)
			{
				pause.normal.background = playTexture;
				paused = true;
				runTimer = false;

				GameObject.Find("up").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("down").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("right").GetComponent<GUITexture>().enabled = false;
				GameObject.Find("left").GetComponent<GUITexture>().enabled = false;
			}
			else
			{
				GameObject.Find("up").GetComponent<GUITexture>().enabled = true;
				GameObject.Find("down").GetComponent<GUITexture>().enabled = true;
				GameObject.Find("right").GetComponent<GUITexture>().enabled = true;
				GameObject.Find("left").GetComponent<GUITexture>().enabled = true;

				pause.normal.background = pauseTexture;
				runTimer = true;
				paused = false;
			}
		}

		if(paused == true)
		{
			GUI.Label (new Rect (280 , 200 , 1, 1 ), "PAUSED" , pauseStyle );

			// Restart
			if(GUI.Button( new Rect (320, 270, 64, 64), string.Empty, restart))
			{
				// Reloading drops coins from this attempt, since money is written only on timeout
				// or finish.
				Application.LoadLevel(Application.loadedLevel);
			}

			// Main menu
			if(GUI.Button( new Rect (420, 270, 64, 64), string.Empty, home))
			{
				Application.LoadLevel("mainMenu");
			}
		}
	}
	
	/// <summary>
	/// Pads each field to two digits, so min 2 and sec 5 give 02:05. Minutes of 100 or more print
	/// all their digits.
	/// </summary>
	string FormatTime(){
		string displayTime;
		if (min < 10) {
			displayTime = "0" + min.ToString () + ":";
		} else {
			displayTime = min.ToString() + ":";
		}
		
		if (sec < 10) {
			displayTime = displayTime + "0" + sec.ToString ();
		} else {
			displayTime += sec.ToString();
		}
		return displayTime;
	}
	
}
