/*
 * Plays the first level of the bus game through scripted commands and checks what it shows and
 * stores: the tutorial and briefing, driving controls, dashboard, bus stops, boarding, completion,
 * each failure, pausing, traffic and radar. Every test starts from the fresh start with no saved
 * progress that Play's constructor gives, so the helpers below replay the menu steps each time.
 * ChooseLevel1 reaches the level, Drive builds on it to get the bus under control, and PullInto
 * and Retry build on Drive. The wait values are tied to the game's fades and delays, and shorter
 * waits leave the checked states not yet reached.
 */
using System;
using BusSimulator;
using UnityEngine;
using Xunit;

public class LevelTests : Play {
	/// <summary>
	/// Camera path that the level's panels sit under; it is joined with a child path for Get and
	/// Active lookups.
	/// </summary>
	const string ui = "UI Root/Camera/";

	/// <summary>
	/// Presses Play, waits 4.1 s for the level list (the menu tests show the loading panel still up
	/// at 3.9 s), then picks Level1 and gives it 0.1 s to load.
	/// </summary>
	static void ChooseLevel1(){
		Run("send SplashScene PlayButtonPress", "wait 4.1", "send SplashScene LevelButtonPress Level1", "wait 0.1");
	}

	/// <summary>
	/// Skips the tutorial with its close button, waits 1.1 s for it to fade, then dismisses the
	/// briefing; no wait follows, so callers wait before they expect motion.
	/// </summary>
	static void Drive(){
		ChooseLevel1();
		Run("send UIManager closeButtonPress", "wait 1.1", "send UIManager MissionBriefingButtonPress");
	}

	/// <summary>
	/// Restarts from the failure panel and dismisses the briefing without closing a tutorial first,
	/// because the first test shows the tutorial stays hidden after a restart once its flag is
	/// stored.
	/// </summary>
	static void Retry(){
		Run("send UIManager RestartButtonPress", "wait 0.1", "send UIManager MissionBriefingButtonPress");
	}

	/// <summary>
	/// Drives forward for 2 s, reports entering the stop's Front and Back triggers, then releases
	/// and brakes for 2 s; the stop test shows that halting inside the triggers while facing the
	/// stop is what gives the BusStop state.
	/// </summary>
	static void PullInto(string stop){
		Run("send EventHandler ForwardButtonPress", "wait 2", "enter " + stop + "/Front", "enter " + stop + "/Back",
			"send EventHandler ForwardButtonReleased", "send EventHandler BrakeButtonPress", "wait 2");
	}

	/// <summary>
	/// Reads the reason label on the LevelFailed panel, so it only has meaning after a failure.
	/// </summary>
	static string Reason(){
		return Get<UILabel>(ui + "LevelFailed/Texture/ReferenceLabel").text;
	}

	[Fact]
	public void TutorialPagesLeadToTheBriefingOnlyTheFirstTime(){
		ChooseLevel1();
		Run("wait 1");
		// Page one is fully shown after 1 s, while page two's Next stays disabled until that page
		// is reached.
		Assert.Equal(1, Alpha("Tutorial1"), 3);
		Assert.False(Get<UIButton>(ui + "Tutorial2/Texture/Next").enabled);
		// Each Next is followed by 2.1 s so the page fade ends before the next page is checked.
		Run("send UIManager firstNextButtonPress", "wait 2.1");
		Assert.Equal(0, Alpha("Tutorial1"));
		Assert.Equal(1, Alpha("Tutorial2"));
		Assert.True(Get<UIButton>(ui + "Tutorial2/Texture/Next").enabled);
		Run("send UIManager secondNextButtonPress", "wait 2.1");
		Assert.Equal(1, Alpha("Tutorial3"));
		Run("send UIManager thirdNextButtonPress", "wait 0.9");
		// The third Next stores the tutorial flag; 0.9 s later the briefing text is complete, with
		// typing off, and 0.2 s after that the briefing panel is springing into place.
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialReference"));
		Assert.True(Get<TypewriterEffect>("Mission").enabled == false && Get<UILabel>("Mission").text.StartsWith("Pick up"));
		Run("wait 0.2");
		Assert.True(Get<SpringPanel>("MissionBriefing").enabled);
		// After a restart the tutorial stays hidden and the briefing sits at the origin, so the
		// stored flag skips the tutorial on later plays.
		Run("send UIManager RestartButtonPress", "wait 1.1");
		Assert.Equal(0, Alpha("Tutorial1"));
		Assert.Equal(Vector3.zero, Host.Find("MissionBriefing").transform.localPosition);
	}

	[Fact]
	public void CloseSkipsTheTutorialFromAnyPage(){
		ChooseLevel1();
		// Close on page two fades that page, disables its Close, starts the briefing typing and
		// stores the flag, just as finishing the pages does.
		Run("send UIManager firstNextButtonPress", "wait 2", "send UIManager closeButtonPress", "wait 1.1");
		Assert.Equal(0, Alpha("Tutorial2"));
		Assert.False(Get<UIButton>(ui + "Tutorial2/Texture/Close").enabled);
		Assert.True(Get<TypewriterEffect>("Mission").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialReference"));
	}

	[Fact]
	public void TheBriefingTypesItsTextAndItsButtonsStartDriving(){
		// With the flag set first, the briefing types at once: after 0.5 s only 1 to 20 characters
		// show and the typing sound plays.
		PlayerPrefs.SetInt("TutorialReference", 1);
		ChooseLevel1();
		Run("wait 0.5");
		string typed = Get<UILabel>("Mission").text;
		Assert.InRange(typed.Length, 1, 20);
		Assert.True(Get<AudioSource>("TypeSoundEffect").isPlaying);
		Assert.False(Active(ui + "GameUI/Controls"));
		// The after-briefing button stops the sound at once, but play only turns InGame between
		// 1.4 s and 1.6 s later, when the controls, bars, pause button and radar come on.
		Run("send UIManager AfterBriefingButtonPress", "wait 1.4");
		Assert.False(Get<AudioSource>("TypeSoundEffect").isPlaying);
		Assert.NotEqual(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Run("wait 0.2");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Assert.True(Active(ui + "GameUI/Controls") && Active(ui + "GameUI/Handle") && Active(ui + "Panel/PauseButton"));
		Assert.True(Active(ui + "Panel/TimeBar") && Active(ui + "Panel/HealthBar"));
		Assert.True(Get<RadarSystem>("Bus").enabled);
		// Two more seconds move the briefing panel up to y = 1000.
		Run("wait 2");
		Assert.Equal(1000, Host.Find("MissionBriefing").transform.localPosition.y, 1);
	}

	[Fact]
	public void DrivingButtonsReachTheBus(){
		Drive();
		// One second of forward drive must give more than 3 along z, and braking then stops the
		// bus completely within a second.
		Run("send EventHandler ForwardButtonPress", "wait 1");
		Assert.True(Get<Rigidbody>("Bus").velocity.z > 3);
		Run("send EventHandler ForwardButtonReleased", "send EventHandler BrakeButtonPress", "wait 1");
		Assert.Equal(0, Get<Rigidbody>("Bus").velocity.magnitude);
		// The gear button switches to sprite M_2, after which forward drives along negative z; a
		// second press returns to M_1. The camera button is checked only through the console line
		// that Play captures in log.
		Run("send EventHandler GearButtonPress");
		Assert.Equal("M_2", Get<UIButton>("Gear").normalSprite);
		Run("send EventHandler BrakeButtonReleased", "send EventHandler ForwardButtonPress", "wait 1");
		Assert.True(Get<Rigidbody>("Bus").velocity.z < -3);
		Run("send EventHandler GearButtonPress", "send EventHandler CameraButtonPress");
		Assert.Equal("M_1", Get<UIButton>("Gear").normalSprite);
		Assert.Contains("Camera view 1", log.ToString());
	}

	[Fact]
	public void TheDashboardFollowsTimeSpeedAndHits(){
		ChooseLevel1();
		// Before the tutorial is closed the clock already reads 01:30:00 and the needle sits at
		// 140 degrees.
		Run("wait 7");
		Assert.Equal("01:30:00", Get<UILabel>("TimeLabel").text);
		Assert.Equal(140, Host.Find("Needle").transform.eulerAngles.z, 0);
		Run("send UIManager closeButtonPress", "wait 1.1", "send UIManager MissionBriefingButtonPress", "wait 1.5");
		// The label reads minutes:seconds:hundredths, so 01:28:50 gives 1*60 + 28 + 50/100 = 88.5;
		// reaching that 1.5 s after the briefing press shows the 90 s countdown runs once the
		// briefing is dismissed.
		string[] clock = Get<UILabel>("TimeLabel").text.Split(':');
		Assert.Equal(88.5, int.Parse(clock[0]) * 60 + int.Parse(clock[1]) + int.Parse(clock[2]) / 100.0, 1);
		Assert.Equal(1, Get<UISlider>("FuelBar").value);
		// Five seconds at full throttle leave fuel between 0.8 and 0.95 and bring the needle down
		// to 100–125 degrees.
		Run("send EventHandler ForwardButtonPress", "wait 5");
		Assert.InRange(Get<UISlider>("FuelBar").value, 0.8f, 0.95f);
		Assert.InRange(Host.Find("Needle").transform.eulerAngles.z, 100, 125);
		// A hit of force 30 leaves health at 1 − 30/100 = 0.7; force 100 fails the level in the
		// failure test.
		Run("send GameManager HitColliderForce 30");
		Assert.Equal(0.7f, Get<UISlider>("HealthBar").value, 3);
	}

	[Fact]
	public void TheBusReachesABlinkingStopOnlyWhenStillAndFacingIt(){
		Drive();
		// The stop's alpha changes within 0.1 s, so it blinks, and only Stop1 is active at first.
		float blink = Host.Find("Stop1").renderer.material.color.a;
		Run("wait 0.1");
		Assert.NotEqual(blink, Host.Find("Stop1").renderer.material.color.a);
		Assert.False(Active("Stop2"));
		// Passing through both triggers while moving keeps InGame, and so does halting inside them
		// while turned 90 degrees.
		Run("send EventHandler ForwardButtonPress", "wait 1", "enter Stop1/Front", "enter Stop1/Back", "wait 1");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Host.Find("Bus").transform.rotation = Quaternion.Euler(0, 90, 0);
		Run("send EventHandler ForwardButtonReleased", "send EventHandler BrakeButtonPress", "wait 2");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		// After leaving Back and turning back to 5 degrees the state is still InGame; the arrival
		// only registers when Back is entered again.
		Run("exit Stop1/Back");
		Host.Find("Bus").transform.rotation = Quaternion.Euler(0, 5, 0);
		Run("wait 0.1");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Run("enter Stop1/Back", "wait 0.1");
		// Arriving hides the driving controls and main camera and shows the station camera and the
		// open-door button.
		Assert.Equal(GlobalScript.GameState.BusStop, GlobalScript.gameState);
		Assert.False(Active(ui + "GameUI/Controls") || Active("Main Camera"));
		Assert.True(Active("StationCamera1") && Active(ui + "GameUI/OpenDoor"));
	}

	[Fact]
	public void PassengersBoardAndClosingDrivesOnToTheNextStop(){
		Drive();
		PullInto("Stop1");
		// Opening the door starts the passengers moving; after 0.5 s the first is between x 0.5
		// and 5.
		Run("send GameManager OpenDoorButtonPress", "wait 0.5");
		Assert.InRange(Host.Find("Passanger1").transform.position.x, 0.5f, 5);
		// CloseDoor appears only after both passengers have collided, so Stop1 needs two.
		Run("collide Passanger1", "wait 0.1");
		Assert.False(Active(ui + "GameUI/CloseDoor"));
		Run("collide Passanger2", "wait 0.1");
		Assert.True(Active(ui + "GameUI/CloseDoor"));
		// Closing returns straight to driving with Stop2 active and Stop1 and its camera off.
		Run("send GameManager CloseDoorButtonPress");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Assert.True(Active("Stop2") && Active(ui + "GameUI/Controls") && Active("Main Camera"));
		Assert.False(Active("Stop1") || Active("StationCamera1"));
	}

	[Fact]
	public void TheLastStopCompletesTheLevelAndUnlocksTheNext(){
		Drive();
		PullInto("Stop1");
		// Stop1 takes two passengers and Stop2 one; 2 s after the last door closes the success
		// panel is in place, the saved maximum is 2 and sound is muted.
		Run("send GameManager OpenDoorButtonPress", "collide Passanger1", "collide Passanger2", "wait 0.1", "send GameManager CloseDoorButtonPress");
		PullInto("Stop2");
		Run("send GameManager OpenDoorButtonPress", "collide Passanger3", "wait 0.1", "send GameManager CloseDoorButtonPress", "wait 2");
		Assert.Equal(Vector3.zero, Host.Find("LevelSuccess").transform.localPosition);
		Assert.Equal(2, GlobalScript.GetMaxLevelNo());
		Assert.Equal(0, AudioListener.volume);
		// Next loads Level2 with sound back on; Main Menu from its pause menu returns to Splash
		// with time running, and Level2's button is no longer locked.
		Run("send UIManager NextButtonPress", "wait 0.3");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(1, AudioListener.volume);
		Run("send UIManager PauseButtonPress", "send UIManager MainMenuButtonPress", "wait 0.1");
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual("Lock", Get<UISprite>("Level2").spriteName);
	}

	[Fact]
	public void RunningOutOfTimeFailsTheLevelAndFreezesIt(){
		Drive();
		// The clock runs out between 89.9 s and 90.1 s after the briefing, and 2 more seconds let
		// the failure panel arrive.
		Run("wait 89.9");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Run("wait 0.2", "wait 2");
		Assert.Equal("Time Out.", Reason());
		Assert.Equal(Vector3.zero, Host.Find("LevelFailed").transform.localPosition);
		// Failing hides the game UI, panel and TouchWheel, stops time and sets the state to other;
		// Restart reloads Level1 and starts time again.
		Assert.False(Active(ui + "GameUI") || Active(ui + "Panel") || Active("TouchWheel"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(GlobalScript.GameState.other, GlobalScript.gameState);
		Run("send UIManager RestartButtonPress", "wait 0.1");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EachFailureShowsItsReasonAndTheLastCheckWins(){
		Drive();
		Run("send GameManager HitColliderForce 100", "wait 0.1");
		Assert.Equal("Be careful", Reason());
		Retry();
		// When two failures come before the panel shows, the later reason is displayed: a hit
		// human replaces a crash, and an animal replaces a human.
		Run("send GameManager HitColliderForce 100", "send GameManager HitMan", "wait 0.1");
		Assert.Equal("Your Bus Hitted Human.", Reason());
		Retry();
		Run("send GameManager HitMan", "send GameManager HitAnimal", "wait 0.1");
		Assert.Equal("Your Bus Hitted Animal.", Reason());
		Retry();
		// Holding forward for 29 s empties the tank before the 90 s clock runs out.
		Run("send EventHandler ForwardButtonPress", "wait 29");
		Assert.Equal("Fuel tank is empty", Reason());
	}

	[Fact]
	public void AHitWhileBoardingIsIgnored(){
		Drive();
		PullInto("Stop1");
		// Hits sent while the door is open leave the level running, and boarding then finishes as
		// usual.
		Run("send GameManager OpenDoorButtonPress", "send GameManager HitMan", "send GameManager HitAnimal");
		Run("collide Passanger1", "collide Passanger2", "wait 0.1", "send GameManager CloseDoorButtonPress", "wait 0.1");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
	}

	[Fact]
	public void PauseStopsTimeAndSoundUntilResumed(){
		Drive();
		// Pause mutes sound, shows the Pause panel and hides the controls; Escape resumes time and
		// volume and the clock moves again, a second Escape pauses (time scale 0), and Resume
		// brings the controls back.
		Run("send UIManager PauseButtonPress", "wait 2");
		Assert.Equal(GlobalScript.GameState.PauseMenu, GlobalScript.gameState);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(Vector3.zero, Host.Find("Pause").transform.localPosition);
		Assert.False(Active(ui + "GameUI/Controls"));
		string clock = Get<UILabel>("TimeLabel").text;
		Run("key Escape", "wait 0.1");
		Assert.Equal(GlobalScript.GameState.InGame, GlobalScript.gameState);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.NotEqual(clock, Get<UILabel>("TimeLabel").text);
		Run("key Escape");
		Assert.Equal(0, Time.timeScale);
		Run("send UIManager ResumeButtonPress");
		Assert.True(Active(ui + "GameUI/Controls"));
	}

	[Fact]
	public void TrafficComesOnOneSecondAfterTheStart(){
		// The traffic spawner is still off 0.8 s after the level is chosen and is on by 1 s.
		ChooseLevel1();
		Run("wait 0.8");
		Assert.False(Active("TrafficSpawner"));
		Run("wait 0.2");
		Assert.True(Active("TrafficSpawner"));
	}

	[Fact]
	public void TheRadarArrowTurnsWithTheBus(){
		Drive();
		// After a 0.02 s wait the radar arrow's yaw matches the bus's 45 degrees to three
		// decimals.
		Host.Find("Bus").transform.rotation = Quaternion.Euler(0, 45, 0);
		Run("wait 0.02");
		Assert.Equal(45, Host.Find("RadarArrow").transform.eulerAngles.y, 3);
	}

	[Fact]
	public void ProgressAndTheTutorialFlagSurviveARestart(){
		// Two separate program runs share one temporary folder, so the second can only see what
		// the first stored. The second run's max=2, blank lock sprite and hidden tutorial show
		// that progress and the tutorial flag were kept.
		string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
		RunProgram(folder, "send SplashScene LevelButtonPress Level1", "wait 0.1", "send UIManager closeButtonPress", "wait 1.2",
			"send UIManager MissionBriefingButtonPress", "send GameManager CloseDoorButtonPress", "send GameManager CloseDoorButtonPress");
		string output = RunProgram(folder, "show Level2", "send SplashScene LevelButtonPress Level1", "wait 1.1", "show Tutorial1");
		Assert.Contains("max=2", output);
		Assert.Contains("UISprite spriteName= ", output);
		Assert.Contains("TweenAlpha from=1 to=1 value=0 duration=1 enabled=False", output);
	}
}
