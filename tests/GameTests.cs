/*
 * Plays the game through Host.Load and Host.Run with command strings, as a user would. Each test
 * then checks scene names, PlayerPrefs, the last frame's GUI.drawn and the lines the stubs print.
 * Each test gets a new Host, captured standard output and an empty PlayerPrefs. Because
 * GameObject.all and the rest of the engine state are static, each Play reloads a scene and so
 * clears the previous one's objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Plays the game through the host as a user does, each test from cleared PlayerPrefs.</summary>
public class GameTests {

	readonly Host host = new Host ();
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test; DeleteAll also
	/// removes the PlayerPrefs file in the working folder.
	/// </summary>
	public GameTests () {
		Console.SetOut (output);
		Console.SetError (TextWriter.Null);
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// Load has already run the level's first frame, with no input, before any command.
	/// </summary>
	void Play (string level, params string[] commands) {
		host.Load (Array.IndexOf (Host.Levels, level));
		foreach (string command in commands)
			host.Run (command);
	}

	/// <summary>
	/// Only the latest frame counts, since Frame clears GUI.drawn; any substring of a drawn line
	/// matches.
	/// </summary>
	static bool Drew (string text) {
		return GUI.drawn.Any (d => d.Contains (text));
	}

	static GameObject Find (string name) {
		return GameObject.Find (name);
	}

	static Transform Cart { get { return Find ("cart").transform; } }

	[Fact]
	public void MainMenuShowsABannerAndLeadsToTheOtherMenus () {
		Play ("mainMenu");
		Assert.Contains ("ad: banner added", output.ToString ());
		host.Run ("click 600 130");
		Assert.Equal ("levelMenu", Application.loadedLevelName);
		Assert.Contains ("ad: banner removed", output.ToString ());
		Play ("mainMenu", "click 600 230");
		Assert.Equal ("shopMenu", Application.loadedLevelName);
		Play ("mainMenu", "click 600 330");
		Assert.True (host.quit);
	}

	[Fact]
	public void LevelPickerShowsUnlockedLevelsAndLoadsThePickedOne () {
		PlayerPrefs.SetInt ("scene2", 1);
		Play ("levelMenu");
		Assert.NotNull (Find ("active2"));
		Assert.Null (Find ("deactive2"));
		Assert.Null (Find ("active3"));
		Assert.NotNull (Find ("deactive3"));
		// The first click moves the view one level right. The centre click gives a ray straight
		// along +z from the camera, which meets the 8-wide collider of the level in view: active2
		// at x = 12.
		host.Run ("click 510 430");
		host.Run ("click 400 240");
		Assert.Equal ("scene2", Application.loadedLevelName);
		Play ("levelMenu", "click 690 430");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelPickerViewStaysIn0To48AndALockedLevelCannotBePicked () {
		// From x = 0, a left click changes nothing. Five right clicks stop at 48, the fifth level,
		// and three left clicks bring the view to 12. There, with cleared prefs, only deactive2
		// exists, so the centre click loads nothing.
		Play ("levelMenu", "click 310 430", "wait 0.02");
		Assert.Equal (0f, Camera.main.transform.position.x);
		for (int i = 0; i < 5; i++)
			host.Run ("click 510 430");
		host.Run ("wait 0.02");
		Assert.Equal (48f, Camera.main.transform.position.x);
		for (int i = 0; i < 3; i++)
			host.Run ("click 310 430");
		host.Run ("wait 0.02");
		host.Run ("click 400 240");
		Assert.Equal (12f, Camera.main.transform.position.x);
		Assert.Equal ("levelMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ShopSellsTheFirstWolfAndSpeedsTheCart () {
		// 701 buys the first wolf; the next test shows that 700 does not.
		PlayerPrefs.SetInt ("money", 701);
		Play ("shopMenu");
		Assert.True (Drew ("Label \"701\""));
		host.Run ("click 100 190");
		host.Run ("wait 0.02");
		Assert.Equal (1, PlayerPrefs.GetInt ("wolf1Bought"));
		Assert.Equal (100, PlayerPrefs.GetInt ("movespeed"));
		Assert.True (Drew ("Label \"1\""));
		Assert.True (Drew ("\"Wolf 60$\" [button2active]"));
		host.Run ("click 400 430");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ShopNeedsMoreThanThePriceAndTheFirstWolfBeforeTheSecond () {
		PlayerPrefs.SetInt ("money", 700);
		Play ("shopMenu", "click 100 190");
		Assert.Equal (0, PlayerPrefs.GetInt ("wolf1Bought"));
		PlayerPrefs.SetInt ("money", 5000);
		Play ("shopMenu", "click 660 190");
		Assert.Equal (0, PlayerPrefs.GetInt ("wolf2Bought"));
		host.Run ("click 100 190");
		host.Run ("click 660 190");
		host.Run ("wait 0.02");
		Assert.Equal (1, PlayerPrefs.GetInt ("wolf2Bought"));
		// Spending 2200 of 5000 means 700 for the first wolf and 1500 for the second.
		Assert.Equal (2800, PlayerPrefs.GetInt ("money"));
		Assert.Equal (120, PlayerPrefs.GetInt ("movespeed"));
	}

	[Fact]
	public void ShopPreviewTurnsTheCartAndShowsABoughtWolfAtOnce () {
		PlayerPrefs.SetInt ("money", 701);
		Play ("shopMenu", "wait 1");
		// Load's frame plus the 50 frames of wait 1 make 51 frames, or 1.02 seconds; turning 60
		// degrees a second the other way gives 360 - 61.2 = 298.8.
		Assert.Equal (360 - 60 * 1.02f, Cart.eulerAngles.y, 1);
		Assert.False (Find ("wolfleft").renderer.enabled);
		host.Run ("click 100 190");
		host.Run ("wait 0.02");
		Assert.True (Find ("wolfleft").renderer.enabled);
		Assert.False (Find ("wolfright").renderer.enabled);
	}

	[Fact]
	public void TouchButtonsDriveAndTurnTheCart () {
		PlayerPrefs.SetInt ("wolf1Bought", 1);
		Play ("scene1", "touch 740 420 20");
		// 0, 5, … 65 in the first 14 frames, then 70.
		Assert.Equal (-(455 + 6 * 70) * 0.02f, Cart.position.z, 3);
		Assert.Contains ("run", Find ("wolfMidLeft").GetComponent<Animator> ().triggers);
		Assert.True (Cart.GetComponent<AudioSource> ().enabled);
		host.Run ("wait 0.02");
		Assert.False (Cart.GetComponent<AudioSource> ().enabled);
		host.Run ("touch 640 420 10");
		Assert.Equal (-17.5f + 7, Cart.position.z, 3);
		Assert.Contains ("backWalk", Find ("wolfMidRight").GetComponent<Animator> ().triggers);
		// 160 falls on the right button and 60 on the left. Fifty frames one way and 25 back leave
		// a yaw of 25, one degree a frame.
		host.Run ("touch 160 420 50");
		host.Run ("touch 60 420 25");
		Assert.Equal (25f, Cart.eulerAngles.y, 2);
		host.Run ("touch 400 240 1");
		Assert.False (Cart.GetComponent<AudioSource> ().enabled);
		Assert.True (Find ("wolfleft").renderer.enabled);
		Assert.False (Find ("wolfright").renderer.enabled);
		Assert.Equal (-4300f - 400, Cart.GetComponent<Rigidbody> ().force.y);
	}

	[Theory]
	[InlineData (98, 70)]
	[InlineData (99, 100)]
	public void StoredSpeedBelow99FallsBackTo70AndSpeedRampsBy5AFrame (int stored, int top) {
		PlayerPrefs.SetInt ("movespeed", stored);
		// Three frames at 5 more a frame reach 15; the next 30 frames are enough for either top
		// speed.
		Play ("scene1", "touch 740 420 3");
		Assert.Equal (15, Cart.GetComponent<cartSystem> ().speed);
		host.Run ("touch 740 420 30");
		Assert.Equal (top, Cart.GetComponent<cartSystem> ().speed);
	}

	[Fact]
	public void CameraStaysBehindTheCartAsItTurns () {
		Play ("scene1", "touch 160 420 50", "touch 740 420 20");
		Transform camera = Camera.main.transform;
		// Fifty right-button frames turn the cart to 50 degrees. The camera sits 8 units behind it
		// and 3 up, facing back at 50 + 180 = 230.
		float yaw = 50 * MathF.PI / 180;
		Assert.Equal (Cart.position.x + 8 * MathF.Sin (yaw), camera.position.x, 3);
		Assert.Equal (3f, camera.position.y, 3);
		Assert.Equal (Cart.position.z + 8 * MathF.Cos (yaw), camera.position.z, 3);
		Assert.Equal (230f, camera.eulerAngles.y, 2);
	}

	[Fact]
	public void WasdKeysSetTheFrontWolfsTriggers () {
		Play ("scene1");
		Animator animator = Find ("wolfFront").GetComponent<Animator> ();
		foreach (string[] pair in new[] { new[] { "W", "run" }, new[] { "S", "backWalk" }, new[] { "A", "runLeft" }, new[] { "D", "runRight" } }) {
			animator.triggers.Clear ();
			host.Run ("key " + pair [0] + " 1");
			Assert.Equal (new[] { pair [1] }, animator.triggers);
		}
	}

	[Fact]
	public void HudCountsDownTogglesSoundAndPauses () {
		Play ("scene1");
		Assert.True (Drew ("Label \"02:50\" [time]"));
		host.Run ("wait 4.9");
		// Load's frame, 245 waiting frames and the two click frames make 248 frames, or 4.96
		// seconds, so 02:45 is held while paused. Unpausing adds one click frame and 50 more
		// frames, 1.02 seconds, giving 02:44.
		host.Run ("click 350 40");
		host.Run ("click 470 40");
		host.Run ("wait 2");
		Assert.Equal (0f, AudioListener.volume);
		Assert.True (Drew ("[soundOff]"));
		Assert.True (Drew ("\"PAUSED\""));
		Assert.True (Drew ("\"02:45\""));
		Assert.False (Find ("up").guiTexture.enabled);
		host.Run ("click 470 40");
		host.Run ("wait 1");
		Assert.True (Find ("up").guiTexture.enabled);
		Assert.True (Drew ("\"02:44\""));
		Assert.False (Drew ("\"PAUSED\""));
		host.Run ("click 470 40");
		host.Run ("click 350 300");
		Assert.True (Drew ("\"02:50\""));
		host.Run ("click 470 40");
		host.Run ("click 450 300");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EachLevelHasItsOwnTimePaddedToTwoDigits () {
		string[] shown = { "02:50", "03:10", "03:02", "03:50", "02:00" };
		for (int n = 0; n < 5; n++) {
			Play ("scene" + (n + 1));
			Assert.True (Drew ("\"" + shown [n] + "\""));
		}
	}

	[Fact]
	public void TouchingACoinTakesItAndAddsFive () {
		Play ("scene1", "hit coin");
		Assert.True (Drew ("Label \"5\" [moneyStyle]"));
		// The taken coin leaves GameObject.all, so two remain.
		Assert.Equal (2, GameObject.all.Count (g => g.name == "coin"));
		Assert.Contains ("sound: coin", output.ToString ());
	}

	[Fact]
	public void FinishSavesCoinsUnlocksTheNextLevelAndLeadsOn () {
		PlayerPrefs.SetInt ("money", 10);
		Play ("scene1", "hit coin", "hit finish", "wait 2");
		Assert.True (Drew ("\"FINISHED\""));
		Assert.True (Drew ("\"02:49\""));
		Assert.Contains ("ad: interstitial shown", output.ToString ());
		// The 10 stored plus 5 from the coin.
		Assert.Equal (15, PlayerPrefs.GetInt ("money"));
		Assert.Equal (1, PlayerPrefs.GetInt ("scene2"));
		Assert.False (Find ("left").guiTexture.enabled);
		host.Run ("click 530 290");
		Assert.Equal ("scene2", Application.loadedLevelName);
		Play ("scene1", "hit finish", "click 290 290");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EachFinishUnlocksOnlyTheNextLevel () {
		for (int n = 1; n <= 4; n++) {
			Play ("scene" + n, "hit finish");
			Assert.Equal (1, PlayerPrefs.GetInt ("scene" + (n + 1)));
			Assert.Equal (0, PlayerPrefs.GetInt ("scene" + (n + 2)));
		}
		// scene5 has no level after it, and the same button leaves scene5 loaded.
		Play ("scene5", "hit finish", "click 530 290");
		Assert.Equal ("scene5", Application.loadedLevelName);
	}

	[Fact]
	public void WaterFailsTheRunAndRetriesTheSameLevel () {
		Play ("scene3", "hit coin", "hit WaterSurface", "wait 2");
		Assert.True (Drew ("\"FAILED\""));
		Assert.True (Drew ("\"03:01\""));
		Assert.Contains ("ad: interstitial shown", output.ToString ());
		Assert.False (Find ("down").guiTexture.enabled);
		host.Run ("click 530 290");
		Assert.Equal ("scene3", Application.loadedLevelName);
		Assert.True (Drew ("\"03:02\""));
		Play ("scene3", "hit WaterSurface", "click 290 290");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void HittingTheTerrainFailsTheRun () {
		Play ("scene2");
		Assert.Contains ("ad: interstitial loaded", output.ToString ());
		host.Run ("hit Terrain");
		Assert.True (Drew ("\"FAILED\""));
		// The shown ad comes before a new one is loaded.
		Assert.EndsWith ("ad: interstitial shown\nad: interstitial loaded\n", output.ToString ());
	}

	[Fact]
	public void TimeOutRunsOnceSavesCoinsAndOffersRestart () {
		PlayerPrefs.SetInt ("money", 10);
		// 125 seconds, or 6250 frames, runs past scene5's two minutes; the match count shows the
		// time-out ad was shown once, not on every frame after.
		Play ("scene5", "hit coin", "wait 125");
		Assert.True (Drew ("\"TIME OUT\""));
		Assert.True (Drew ("\"00:00\""));
		Assert.Single (Regex.Matches (output.ToString (), "interstitial shown"));
		Assert.Equal (15, PlayerPrefs.GetInt ("money"));
		Assert.False (Find ("right").guiTexture.enabled);
		host.Run ("click 290 290");
		Assert.True (Drew ("\"02:00\""));
		// 121 seconds is just past the two minutes, enough to reach time out again.
		Play ("scene5", "wait 121", "click 530 290");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
	}
}
