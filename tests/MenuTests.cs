/*
 * Checks the splash menu from a fresh start: the banner, the sound toggle, the level locks, the
 * Play and Back flow through the loading panel, the Escape quit dialog, the store links, and how
 * level buttons load scenes. Buttons are named by the levels prefix plus one digit, and digit 0
 * stands for level 10. Tests that store a maximum call Host.Start again so the menu reads it.
 */
using BusSimulator;
using UnityEngine;
using Xunit;

public class MenuTests : Play {
	const string levels = "UI Root/Camera/LevelSelect/Level";

	[Fact]
	public void StartShowsTheMenuWithSoundLocksAndBanner(){
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.Equal("Sound_1", Get<UISprite>("Sound").spriteName);
		Assert.NotEqual("Lock", Get<UISprite>(levels + "1").spriteName);
		Assert.Equal("Lock", Get<UIButton>(levels + "2").normalSprite);
		Assert.Contains("showAdmobBanner", log.ToString());
	}

	[Fact]
	public void LocksEveryButtonAboveTheSavedMaximum(){
		// With a saved maximum of 3, button 3 is open and every higher one shows the lock,
		// including 0 for level 10.
		PlayerPrefs.SetInt("MaxLevelNo", 3);
		Host.Start();
		Assert.NotEqual("Lock", Get<UISprite>(levels + "3").spriteName);
		foreach(string level in new[] { "4", "6", "9", "0" }){
			Assert.Equal("Lock", Get<UISprite>(levels + level).spriteName);
		}
	}

	[Fact]
	public void SoundTogglesSpriteAndVolumeAndALevelKeepsItOff(){
		// Each press flips both sprite and volume, and a level chosen with sound off keeps the
		// volume at 0 after loading.
		Run("send SplashScene SoundButtonPress");
		Assert.Equal("Sound_2", Get<UIButton>("Sound").normalSprite);
		Assert.Equal(0, AudioListener.volume);
		Run("send SplashScene SoundButtonPress");
		Assert.Equal("Sound_1", Get<UISprite>("Sound").spriteName);
		Assert.Equal(1, AudioListener.volume);
		Run("send SplashScene SoundButtonPress", "send SplashScene LevelButtonPress Level1", "wait 0.5");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void PlayOpensLevelSelectAfterTheLoadingPanelAndBackReturns(){
		// Escape at 3.9 s, while the loading panel is still up in state other, does not stop level
		// select from opening by 4.1 s, with the main menu dimmed to 0.2.
		Run("send SplashScene PlayButtonPress", "wait 3.9", "key Escape");
		Assert.True(Active("UI Root/Camera/Loading"));
		Assert.Equal(GlobalScript.GameState.other, GlobalScript.gameState);
		Run("wait 0.2");
		Assert.False(Active("UI Root/Camera/Loading"));
		Assert.Equal(GlobalScript.GameState.LevelSelectMenu, GlobalScript.gameState);
		Assert.Equal(0.2f, Alpha("MainMenu"), 3);
		Assert.Equal(1, Alpha("LevelSelect"));
		Assert.True(Get<UIButton>(levels + "1").enabled);
		// Two Escapes and 4.1 s return to the main menu with the level buttons disabled, and the
		// Back button ends the same way.
		Run("key Escape", "key Escape", "wait 4.1");
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.Equal(0, Alpha("LevelSelect"));
		Assert.False(Get<UIButton>(levels + "1").enabled);
		Run("send SplashScene PlayButtonPress", "wait 4.1", "send SplashScene BackButtonPress", "wait 4.1");
		Assert.Equal(1, Alpha("MainMenu"));
	}

	[Fact]
	public void EscapeOpensAndClosesTheQuitDialogAgainAndAgain(){
		// Each Escape toggles the quit dialog; after No, one Escape reopens it, and only Yes
		// quits.
		Run("key Escape", "wait 1.1");
		Assert.Equal(GlobalScript.GameState.QuitMenu, GlobalScript.gameState);
		Assert.Equal(1, Alpha("ExitMenu"));
		Assert.True(Get<UIButton>("Yes").enabled);
		Run("key Escape", "wait 1.1");
		Assert.Equal(GlobalScript.GameState.MainMenu, GlobalScript.gameState);
		Assert.Equal(0, Alpha("ExitMenu"));
		Run("key Escape");
		Assert.Equal(GlobalScript.GameState.QuitMenu, GlobalScript.gameState);
		Run("send SplashScene QuitNoButtonPress", "key Escape");
		Assert.Equal(GlobalScript.GameState.QuitMenu, GlobalScript.gameState);
		Assert.False(Application.hasQuit);
		Run("send SplashScene QuitYesButtonPress");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void StoreLinksOpenTheirAddresses(){
		// Each button must log an OpenURL line for its own address.
		Run("send SplashScene MoreButtonPress", "send SplashScene RateButtonPress", "send SplashScene PrivacyBtn");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", log.ToString());
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.subway.city.bus.simulator", log.ToString());
		Assert.Contains("OpenURL http://www.studio.example/privacy-policy/", log.ToString());
	}

	[Fact]
	public void AnOpenLevelLoadsThroughTheLoadingSceneAndALockedOneDoesNothing(){
		// Locked Level2 leaves the scene and current level unchanged, while Level1 passes through
		// LoadingScene and hides the banner.
		Run("send SplashScene PlayButtonPress", "wait 4.1", "send SplashScene LevelButtonPress Level2", "wait 0.1");
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.Equal(0, GlobalScript.currentLevel);
		Run("send SplashScene LevelButtonPress Level1", "wait 0.02");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Contains("hideAdmobBanner", log.ToString());
		Run("wait 0.02");
		// 0.02 s later scene index 3 is loaded, the saved maximum stays 1 and, after 0.3 s more,
		// volume is full.
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1, GlobalScript.GetMaxLevelNo());
		Run("wait 0.3");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void ButtonLevel0IsLevel10(){
		// Level0 sets current level 10 and loads Level10 at index 12, two above its number, as
		// Level1 is at index 3.
		PlayerPrefs.SetInt("MaxLevelNo", 10);
		Host.Start();
		Run("send SplashScene LevelButtonPress Level0", "wait 0.1");
		Assert.Equal(10, GlobalScript.currentLevel);
		Assert.Equal("Level10", Application.loadedLevelName);
		Assert.Equal(12, Application.loadedLevel);
	}
}
