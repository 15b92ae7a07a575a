/*
 * Plays the example scenes as a player would: each test sends command strings (click, key, hold,
 * release, wait, send, trigger, leave, gui, load) to Host.Execute, then reads results back from
 * scene objects through Engine.Find, from PrefsHelper, and from the log lines caught on
 * Application.logMessageReceived. The engine, the prefs and the game scripts keep their state in
 * statics. So the constructor puts back the statics named there and points PlayerPrefs at a fresh
 * temp file, and Dispose unhooks the log handler and deletes that file. The helpers below the
 * fields start a build, load a scene or ride a level, and the tests build on them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, through the scenes of example/, then the rules they rest on.
/// Each test begins from a clean engine and clean prefs.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// These are the clone names for bike 0 and level index 0. The tests expect bike n as
	/// moto{n+1}(Clone) and level index n as level{n+1}(Clone).
	/// </summary>
	const string Bike = "moto1(Clone)";
	const string Level = "level1(Clone)";

	/// <summary>
	/// Holds the text of every message logged during the test, in order; tests look here for plugin
	/// calls and played sounds.
	/// </summary>
	readonly List<string> log = new List<string> ();
	/// <summary>
	/// GetTempFileName makes the file empty, so PlayerPrefs finds it, reads no lines and starts
	/// with no keys, which gives each test the default prefs.
	/// </summary>
	readonly string prefs = Path.GetTempFileName ();

	public JobTests ()
	{
		PlayerPrefs.path = prefs;
		Screen.width = 1280;
		AndroidJavaClass.fault = null;
		LevelSelector.SELECTED_LEVEL = 0;
		AmbientController.IS_NIGHT = false;
		HouseBannerAdLoader.BANNER_AD_IMAGE_PATH = HouseBannerAdLoader.BANNER_AD_URL = null;
		// The field is private, so reflection sets it back; otherwise only the first test of a run
		// would see a first start.
		typeof(HouseBannerAdLoader).GetField ("isFirstStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, true);
		// xUnit makes a new instance for each test, so Dispose must unsubscribe, or later tests
		// would also write into this list.
		Application.logMessageReceived += Log;
	}

	public void Dispose ()
	{
		Application.logMessageReceived -= Log;
		File.Delete (prefs);
	}

	void Log (string message, string stackTrace, LogType type)
	{
		log.Add (message);
	}

	static void Do (params string[] commands)
	{
		// Passing the command as the assert message makes a failure name the step that
		// Host.Execute refused.
		foreach (string command in commands)
			Assert.True (Host.Execute (command), command);
	}

	static GameObject Get (string path)
	{
		// Passes true where GameObject.Find passes false (active objects only), so hidden objects
		// are found too; Shown needs that to return false rather than fail.
		return Engine.Find (path, true);
	}

	static string Text (string path)
	{
		return Get (path).GetComponent<Text> ().text;
	}

	static bool Shown (string path)
	{
		// Uses activeInHierarchy, so an object that is active itself but sits under a hidden
		// parent counts as not shown.
		return Get (path).activeInHierarchy;
	}

	static Vector3 BikeAt ()
	{
		return Get (Bike).transform.position;
	}

	// Scene n loaded and awake, before its first frame.
	static T Loaded<T> (int scene, string build = "bikes") where T : UnityEngine.Object
	{
		Host.Start (build, false);
		Engine.Load (scene);
		// FindObjectOfType looks only at active objects, so T must be on one. Callers set a test
		// flag on it before the first Engine.Frame runs.
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	static void Ride (int level = 0, bool desktop = false)
	{
		Host.Start ("bikes", desktop);
		// This must be set before scene 2 loads, because the scene builds level SELECTED_LEVEL + 1
		// from it.
		LevelSelector.SELECTED_LEVEL = level;
		Do ("load 2");
	}

	static void Crash ()
	{
		// The body trigger touching the ground is the crash. The 3.1 s wait lets the respawn or
		// failure that follows take place before the caller checks.
		Do ("trigger " + Bike + "/body/body_trigger " + Level + "/ground", "wait 3.1");
	}

	static string Bitmap (int width, int height)
	{
		string path = Path.GetTempFileName ();
		// A 24-bit BMP row holds 3 bytes a pixel, padded to a multiple of 4. For example, width 5
		// gives 15 bytes, rounded up to 16; width 480 gives 1440, already a multiple, so 320 rows
		// make 460800 bytes.
		int size = (width * 3 + 3) / 4 * 4 * height;
		using (BinaryWriter w = new BinaryWriter (File.Create (path))) {
			w.Write (new[] { (byte)'B', (byte)'M' });
			// After the two 'BM' bytes come thirteen 4-byte ints, 54 header bytes in all. In order
			// they are: file size, reserved, pixel offset 54, info size 40, width, height, one
			// plane and 24 bits a pixel packed in one int, no compression, image size, and four
			// zero resolution and palette fields.
			foreach (int value in new[] { 54 + size, 0, 54, 40, width, height, 1 | 24 << 16, 0, size, 0, 0, 0, 0 })
				w.Write (value);
			// Every pixel byte is zero (black); only the size matters to the banner.
			w.Write (new byte [size]);
		}
		return path;
	}

	/// <summary>
	/// Back and Escape both leave the level select, the two link buttons show up as plugin log
	/// lines, and Garage loads scene 1.
	/// </summary>
	[Fact]
	public void MainMenuOpensLevelSelectGarageAndPluginLinks ()
	{
		Host.Start ("bikes", false);
		Do ("click Play");
		Assert.True (Shown ("menuLevelSelect"));
		Assert.False (Shown ("menuStart"));
		Do ("click Back");
		Assert.True (Shown ("menuStart"));
		Do ("click Play", "key Escape");
		Assert.True (Shown ("menuStart"));
		Assert.False (Shown ("menuLevelSelect"));
		Do ("click \"More games\"", "click \"What's new\"");
		Assert.Contains ("com.ixmelix.unity.NativeHandler.goToMoreApps()", log);
		Assert.Contains ("com.ixmelix.unity.NativeHandler.goToUrl(http://studio.example)", log);
		Do ("click Garage");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void LevelSelectShowsPlatesAndLoadsAnUnlockedLevel ()
	{
		PrefsHelper.UnlockLevel (1);
		PrefsHelper.SetLevelStars (0, 2);
		Host.Start ("bikes", false);
		Do ("click Play");
		// Level 0 reads as unlocked here although fresh prefs report it locked (see
		// PrefsHaveTheirDefaultsAndAreKeptAcrossRuns), so starting the game and opening the level
		// select leaves it unlocked.
		Assert.True (PrefsHelper.IsLevelUnlocked (0));
		Assert.Equal ("1", Text ("plate0/lbl_level"));
		Assert.Equal (new Color (1, 0.843f, 0), Get ("plate0/star1").GetComponent<Image> ().color);
		Assert.Equal (Color.white, Get ("plate0/star2").GetComponent<Image> ().color);
		// Only plate2, which holds level 3, stays locked, because level 1 was unlocked above.
		Assert.False (Shown ("plate1/disabled"));
		Assert.True (Shown ("plate2/disabled"));
		Do ("click Next");
		// There are 12 plates a page, so page two starts at level 13.
		Assert.Equal ("13", Text ("plate0/lbl_level"));
		Do ("click Previous", "click plate2");
		// A locked plate shows the message and loads nothing. An unlocked plate shows the loading
		// screen, sets SELECTED_LEVEL to its index and has loaded scene 2 within 0.3 s.
		Assert.True (Shown ("menuLevelSelect/message"));
		Do ("click plate1");
		Assert.True (Shown ("loading"));
		Do ("wait 0.3");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (1, LevelSelector.SELECTED_LEVEL);
		Assert.NotNull (GameObject.Find ("level2(Clone)"));
	}

	[Fact]
	public void LevelSetPagingStopsAtBothEnds ()
	{
		Host.Start ("bikes", false);
		Do ("click Play", "click Previous");
		Assert.Equal ("1", Text ("plate0/lbl_level"));
		// 36 levels over 12 plates make 3 pages.
		Do ("click Next", "click Next", "click Next");
		// From 1, 13 and then 25, the third Next finds no further page.
		Assert.Equal ("25", Text ("plate0/lbl_level"));
	}

	[Fact]
	public void HouseBannerFadesInGrowsOnExitAndOpensItsUrl ()
	{
		Host.Start ("bikes", false);
		// Reloading scene 0 after the start makes the loader ask the plugin for a banner. The URL
		// arrives before the picture.
		Do ("load 0", "send houseAd SetBannerAdUrl http://ad.example", "send houseAd OnBannerAdAvailable \"" + Bitmap (480, 320) + "\"");
		Assert.Contains ("com.ixmelix.unity.NativeHandler.requestBannerAd()", log);
		Image banner = Get ("banner").GetComponent<Image> ();
		// The banner is still fading right after the picture arrives; 2.5 s later it is opaque
		// white, and its sprite covers the whole 480x320 picture.
		Assert.True (banner.color.a < 0.5f);
		Do ("wait 2.5");
		Assert.Equal (Color.white, banner.color);
		Assert.Equal (new Rect (0, 0, 480, 320), banner.sprite.rect);
		Do ("key Escape", "wait 1");
		// Escape eases the banner to 1.5 times its scale with its left anchor at the middle and
		// shows Exit, without quitting yet.
		Assert.InRange (banner.transform.localScale.x, 1.49f, 1.5f);
		Assert.InRange (((RectTransform)banner.transform).anchorMin.x, 0.49f, 0.5f);
		Assert.True (Shown ("Exit"));
		Assert.False (Engine.quit);
		Do ("click banner");
		Assert.Contains ("com.ixmelix.unity.NativeHandler.goToUrl(http://ad.example)", log);
		Do ("click Exit");
		Assert.True (Engine.quit);
	}

	/// <summary>
	/// On the first start there is no banner and no request, so Escape quits at once. A 100x100
	/// picture and a missing file both leave the banner hidden, and isTest shows it with no picture
	/// at all.
	/// </summary>
	[Fact]
	public void HouseBannerStaysHiddenOnFirstStartAndForABadPicture ()
	{
		Host.Start ("bikes", false);
		Assert.False (Shown ("banner"));
		Assert.DoesNotContain ("com.ixmelix.unity.NativeHandler.requestBannerAd()", log);
		Do ("key Escape");
		Assert.True (Engine.quit);

		Host.Start ("bikes", false);
		Do ("send houseAd OnBannerAdAvailable \"" + Bitmap (100, 100) + "\"", "wait 1");
		Assert.False (Shown ("banner"));
		Do ("send houseAd OnBannerAdAvailable /no/such/picture.png", "wait 1");
		Assert.False (Shown ("banner"));

		Loaded<HouseBannerAdLoader> (0).isTest = true;
		Engine.Frame ();
		Assert.Equal (Color.white, Get ("banner").GetComponent<Image> ().color);
	}

	[Fact]
	public void BikeGarageBrowsesBuysAndSavesTheBike ()
	{
		Host.Start ("bikes", false);
		Do ("click Garage");
		Assert.Equal ("Cost: 0", Text ("cost"));
		Assert.Equal ("$0", Text ("money"));
		Assert.True (Shown ("Next"));
		Assert.False (Shown ("lockpad"));
		// PreviousItem wraps from the first bike to bike2, and browsing alone already stores bike2
		// as the current bike.
		Do ("click PreviousItem");
		Assert.True (Shown ("bike2"));
		Assert.Equal (2, PrefsHelper.getCurrentBike ());
		// A bike not yet bought shows the lockpad and Buy, and Next is hidden.
		Assert.True (Shown ("lockpad"));
		Assert.True (Shown ("Buy"));
		Assert.False (Shown ("Next"));
		Do ("click NextItem");
		Assert.Equal ("Cost: 0", Text ("cost"));
		// Two NextItem clicks wrap through bike0 (cost 0) to bike1, which $0 can't buy.
		Do ("click NextItem", "click Buy");
		Assert.Equal ("No money for this bike!", Text ("dialogPurchase/message"));
		Do ("key Escape");
		Assert.False (Shown ("dialogPurchase"));
		PrefsHelper.SetMoney (6000);
		Do ("click Buy");
		// 6000 buys bike1 and leaves $1000, so its price is 5000, and Next comes back once the
		// bike is owned.
		Assert.Equal ("Bike purchased!", Text ("dialogPurchase/message"));
		Assert.Equal ("$1000", Text ("money"));
		Assert.True (Shown ("Next"));
		Do ("click OK", "key Escape");
		Assert.Equal (0, Application.loadedLevel);
		// In this build, Next from the garage ends on scene 0 after 0.6 s.
		Do ("click Garage", "click Next", "wait 0.6");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void PurchaseTakesAPriceEqualToTheBalanceAndTestFlagsSetMoney ()
	{
		// testAddMoney, set before the first frame, shows $101000 starting from empty prefs.
		Loaded<BikeSelectController> (1).testAddMoney = true;
		Engine.Frame ();
		Assert.Equal ("$101000", Text ("money"));
		PrefsHelper.SetMoney (5000);
		Do ("click NextItem", "click Buy");
		Assert.Equal ("Bike purchased!", Text ("dialogPurchase/message"));
		// A balance exactly equal to the 5000 price is enough and leaves 0.
		Assert.Equal (0, PrefsHelper.GetMoney ());

		PrefsHelper.SetMoney (300);
		Loaded<BikeSelectController> (1).testClearMoney = true;
		// testClearMoney shows $0 in place of the 300 just set, and bike1, bought above, shows the
		// lockpad again.
		Engine.Frame ();
		Do ("click NextItem");
		Assert.Equal ("$0", Text ("money"));
		Assert.True (Shown ("lockpad"));
	}

	[Fact]
	public void CarGarageUpgradesTheWeaponAndPicksNightOrDay ()
	{
		PrefsHelper.SetMoney (30000);
		Host.Start ("vehicles", false);
		Do ("click Garage", "click NextItem", "click Buy");
		Assert.Equal ("Car purchased!", Text ("dialogPurchase/message"));
		Do ("click OK", "click PreviousItem");
		Assert.Equal ("5000", Text ("upgradeCost"));
		Do ("click Upgrade", "click OK", "click Upgrade", "click OK", "click Upgrade", "click OK");
		Assert.Equal ("8000", Text ("upgradeCost"));
		Assert.Equal (4, Get ("weaponLevel").GetComponent<Slider> ().value);
		// The 30000 less the car and three upgrades leaves 7000, below the 8000 that the next
		// upgrade asks.
		Assert.Equal ("$7000", Text ("money"));
		Do ("click Upgrade");
		Assert.Equal ("No money for upgrade!", Text ("dialogPurchase/message"));
		PrefsHelper.SetMoney (8000);
		Do ("click OK", "click Upgrade", "click OK", "click Upgrade");
		// With 8000, the next upgrade takes the weapon to 5, shown as MAX, and the Upgrade click
		// after that takes nothing, so money stays at 0.
		Assert.Equal ("MAX", Text ("upgradeCost"));
		Assert.Equal (5, Get ("weaponLevel").GetComponent<Slider> ().value);
		Assert.Equal (0, PrefsHelper.GetMoney ());
		Do ("click Next");
		// Here Next first asks for night or day; Night sets IS_NIGHT and then loads scene 2.
		Assert.True (Shown ("dialogNightDay"));
		Do ("click Night");
		Assert.True (AmbientController.IS_NIGHT);
		Assert.True (Shown ("loading"));
		Do ("wait 0.6");
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void RidingMovesLeansFlipsJumpsAndPicksCoins ()
	{
		PrefsHelper.SetCurrentBike (1);
		Ride ();
		Assert.Equal ("3", Text ("lives"));
		Transform bike = Get ("moto2(Clone)").transform;
		Do ("send game OnThrottlePressed true", "wait 1", "send game OnThrottlePressed false", "send game OnBrakePressed true", "wait 1");
		float x = bike.position.x;
		// One second of throttle, then the brake, leaves the bike between x 3 and 8, and the brake
		// holds it still for the next second.
		Assert.InRange (x, 3, 8);
		Do ("wait 1");
		Assert.Equal (x, bike.position.x);
		Do ("click Jump", "wait 0.2");
		// A jump lifts the bike above ground height 1, and within a second it lands back at
		// exactly 1.
		Assert.True (bike.position.y > 1);
		Do ("wait 1");
		Assert.Equal (1, bike.position.y);
		Do ("send game OnLeanLeftPressed", "wait 2.1", "send game OnLeanLeftReleased");
		// Leaning left 2.1 s counts a back flip and leaning right 2.3 s a front flip, each named
		// in the message.
		Assert.Equal ("Back flip!", Text ("Canvas/message"));
		Do ("send game OnLeanRightPressed", "wait 2.3", "send game OnLeanRightReleased");
		Assert.Equal ("Front flip!", Text ("Canvas/message"));
		Assert.Equal (1, GameController.score.backFlipsCount);
		Assert.Equal (1, GameController.score.frontFlipsCount);
		Do ("trigger moto2(Clone) " + Level + "/coins/coin0");
		// A picked coin hides itself and its progress marker and adds one star.
		Assert.False (Shown ("coins/coin0"));
		Assert.False (Shown ("coinMarker(Clone)"));
		Assert.Equal (1, GameController.score.collectedStarsCount);

		Ride (0, true);
		Do ("hold UpArrow", "hold LeftArrow", "wait 2.1");
		Assert.True (Get ("moto2(Clone)").transform.position.x > 3);
		Assert.Equal (1, GameController.score.backFlipsCount);
	}

	[Fact]
	public void CrashRespawnsAtTheCheckpointWithACopyOfItsScore ()
	{
		Ride (0, true);
		// coin1 is taken before the checkpoint and coin2 after it.
		Do ("trigger " + Bike + " " + Level + "/coins/coin1", "trigger " + Bike + "/body/body_trigger " + Level + "/checkpoints/Checkpoint",
			"trigger " + Bike + " " + Level + "/coins/coin2");
		Crash ();
		Assert.Equal ("2", Text ("lives"));
		// The respawn puts the bike at the checkpoint, one life fewer, with the score the
		// checkpoint kept: coin1 only.
		Assert.Equal (new Vector3 (50, 1, 0), BikeAt ());
		Assert.Equal (1, GameController.score.collectedStarsCount);
		// The coin skipped before the checkpoint stays, the one taken stays hidden.
		Assert.True (Shown ("coins/coin0"));
		Assert.False (Shown ("coins/coin1"));
		Assert.True (Shown ("coins/coin2"));
		// Stars gained after the respawn don't reach the checkpoint's score.
		Do ("trigger " + Bike + " " + Level + "/coins/coin2");
		Crash ();
		Assert.Equal (1, GameController.score.collectedStarsCount);
		// A restarted level has no checkpoint reached.
		Do ("click Pause", "click dialogPaused/Restart");
		Crash ();
		Assert.Equal (2, BikeAt ().x);
	}

	[Fact]
	public void LivesRunOutAndEachContinueCostsMore ()
	{
		Ride (0, true);
		Do ("trigger " + Bike + " " + Level + "/coins/coin0", "hold UpArrow", "wait 1", "release UpArrow");
		Crash ();
		// No checkpoint reached: back to the start with a fresh score.
		Assert.Equal (2, BikeAt ().x);
		Assert.Equal (0, GameController.score.collectedStarsCount);
		Assert.True (Shown ("coins/coin0"));
		Crash ();
		// The crash that leaves one life shows an interstitial.
		Assert.Contains ("com.ixmelix.unity.NativeHandler.showInterstitial()", log);
		Assert.Equal ("1", Text ("lives"));
		Crash ();
		Crash ();
		// After the third crash leaves 0 lives, the fourth opens the failed dialog and stops time.
		Assert.True (Shown ("dialogFailed"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("0", Text ("dialogFailed/money"));
		Assert.Equal ("Continue ($100)", Text ("Continue/Text"));
		Do ("click Continue");
		// A $100 continue is refused with $0. With $150 it costs 100, hides the dialog and rides
		// on with 0 lives.
		Assert.Equal ("Ups! Not enough money to do this!", Text ("dialogFailed/message"));
		PrefsHelper.SetMoney (150);
		Do ("click Continue");
		Assert.False (Shown ("dialogFailed"));
		Assert.Equal ("0", Text ("lives"));
		Assert.Equal (50, PrefsHelper.GetMoney ());
		Do ("hold UpArrow", "wait 1");
		Assert.True (BikeAt ().x > 3);
		Crash ();
		// After one continue, the price rises to $200.
		Assert.Equal ("Continue ($200)", Text ("Continue/Text"));
	}

	[Fact]
	public void FinishPaysOutSavesStarsAndUnlocksTheNextLevel ()
	{
		Ride (0, true);
		// Both coins give 2 of 3 stars, and 6.3 s of leaning left, three times the 2.1 s for one
		// back flip, counts 3 back flips.
		Do ("trigger " + Bike + " " + Level + "/coins/coin0", "trigger " + Bike + " " + Level + "/coins/coin1",
			"hold RightArrow", "wait 2.1", "release RightArrow", "hold LeftArrow", "wait 6.3", "release LeftArrow",
			"trigger " + Bike + " " + Level + "/checkpoints/finish", "trigger " + Bike + " \"" + Level + "/checkpoints/finish/finish trigger\"");
		// The finish and its inner trigger together play the cheer only once.
		Assert.Single (log, "moto1(Clone): AudioSource.PlayOneShot(crowd_cheering)");
		Assert.False (Shown ("dialogCompleted"));
		Do ("wait 2.1");
		Assert.True (Shown ("dialogCompleted"));
		Assert.Equal ("stars collected: 2/3 x $250", Text ("dialogCompleted/stars"));
		Assert.Equal ("back flips: 3 x $200", Text ("dialogCompleted/backFlips"));
		// The stars pay 2 x 250 = 500 and the back flips 3 x 200 = 600; the 1600 total goes into
		// an empty balance.
		Assert.Equal ("TOTAL: $1600", Text ("dialogCompleted/total"));
		Assert.Equal (1600, PrefsHelper.GetMoney ());
		Assert.Equal (2, PrefsHelper.GetLevelStars (0));
		Assert.True (PrefsHelper.IsLevelUnlocked (1));
		Do ("click \"Next level\"");
		Assert.NotNull (GameObject.Find ("level2(Clone)"));

		// From the last of the 36 levels, Next level goes back to scene 0.
		Ride (35, true);
		Do ("trigger " + Bike + " level36(Clone)/checkpoints/finish", "wait 2.1", "click \"Next level\"");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void PauseStopsTheGameAndAdCallbacksGoOn ()
	{
		Ride ();
		Do ("send game OnThrottlePressed true", "wait 0.5", "click Pause");
		float x = BikeAt ().x;
		Do ("wait 1");
		Assert.True (Shown ("dialogPaused"));
		// While paused, a second of waiting leaves x unchanged, and after Resume the bike moves
		// on.
		Assert.Equal (x, BikeAt ().x);
		Do ("click Resume", "wait 1");
		Assert.True (BikeAt ().x > x);
		// On mobile the respawn at one life left waits for the interstitial's callback.
		Crash ();
		Crash ();
		Assert.Equal ("2", Text ("lives"));
		Do ("send game OnInterstitialClosed");
		// Lives drop to 1 only when the interstitial's closed callback comes.
		Assert.Equal ("1", Text ("lives"));
		Get ("dialogAdPaused").SetActive (true);
		Do ("send game OnAdResume");
		Assert.False (Shown ("dialogAdPaused"));
		// OnAdResume closes the ad pause dialog, with the bike back near the start at x 2.
		Assert.InRange (BikeAt ().x, 2, 2.1f);
		Crash ();
		Crash ();
		Assert.False (Shown ("dialogFailed"));
		Do ("send game OnInterstitialNotReady");
		// At 0 lives the failed dialog also waits for the plugin, here OnInterstitialNotReady.
		Assert.True (Shown ("dialogFailed"));
		// A bike made after a pause rides.
		Do ("click dialogFailed/Restart", "send game OnThrottlePressed true", "wait 1");
		Assert.True (BikeAt ().x > 2);
		Do ("click Pause", "click dialogPaused/Menu");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void ProgressMarkersSitByTheirXAndTheSliderFollowsTheBody ()
	{
		Ride ();
		// Coin markers sit at local x -120, -40 and 80 (rounded), and the checkpoint marker at 0.
		Assert.Equal (new[] { -120, -40, 80 }, Engine.Objects.Where (g => g.name == "coinMarker(Clone)").Select (g => (int)Math.Round (g.transform.localPosition.x)));
		Assert.Equal (0, Get ("checkpointMarker(Clone)").transform.localPosition.x, 3);
		Slider progress = Get ("progress").GetComponent<Slider> ();
		Do ("send game OnThrottlePressed true", "wait 2");
		// The slider is the body's x divided by 100, to two decimals.
		Assert.Equal (Get (Bike + "/body").transform.position.x / 100, progress.value, 2);
		Assert.True (progress.value > 0.1f);
	}

	[Fact]
	public void NightModeTurnsTheMainLightOff ()
	{
		Ride ();
		Assert.Equal (1, Get ("light").GetComponent<Light> ().intensity);
		Host.Start ("vehicles", false);
		// Night chosen in the vehicles garage gives light 0 in the level; testNightMode does the
		// same with IS_NIGHT false.
		Do ("click Garage", "click Next", "click Night", "wait 0.6");
		Assert.Equal (0, Get ("light").GetComponent<Light> ().intensity);

		AmbientController.IS_NIGHT = false;
		Loaded<AmbientController> (2).testNightMode = true;
		Engine.Frame ();
		Assert.Equal (0, Get ("light").GetComponent<Light> ().intensity);
	}

	[Fact]
	public void LevelPropsSpinSnapAndDeactivate ()
	{
		Ride ();
		float angle = Get ("coins/coin0").transform.eulerAngles.y;
		Do ("wait 1");
		// Coins turn 60 degrees in one second of game time.
		Assert.Equal (60, Get ("coins/coin0").transform.eulerAngles.y - angle, 2);
		// The rear wheel leaving the snapper fires 70 particles at the snapped object, plays the
		// snap sound, disables the snapper's collider and hides the snapped object.
		Do ("leave " + Level + "/snapper " + Bike + "/rear_wheel");
		ParticleSystem emitter = Get ("snap_emitter").GetComponent<ParticleSystem> ();
		Assert.Equal (70, emitter.particleCount);
		Assert.Equal (Get (Level + "/snapped").transform.position, emitter.transform.position);
		Assert.False (Get (Level + "/snapper").GetComponent<Collider> ().enabled);
		Assert.Contains ("snapper: AudioSource.PlayOneShot(snap)", log);
		Assert.False (Shown (Level + "/snapped"));
		Get ("Canvas/message").SetActive (true);
		// The message is shown first so that Deactivate has something to hide; StopAnimation stops
		// its Animator.
		Do ("send Canvas/message StopAnimation", "send Canvas/message Deactivate");
		Assert.Contains ("message: Animator.StopPlayback", log);
		Assert.False (Shown ("Canvas/message"));
	}

	[Fact]
	public void UiAdapterScalesTheCanvasChildrenByScreenWidth ()
	{
		Screen.width = 640;
		Host.Start ("bikes", false);
		// At 640 px the canvas children scale by 640/1280 = 0.5, while their own children keep 1.
		Assert.Equal (0.5f, Get ("menuStart").transform.localScale.x);
		Assert.Equal (1, Get ("menuStart/Play").transform.localScale.x);
		Screen.width = 400;
		Host.Start ("bikes", false);
		// At 400 px the ratio 0.3125 is multiplied by 1.5, giving 0.46875.
		Assert.Equal (400 / 1280f * 1.5f, Get ("menuStart").transform.localScale.x, 4);
	}

	[Fact]
	public void NativeHandlerCallsThePluginAndLogsOrPassesOnItsErrors ()
	{
		Action[] ads = { NativeHandler.ShowInterstitialAd, NativeHandler.ShowExitInterstitial, () => NativeHandler.GoToUrl ("u"), NativeHandler.ShowMoreApps };
		Action[] account = { NativeHandler.signIn, NativeHandler.signOut, () => NativeHandler.submitScore (10, "b"), () => NativeHandler.showLeaderboard ("b") };
		foreach (Action call in ads.Concat (account))
			call ();
		// Each call with the plugin present gives one log line of class, method and arguments, in
		// call order.
		Assert.Equal (new[] { "showInterstitial()", "showExitInterstitial()", "goToUrl(u)", "goToMoreApps()", "signIn()", "signOut()", "submitScore(10, b)", "showLeaderboard(b)" }
			.Select (m => "com.ixmelix.unity.NativeHandler." + m), log);
		log.Clear ();
		AndroidJavaClass.fault = new InvalidOperationException ("no plugin");
		foreach (Action call in ads)
			call ();
		// When the plugin throws, the ad and link calls log their own name (GoToUrl with its URL)
		// and go on, while the sign-in and leaderboard calls pass the exception out.
		Assert.Equal (new[] { "ShowInterstitialAd", "ShowExitInterstitial", "GoToUrl=u", "ShowMoreApps" }, log);
		foreach (Action call in account)
			Assert.Throws<InvalidOperationException> (call);
	}

	[Fact]
	public void PrefsHaveTheirDefaultsAndAreKeptAcrossRuns ()
	{
		// Empty prefs give money 0, bike 0, level 0 locked with 0 stars, sound and music on,
		// steering 1 and high score 0.
		Assert.Equal (new object[] { 0, 0, false, 0, true, true, 1, 0 }, Prefs ());
		PrefsHelper.SetMoney (500);
		PrefsHelper.AddMoney (100);
		// 500 + 100 - 50 leaves 550.
		PrefsHelper.DeductMoney (50);
		PrefsHelper.SetCurrentBike (2);
		PrefsHelper.UnlockLevel (0);
		PrefsHelper.SetLevelStars (0, 2);
		PrefsHelper.SetSoundOn (false);
		PrefsHelper.SetMusicOn (false);
		PrefsHelper.SetSteeringTypeIndex (0);
		PrefsHelper.SetHighScore (900);
		PrefsHelper.Save ();
		PlayerPrefs.path = prefs;
		Assert.Equal (new object[] { 550, 2, true, 2, false, false, 0, 900 }, Prefs ());
	}

	static object[] Prefs ()
	{
		return new object[] { PrefsHelper.GetMoney (), PrefsHelper.getCurrentBike (), PrefsHelper.IsLevelUnlocked (0), PrefsHelper.GetLevelStars (0),
			PrefsHelper.IsSoundOn (), PrefsHelper.IsMusicOn (), PrefsHelper.GetSteeringTypeIndex (), PrefsHelper.GetHighScore () };
	}

	[Fact]
	public void BakeButtonBuildsTheAtlasAndRebuildsTheCombinedMesh ()
	{
		Host.Start ("meshbaker", false);
		Do ("gui \"Combine textures & build combined mesh\"", "wait 0.1");
		Assert.Matches (@"^Time to bake textures: [0-9.E-]+$", Engine.guiLabels [0]);
		Material first = Get ("meshBaker/CombinedMesh").GetComponent<Renderer> ().sharedMaterial;
		// The atlas is the three sources side by side, 64 + 128 + 192 = 384 wide and 96 high (the
		// tallest), and the sources' renderers end up off.
		Assert.Equal (64 + 128 + 192, first.mainTexture.width);
		Assert.Equal (96, first.mainTexture.height);
		Assert.False (Get ("source0").GetComponent<Renderer> ().enabled);
		Do ("gui \"Combine textures & build combined mesh\"");
		// A second bake reuses the one CombinedMesh child but gives it a new material.
		Assert.Equal (1, Get ("meshBaker").transform.childCount);
		Assert.NotSame (first, Get ("meshBaker/CombinedMesh").GetComponent<Renderer> ().sharedMaterial);
	}

	[Fact]
	public void DemoDescriptionsPrintAndTheMoverSwings ()
	{
		Host.Start ("meshbaker", false);
		Assert.Contains (Engine.guiLabels, l => l.StartsWith ("Mesh Renderer objects have been baked into a skinned mesh."));
		Assert.Contains (Engine.guiLabels, l => l.StartsWith ("This scene creates a combined material"));
		Assert.Contains (Engine.guiLabels, l => l.StartsWith ("This scene is set up to create a combined material"));
		List<Vector3> path = new List<Vector3> ();
		// 400 frames, about 6.7 s at 1/60 s a frame, reach y -5 and 5 while x and z stay at 5.
		for (int i = 0; i < 400; i++) {
			Engine.Frame ();
			path.Add (Get ("mover1").transform.position);
		}
		Assert.InRange (path.Min (p => p.y), -5, -4.99f);
		Assert.InRange (path.Max (p => p.y), 4.99f, 5);
		Assert.All (path, p => Assert.Equal (new Vector2 (5, 5), new Vector2 (p.x, p.z)));
	}
}
