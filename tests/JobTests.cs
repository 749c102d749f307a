// One test a job of shared/JOBS.md, played through the host's scenes with a player's input,
// then the rules the jobs rest on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from Host.Start and drives the game only through Host.Run lines. It then checks
/// the printed log, the scene's objects and the static engine state. Test parallelization is
/// disabled for the assembly because all of that state is static and shared.
/// </summary>
public class JobTests {
	/// <summary>
	/// Collects everything printed from construction on, so a test can also check what the
	/// constructor's menu load printed.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public JobTests() {
		Console.SetOut(log);
		// Error output lands here too, so Debug.Log lines, such as the Android java calls, can be
		// asserted.
		Console.SetError(log);
		// Every test begins on the menu, scene 1, with its startup output already in the log.
		Host.Start();
	}

	/// <summary>Plays the lines; returns what they printed.</summary>
	string Play(params string[] lines) {
		// Remembers the log length so only the output of these lines is returned.
		int from = log.ToString().Length;
		foreach (var l in lines) Host.Run(l);
		return log.ToString().Substring(from);
	}

	/// <summary>
	/// An unknown name throws KeyNotFoundException, which fails the test.
	/// </summary>
	static GameObject O(string name) { return Host.Find(name); }
	/// <summary>
	/// Uses activeSelf, so a button inside a hidden dialog reads as shown.
	/// </summary>
	static bool Shown(string name) { return O(name).activeSelf; }

	/// <summary>
	/// StartMissionPlaysTheSceneThenGivesControl checks that 1 + 7 seconds after startMision are
	/// enough for control to reach the player.
	/// </summary>
	void Mission() { Play("load 3", "wait 5", "click startMision", "wait 8"); }
	/// <summary>
	/// Forward at speed 5 moves 0.1 a frame. The unit-box excavator first overlaps the parking
	/// trigger at z 10 just past z 9, where the trigger brakes it.
	/// </summary>
	void Parked() { Mission(); Play("axis Vertical 1", "wait 3"); }

	[Fact]
	public void MenuAdsLoadInAwakeAndTheEndAdShowsWhenTheMenuComesBack() {
		// The four ad lines must come in this order from the constructor's menu load. Carriage
		// returns are dropped so the check holds with Windows line ends.
		Assert.Contains("ad: init banner banner BOTTOM_CENTER\nad: load interstitial-end\nad: load interstitial-exit\nad: show banner", log.ToString().Replace("\r", ""));
		Assert.DoesNotContain("ad: show interstitial-end", log.ToString());
		// Only going to the shop and back to the menu shows the end ad.
		Assert.Contains("ad: show interstitial-end", Play("click play", "load 1"));
	}

	[Fact]
	public void PlayLoadsTheShop() {
		Play("click play");
		Assert.True(mainmenu.IsBack);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void EscapeOpensTheExitDialogNoClosesItYesQuits() {
		Assert.Contains("ad: show interstitial-exit", Play("key escape"));
		// The exit dialog hides the three menu buttons while it is open.
		Assert.True(Shown("dialogexit"));
		Assert.False(Shown("feedback") || Shown("play") || Shown("moreapps"));
		Play("click no");
		Assert.False(Shown("dialogexit"));
		Assert.True(Shown("feedback") && Shown("play") && Shown("moreapps"));
		// The dialog is closed, so yes is inactive and the raycast misses it; nothing quits.
		Play("click yes");
		Assert.False(Application.quit);
		Play("key escape", "click yes");
		Assert.True(Application.quit);
	}

	[Fact]
	public void LinksOpenTheStoreAndAFeedbackMail() {
		Assert.Contains("open " + AGameUtils.moreAppsUrl, Play("click moreapps"));
		Assert.Contains("open mailto:", Play("click feedback"));
	}

	[Fact]
	public void ShowcaseTurns18DegreesASecond() {
		float y = O("excavator").transform.eulerAngles.y;
		Play("wait 1");
		// Fifty frames of 0.02 s must add 18 degrees, to 2 decimal places.
		Assert.Equal(18, O("excavator").transform.eulerAngles.y - y, 2);
	}

	[Fact]
	public void ShopShowsCashAndBrowsesTwoVehiclesWithoutGoingPastEitherEnd() {
		// The cash pref is set before the load, so the shop finds 7000 when it starts.
		Play("pref Cash 7000", "load 2");
		Assert.Equal("7000$", O("cash").GetComponent<TextMesh>().text);
		Assert.Equal("0$", O("price").GetComponent<TextMesh>().text);
		Assert.False(Shown("buy") || Shown("red"));
		// Two lefts from the start reach the red vehicle: choice 2, price 5000, buy shown and the
		// selection flag set.
		Play("click left", "click left");
		Assert.Equal("5000$", O("price").GetComponent<TextMesh>().text);
		Assert.True(Shown("red") && Shown("buy") && !Shown("yellow") && excavatorselectionscript.selection);
		Assert.Equal(2, PlayerPrefs.GetInt("choice"));
		Play("click right");
		Assert.True(Shown("yellow") && !Shown("red") && !excavatorselectionscript.selection);
		Assert.Equal(1, PlayerPrefs.GetInt("choice"));
		// Red shows again only if the extra right stayed on yellow, so this checks the right-hand
		// end.
		Play("click right", "click left");
		Assert.True(Shown("red"));
	}

	[Fact]
	public void BuyingTheRedVehicleNeeds5000() {
		// 4000 is short of the 5000 price, so the cash dialog opens and the truck stays unbought.
		Play("pref Cash 4000", "load 2", "click left", "click buy");
		Assert.True(Shown("cashdialog"));
		Assert.Equal(0, PlayerPrefs.GetInt("redtruckstatus"));
		// With 6000, the second buy succeeds and leaves 1000 in both the pref and the cash text.
		Play("click okbutton", "pref Cash 6000", "click buy");
		Assert.False(Shown("cashdialog"));
		Assert.Equal(1, PlayerPrefs.GetInt("redtruckstatus"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
		Assert.Equal("1000$", O("cash").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void SelectGoesOnAndAndroidBackGoesBack() {
		Play("load 2", "click select");
		Assert.Equal(3, Application.loadedLevel);
		// Loading the shop on Android must log the java exit-dialog call through Debug.Log.
		Assert.Contains("MainActivity.instance.CreateExitDialog", Play("platform Android", "load 2"));
		Play("key escape");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ReturnSwapsMaterial44() {
		Play("load 2");
		var shop = O("MainCamera").GetComponent<excavatorselectionscript>();
		Play("key return");
		// Assert.Same checks that the very material object was swapped in, not an equal one.
		Assert.Same(shop.mat2, shop.materials[44]);
		Play("key return");
		Assert.Same(shop.mat1, shop.materials[44]);
	}

	[Fact]
	public void TheLevelColoursThePickedVehicle() {
		Play("load 3");
		// With no choice pref, material 4 is blue; picking red in the shop makes the next level's
		// vehicle red.
		Assert.Equal(Color.blue, O("excavator").renderer.materials[4].color);
		Play("load 2", "click left", "click select");
		Assert.Equal(Color.red, O("excavator").renderer.materials[4].color);
	}

	[Fact]
	public void TimerCountsDownAndTimesUpOnce() {
		Play("load 3");
		Assert.Equal("179/180", O("timer").GetComponent<TextMesh>().text);
		// Shortens the limit so "wait 0.1" (5 frames) runs it out.
		O("MainCamera").GetComponent<TimeController>().timeToCompleteLevel = 0.05f;
		Play("wait 0.1");
		Assert.True(Shown("timesupdialog"));
		Assert.Equal(0, Time.timeScale);
		// With the dialog hidden and time restored, a further wait must not show it again, so
		// times-up fires once.
		O("timesupdialog").SetActive(false);
		Time.timeScale = 1;
		Play("wait 0.1");
		Assert.False(Shown("timesupdialog"));
	}

	[Fact]
	public void PauseStopsTheGameAndResumeGoesOn() {
		Play("load 3");
		Assert.Contains("ad: show banner", Play("click pause"));
		Assert.True(Shown("pausedialog") && TimeController.isGamePaused);
		// The timer must hold at 179 through a paused wait.
		Play("wait 2");
		Assert.Equal("179/180", O("timer").GetComponent<TextMesh>().text);
		Play("click resume", "wait 2");
		Assert.False(Shown("pausedialog"));
		Assert.Equal(1, Time.timeScale);
		// Two seconds after resume take the timer from 179 to 177.
		Assert.Equal("177/180", O("timer").GetComponent<TextMesh>().text);
	}

	[Theory]
	[InlineData(3, "RigMan", true)]
	[InlineData(4, "kidboy", false)]
	[InlineData(5, "robber2", false)]
	[InlineData(6, "blast2", true)]
	[InlineData(7, "bar", false)]
	public void EachIntroEndsWithTheMissionDialog(int level, string name, bool shown) {
		// Ten seconds must cover each level's intro, after which the named object is shown or
		// hidden as listed.
		Play("load " + level, "wait 10");
		Assert.Equal(shown, Shown(name));
		Assert.True(Shown("MissionDialog"));
	}

	[Fact]
	public void StartMissionPlaysTheSceneThenGivesControl() {
		Play("load 3", "wait 5", "click startMision", "wait 1");
		Assert.False(Shown("MissionDialog"));
		Assert.Equal("MurderCase", O("MainCamera").GetComponent<CameraFollow>().target.name);
		Play("wait 7");
		Assert.False(Shown("redCar"));
		Assert.True(O("excavator").GetComponent<CarController>().enabled && O("excavator").GetComponent<Rotation>().enabled && O("excavator").GetComponent<Detection2>().enabled);
		Assert.True(Shown("gamecontrol") && Shown("arrow") && Shown("parkingPoint"));
		Assert.Equal("excavator", O("MainCamera").GetComponent<CameraFollow>().target.name);
	}

	[Fact]
	public void InputDrivesAndTurnsTheVehicleAndBrakesStopIt() {
		Mission();
		Play("axis Vertical -1", "axis Horizontal 1", "wait 1");
		var t = O("excavator").transform;
		// Reversing at speed 5 for 1 s gives z near -5, and turning at 60 per second gives y near
		// 60. The bounds are loose because the heading changes while it drives.
		Assert.True(t.position.z < -2 && t.eulerAngles.y > 50);
		float spin = O("excavatortyre").transform.eulerAngles.x;
		// The message goes to the camera's scripts; after it, the tyre must stop spinning and the
		// dumper stay still.
		Play("send MainCamera ApplyBreaks", "wait 1");
		Assert.True(CarController.apply_brakes);
		Assert.Equal(spin, O("excavatortyre").transform.eulerAngles.x);
		Assert.Equal(Vector3.zero, O("dumper").rigidbody.velocity);
	}

	[Fact]
	public void ParkingStopsTheVehicleAndShowsTheDigger() {
		Parked();
		// The excavator must stop just past z 9, where it first overlapped the trigger.
		Assert.InRange(O("excavator").transform.position.z, 8.9f, 9.1f);
		Assert.False(Shown("arrow") || Shown("parkingPoint"));
		Assert.True(Shown("digger"));
	}

	[Fact]
	public void TheDiggerIconShowsTheControls() {
		Parked();
		Play("click digger");
		Assert.False(Shown("digger"));
		Assert.True(Shown("destination") && Shown("pizzaboy") && Shown("controls"));
		Assert.Equal("body", O("MainCamera").GetComponent<CameraFollow>().target.name);
	}

	[Fact]
	public void DiggingHandsControlToTheDumper() {
		Parked();
		// The axis goes back to 0 so the parked excavator does not drive on while digging.
		Play("axis Vertical 0", "click digger", "click joystick", "wait 1");
		Assert.Equal("Take 001", O("excavator").animation.playing);
		Assert.NotEqual(0, O("body").transform.eulerAngles.y);
		Play("wait 2");
		Assert.True(Shown("sand") && Shown("dumperArrow") && !Shown("joystick"));
		Assert.Equal("dumper", O("MainCamera").GetComponent<CameraFollow>().target.name);
		Assert.False(O("excavator").GetComponent<CarController>().enabled || O("dumper").rigidbody.isKinematic);
		Assert.True(O("dumper").GetComponent<CarController>().enabled && O("dumper").GetComponent<Rotation>().enabled);
	}

	[Fact]
	public void ADigShortOfThePicksAsksToFillAgain() {
		Parked();
		Play("click digger");
		// Raising the picks needed makes one dig fall short.
		O("excavator").GetComponent<excavatormovement>().howManyTimesPick = 2;
		Play("click joystick", "wait 3");
		Assert.True(Shown("fillagain") && Shown("joystick"));
		Assert.False(Shown("dumperArrow"));
	}

	[Fact]
	public void TheDumperAtTheDestinationCompletesTheLevel() {
		Parked();
		Play("click digger", "click joystick", "wait 5");
		Assert.True(TimeController.levelCompl && Shown("completedialog"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ALogOnTheGroundFailsAndMenuGoesBack() {
		// On the ground, the log must not fail the level within 0.4 s but must by 0.6 s.
		Play("load 3", "move log 20 0 0", "wait 0.4");
		Assert.False(Shown("faileddialog"));
		Play("wait 0.2");
		Assert.True(Shown("faileddialog"));
		Assert.Equal(0, Time.timeScale);
		Play("click menu");
		Assert.Equal(1, Application.loadedLevel);
		// The menu button restores time scale 1 before loading scene 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void OnlyTheChosenExcavatorStays() {
		Play("pref choice 1", "load 3");
		var vc = O("MainCamera").GetComponent<VehicleController>();
		// Choice 1 puts the player into slot 1 of exc; the decoy in slot 0 must end up hidden.
		Assert.True(vc.exc[1].activeSelf && vc.exc[1].tag == "Player");
		Assert.False(vc.exc[0].activeSelf);
		Assert.True(O("MainCamera").GetComponent<AudioListener>().enabled);
	}

	[Fact]
	public void PropsMoveShowAndPlay() {
		Play("load 3", "wait 1");
		// After 1 s the enemy must be about one unit along toward the target at x 33, and must
		// reach it by 6 s.
		Assert.Equal(31, O("enemy").transform.position.x, 1);
		Play("click water", "wait 5");
		Assert.Equal(33, O("enemy").transform.position.x);
		Assert.True(Shown("waterfall"));
		// The accident sound must play exactly once.
		Assert.Equal(1, O("soundaccident").audio.plays);
	}

	[Fact]
	public void UtilsMapTheLayoutAndSeeBack() {
		Screen.width = 1280;
		Screen.height = 720;
		// The expected values equal 400 × 1280 / 800 and 240 × 720 / 480, against the stub's
		// default 800 by 480 screen.
		Assert.Equal(640, Utils.percX(400));
		Assert.Equal(640, Utils.getX(400));
		Assert.Equal(360, Utils.percY(240));
		Assert.Equal(360, Utils.getY(240));
		// The back key is read as the lower-case escape key name.
		Input.down.Add("escape");
		Assert.True(new Utils().isBackKeyPressed());
		Input.down.Clear();
		Assert.False(new Utils().isBackKeyPressed());
	}
}
