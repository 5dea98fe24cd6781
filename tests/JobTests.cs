/*
 * Checks the game end to end. Each test resets the static engine and saves, loads the menu, drives
 * the game with the host's text commands, then reads Text, Canvas, AudioSource, Animator and
 * PlayerPrefs values. The helpers look objects up by name among the active objects of the current
 * scene, so a name that is absent or inactive there makes them throw NullReferenceException. Every
 * Run call adds two frames after its own work.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays the game through the example's scenes and commands. The engine's state is
// static, so the tests sit in one class and run one after another.
public class JobTests {
	/// <summary>
	/// xUnit makes a new instance per test, so this runs before each test. timeScale is restored
	/// because a pause or a game over leaves it at 0.
	/// </summary>
	public JobTests () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Engine.quit = false;
		Program.Start ();
	}

	static void Run (params string[] commands) {
		foreach (string command in commands)
			Program.Run (command);
	}

	static T Get<T> (string name) { return GameObject.Find (name).GetComponent<T> (); }
	static string TextOf (string name) { return Get<Text> (name).text; }
	static bool Playing (string name) { return Get<AudioSource> (name).isPlaying; }
	static bool Shown (string name) { return Get<Canvas> (name).enabled; }
	static CopterMovement Copter { get { return Get<CopterMovement> ("Chopper"); } }
	static Vector3 ChopperAt { get { return GameObject.Find ("Chopper").transform.position; } }

	// From the menu: the intro plays and flight starts when it ends.
	static void Fly () { Run ("click 1", "wait " + Program.IntroLength); }

	/// <summary>
	/// A Music pref of 1 means off. Click 6 mutes the menu music and saves that, and Program.Start
	/// keeps PlayerPrefs, so the rebuilt menu starts muted.
	/// </summary>
	[Fact]
	public void MenuOpensWithTheSavedMusicSettingAndTogglesIt () {
		Assert.Equal ("MusicOn", Get<Image> ("Music").sprite.name);
		Assert.Equal (0.3f, Get<AudioSource> ("Main Camera").volume);
		Run ("click 6");
		Assert.Equal ("MusicOff", Get<Image> ("Music").sprite.name);
		Assert.Equal (0, Get<AudioSource> ("Main Camera").volume);
		Assert.Equal (1, PlayerPrefs.GetInt ("Music", 0));
		Program.Start ();
		Assert.Equal ("MusicOff", Get<Image> ("Music").sprite.name);
		Assert.Equal (0, Get<AudioSource> ("Main Camera").volume);
	}

	/// <summary>
	/// Clicks 4 and 5 leave the menu in place. Clicks 1, 2 and 3 each load the scene of that index
	/// from a fresh menu.
	/// </summary>
	[Fact]
	public void MenuButtonsOpenTheScenesAndEscapeQuits () {
		Run ("click 4", "click 5");
		Assert.Equal (0, Engine.scene);
		foreach (int scene in new[] { 1, 2, 3 }) {
			Program.Start ();
			Run ("click " + scene);
			Assert.Equal (scene, Engine.scene);
		}
		Program.Start ();
		Run ("esc");
		Assert.True (Engine.quit);
	}

	/// <summary>
	/// Together, the three store buttons add 16000 to the 0 coins of a cleared save. Click 3 then
	/// returns to the menu.
	/// </summary>
	[Fact]
	public void CoinStoreAddsCoins () {
		Run ("click 3", "click 0", "click 1", "click 2");
		Assert.Equal ("16000", TextOf ("Coins"));
		Assert.Equal (16000, PlayerPrefs.GetInt ("Coins", 0));
		Run ("click 3");
		Assert.Equal (0, Engine.scene);
	}

	/// <summary>
	/// With 2000 coins and Copter3 already owned, buying Copter1 at 500 leaves 1500 coins and marks
	/// Copter1 owned. The last clicks start the game with Copter3 saved as the choice.
	/// </summary>
	[Fact]
	public void CopterShopBuysACopterAndStartsTheGameWithABoughtOne () {
		PlayerPrefs.SetInt ("Coins", 2000);
		PlayerPrefs.SetInt ("Copter3", 1);
		Run ("click 2");
		Assert.Equal ("2000", TextOf ("Coins"));
		Assert.Equal ("SELECT", TextOf ("Copter3"));
		Assert.Equal ("500", TextOf ("Copter1"));
		Run ("click 1");
		Assert.Equal ("1500", TextOf ("Coins"));
		Assert.Equal ("SELECT", TextOf ("Copter1"));
		Assert.Equal (1500, PlayerPrefs.GetInt ("Coins", 0));
		Assert.Equal (1, PlayerPrefs.GetInt ("Copter1", 0));
		Run ("click 6", "click 2", "click 3");
		Assert.Equal (1, Engine.scene);
		Assert.Equal (3, PlayerPrefs.GetInt ("Helicopter", 0));
	}

	/// <summary>
	/// Copter2 costs 1500, more than the 1000 held, so the click changes nothing. At the end,
	/// GetInt's default of 2 proves that 0 was written rather than left unset.
	/// </summary>
	[Fact]
	public void ShopRefusesACopterItCannotPayForAndGivesTheFreeOne () {
		PlayerPrefs.SetInt ("Coins", 1000);
		PlayerPrefs.SetInt ("Helicopter", 2);
		Run ("click 2", "click 2");
		Assert.Equal (2, Engine.scene);
		Assert.Equal ("1000", TextOf ("Coins"));
		Assert.Equal ("1500", TextOf ("Copter2"));
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins", 0));
		Assert.Equal (0, PlayerPrefs.GetInt ("Copter2", 0));
		Run ("click 0");
		Assert.Equal (1, Engine.scene);
		Assert.Equal (0, PlayerPrefs.GetInt ("Helicopter", 2));
	}

	/// <summary>
	/// Model 2's renderer gets the texture at index 2. Flight waits for the host's 4-second intro,
	/// while a second click 1 restarts with flight on at once.
	/// </summary>
	[Fact]
	public void GameShowsTheChosenCopterPlaysTheIntroAndARestartFliesAtOnce () {
		PlayerPrefs.SetInt ("Helicopter", 2);
		Run ("click 1");
		Assert.Equal ("Copter2", Get<MeshRenderer> ("Copter2").material.mainTexture.name);
		Assert.True (Get<Animator> ("Chopper").enabled);
		Assert.True (Get<Animator> ("Train").enabled);
		Assert.True (Playing ("ButtonClicked"));
		Assert.False (Copter.enabled);
		Run ("wait " + Program.IntroLength);
		Assert.True (Copter.enabled);
		Assert.False (Get<Animator> ("Chopper").enabled);
		Run ("click 1");
		Assert.True (Copter.enabled);
		Assert.False (Get<Animator> ("Chopper").enabled);
	}

	[Theory]
	[InlineData (0, 2.2f, 0.2f, 0.3f)]
	[InlineData (1, 2f, 0.2f, 0.25f)]
	[InlineData (2, 1.8f, 0.22f, 0.2f)]
	[InlineData (3, 1.5f, 0.23f, 0.1f)]
	public void EachCopterModelHasItsOwnSpeedLiftAndBounce (int helicopter, float speed, float lift, float bounce) {
		// Speed and lift are static, so they are zeroed first; otherwise a value left by an
		// earlier load could pass.
		CopterMovement.speed = CopterMovement.translateCopter = 0;
		PlayerPrefs.SetInt ("Helicopter", helicopter);
		Run ("click 1");
		Assert.Equal (speed, CopterMovement.speed);
		Assert.Equal (lift, CopterMovement.translateCopter);
		Assert.Equal (bounce, Get<Shader> ("Copter" + helicopter).physicMaterial.bounciness);
	}

	[Fact]
	public void CopterFliesAndTurnsAtTheWallsWhileTheCameraAndBackgroundFollow () {
		Run ("click 1", "wait 1");
		Transform fan = GameObject.Find ("Fan").transform, camera = GameObject.Find ("Main Camera").transform;
		Transform background = GameObject.Find ("Background").transform;
		Assert.True (fan.localEulerAngles.z > 0);
		Assert.Equal (0, camera.position.y);
		Run ("wait 3");
		// By now the intro is over. Over the next half second the Chopper moves right by about 1.1
		// while the fan angle holds.
		float angle = fan.localEulerAngles.z, x = ChopperAt.x;
		Run ("wait 0.5");
		Assert.InRange (ChopperAt.x - x, 1.05f, 1.15f);
		Assert.Equal (angle, fan.localEulerAngles.z);
		Assert.Equal (ChopperAt.y, camera.position.y);
		// By then the Chopper is past Wall = 2.5, so the host's Frame has sent the turn.
		Run ("wait 2");
		Assert.True (CopterMovement.speed < 0);
		Assert.True (fan.GetComponent<Animator> ().GetBool ("Reverse"));
		Run ("wait 5");
		// The range runs from -16.46 × 0.25 = -4.115 to -16.46 × 0.05 = -0.823.
		Assert.InRange (background.position.x, -16.46f * 0.25f, -16.46f * 0.05f);
	}

	/// <summary>
	/// Within 0.2 s of the tap, the drop sound plays and the hanging container hides. About 2.2 s
	/// in, the cargo scores, its coins set off and the container returns. The Chopper stays at
	/// height 2 after the first stack and is at 3 after the second.
	/// </summary>
	[Fact]
	public void TapDropsTheCargoWhichIsJudgedAndStacked () {
		Fly ();
		Run ("tap");
		Assert.True (Get<Animator> ("Claw").GetBool ("ClawTrigger"));
		Run ("wait 0.2");
		Assert.True (Playing ("Chopper"));
		Assert.False (Get<MeshRenderer> ("CargoContainer").enabled);
		GameObject cargo = Assert.Single (Copter.cargoObjects);
		Run ("wait 0.5");
		Assert.True (cargo.transform.GetChild (0).GetComponent<Animator> ().enabled);
		Run ("wait 1.5");
		Assert.Equal ("1", TextOf ("Score"));
		Assert.True (cargo.transform.GetChild (2).GetComponent<CoinMovement> ().enabled);
		Assert.True (Get<MeshRenderer> ("CargoContainer").enabled);
		Assert.Equal (2, ChopperAt.y);
		Run ("tap", "wait 2.5");
		Assert.Equal ("2", TextOf ("Score"));
		Assert.Equal (3, ChopperAt.y, 3);
	}

	/// <summary>
	/// The three coins of one cargo reach the counter through the host's proximity check, giving 10
	/// + 3 = 13, which is also saved. The camera music, stopped meanwhile, plays again.
	/// </summary>
	[Fact]
	public void CoinsFlyToTheCounterAndAddUp () {
		PlayerPrefs.SetInt ("Coins", 10);
		Fly ();
		Run ("tap", "wait 2.2");
		Transform coin = Copter.cargoObjects [0].transform.GetChild (2);
		Vector3 start = coin.position;
		Run ("wait 0.5");
		Assert.NotEqual (start, coin.position);
		Assert.Equal ("10", TextOf ("Coins"));
		Assert.False (Playing ("Main Camera"));
		Run ("wait 1");
		Assert.Equal ("13", TextOf ("Coins"));
		Assert.Equal (13, PlayerPrefs.GetInt ("Coins", 0));
		Assert.True (Playing ("Main Camera"));
		Assert.Null (GameObject.Find ("Coin"));
	}

	/// <summary>
	/// A timeScale of 0 makes Time.deltaTime 0, so the Chopper's x stays put over the paused
	/// second.
	/// </summary>
	[Fact]
	public void PauseStopsTheGameAndResumesOrGoesHome () {
		Fly ();
		Run ("click 5");
		Assert.Equal (0, Time.timeScale);
		Assert.False (Shown ("HUDCanvas"));
		Assert.True (Shown ("PauseCanvas"));
		Assert.False (Playing ("ButtonClicked"));
		float x = ChopperAt.x;
		Run ("wait 1");
		Assert.Equal (x, ChopperAt.x);
		Run ("click 7");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Shown ("HUDCanvas"));
		Assert.False (Shown ("PauseCanvas"));
		Assert.True (Playing ("ButtonClicked"));
		Run ("click 0");
		Assert.Equal (0, Engine.scene);
	}

	/// <summary>
	/// 1800 lies above 1920 × 0.9 = 1728. The test expects a tap while paused, and even the tap
	/// right after click 7, to drop nothing; only the later tap drops cargo.
	/// </summary>
	[Fact]
	public void TapsInTheTopTenthOrWhilePausedDropNothing () {
		Fly ();
		Run ("tap 1800", "wait 0.2");
		Assert.Empty (Copter.cargoObjects);
		Run ("click 5", "tap", "click 7", "tap", "wait 0.2");
		Assert.Empty (Copter.cargoObjects);
		Run ("tap", "wait 0.2");
		Assert.Single (Copter.cargoObjects);
	}

	/// <summary>
	/// Each fall removes the newest cargo. After two falls the list is empty, but the game goes on.
	/// The third fall ends it with a score of 2, which beats the saved best of 1.
	/// </summary>
	[Fact]
	public void ThirdFallenCargoEndsTheGame () {
		PlayerPrefs.SetInt ("bestScore", 1);
		Fly ();
		Run ("tap", "wait 2.5", "tap", "wait 2.5", "fall");
		Assert.Single (Copter.cargoObjects);
		Assert.True (Get<MeshRenderer> ("CargoContainer").enabled);
		Run ("fall");
		Assert.Empty (Copter.cargoObjects);
		Assert.True (Shown ("HUDCanvas"));
		Assert.False (Shown ("GameOverCanvas"));
		Run ("tap", "wait 0.2", "fall");
		Assert.Equal (0, Time.timeScale);
		Assert.False (Shown ("HUDCanvas"));
		Assert.True (Shown ("GameOverCanvas"));
		Assert.False (Chartboost.hasInterstitial (CBLocation.HomeScreen));
		Assert.Equal ("2", TextOf ("CurrentScore"));
		Assert.Equal ("2", TextOf ("BestScore"));
		Assert.Equal (2, PlayerPrefs.GetInt ("bestScore", 0));
	}

	/// <summary>
	/// Three quick drop-and-fall rounds end the game below the saved best of 5, which stays
	/// unchanged.
	/// </summary>
	[Fact]
	public void LowerScoreLeavesTheBestScore () {
		PlayerPrefs.SetInt ("bestScore", 5);
		Fly ();
		Run ("tap", "wait 0.2", "fall", "tap", "wait 0.2", "fall", "tap", "wait 0.2", "fall");
		Assert.True (Shown ("GameOverCanvas"));
		Assert.Equal ("5", TextOf ("BestScore"));
		Assert.Equal (5, PlayerPrefs.GetInt ("bestScore", 0));
	}

	/// <summary>
	/// The pref is set before Program.Start so the rebuilt menu reads it. Coins still count (0 +
	/// 3), but every sound source checked stays silent.
	/// </summary>
	[Fact]
	public void MusicOffPlaysNoGameMusicDropOrCoinSound () {
		PlayerPrefs.SetInt ("Music", 1);
		Program.Start ();
		Fly ();
		Run ("tap", "wait 4");
		Assert.Equal ("3", TextOf ("Coins"));
		Assert.False (Playing ("ButtonClicked"));
		Assert.False (Playing ("Chopper"));
		Assert.False (Playing ("CargoDetector"));
		Assert.False (Playing ("Main Camera"));
	}
}
