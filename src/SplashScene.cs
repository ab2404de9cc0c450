/*
 * Runs the main menu scene. It applies the sound setting, locks level buttons above the saved
 * maximum, and moves between the main, exit and level-select panels by fading them with
 * TweenAlpha. Only the buttons of the panel in front are enabled. GlobalScript.gameState records
 * the active panel so that Escape can step back. Choosing an unlocked level stores it in
 * GlobalScript.currentLevel and loads the loading scene, which then opens that level.
 */
using UnityEngine;
using System.Collections;
using BusSimulator;

public class SplashScene : MonoBehaviour {

	public UISprite soundSprite ;

	private GameObject mainMenuObj ;
	private GameObject exitMenuObj ;
	private GameObject levelSelectObj ;


	private GameObject mainMenuButtons ;
	private GameObject exitMenuButtons ;
	private GameObject levelSelectButtons ;

	public GameObject[] levelButtons;
	
	public GameObject loadingPanel ;
	
	// Use this for initialization
	void Start () {
		GlobalScript.gameState = GlobalScript.GameState.MainMenu ;
		// The sound choice lives only in a static field, so it returns to on each time the app
		// starts.
		if(GlobalScript.soundState){
			soundSprite.spriteName = "Sound_1" ;
			AudioListener.volume = 1 ;
		}else {
			soundSprite.spriteName = "Sound_2" ;
			AudioListener.volume = 0 ;
		}
		
		mainMenuObj = GameObject.Find("UI Root/Camera/MainMenu");
		mainMenuButtons = GameObject.Find("UI Root/Camera/MainMenu/Container/Container") ;
		exitMenuObj = GameObject.Find("UI Root/Camera/ExitMenu");
		exitMenuButtons = GameObject.Find("UI Root/Camera/ExitMenu/Container/Container") ;
		levelSelectObj = GameObject.Find("UI Root/Camera/LevelSelect");
		
		
		// Level and exit buttons start disabled, so only the main menu, which fades in below,
		// takes input.
		foreach(GameObject gO in levelButtons){
			gO.GetComponent<UIButton>().enabled = false ;
		}
		
		foreach( Transform thisForm in  exitMenuButtons.transform) {
			thisForm.GetComponent<UIButton>().enabled = false ;
		}
		
		
		
		TweenAlpha.Begin(mainMenuButtons , 1 , 1);
	
		
		int maxLevelNo = GlobalScript.GetMaxLevelNo();

		// A saved maximum of 0 means nothing is stored yet, and the first level is kept open.
		if(maxLevelNo == 0){
			maxLevelNo = 1 ;
		}
		
		// Buttons from index maxLevelNo on are locked; with maximum 2, buttons 0 and 1 stay
		// open.
		for(int i = maxLevelNo ; i < levelButtons.Length ; i++){
			levelButtons[i].GetComponent<UISprite>().spriteName = "Lock" ;
			levelButtons[i].GetComponent<UIButton>().normalSprite = "Lock";
		}
		
		ConsoliAds.Instance.showAdmobBanner();
		
	}
	
	public void MoreButtonPress(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
		
	}
	
	public void RateButtonPress(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.subway.city.bus.simulator");
		
	}
	
	public void PrivacyBtn(){
		Application.OpenURL("http://www.studio.example/privacy-policy/");
	}
	
	
	/// <summary>
	/// Flips the shared flag and keeps the sprite, the button's idle sprite and the volume in step
	/// with it.
	/// </summary>
	public void SoundButtonPress(){
		if(GlobalScript.soundState){
			GlobalScript.soundState = false ;
			soundSprite.spriteName = "Sound_2" ;
			soundSprite.gameObject.GetComponent<UIButton>().normalSprite = "Sound_2";
			AudioListener.volume = 0 ;
		}else {
			GlobalScript.soundState = true ;
			soundSprite.spriteName = "Sound_1" ;
			soundSprite.gameObject.GetComponent<UIButton>().normalSprite = "Sound_1";
			AudioListener.volume = 1 ;
		}
		
	}
	
	public void PlayButtonPress(){
		GlobalScript.gameState = GlobalScript.GameState.other ;
		loadingPanel.SetActive(true);
		StartCoroutine(AfterPlayButtonPress());
		
		ConsoliAds.Instance.ShowAd(1);
		
		// Only children that carry a UIButton are switched; any others are skipped.
		foreach( Transform thisForm in  mainMenuButtons.transform) {
		
			if(thisForm.GetComponent<UIButton>() != null){
				thisForm.GetComponent<UIButton>().enabled = false ;
			
			}
		}
		
		// The main menu is dimmed to 0.2 rather than hidden while the level select fades in fully.
		TweenAlpha.Begin(mainMenuObj , 1 , 0.2f);
		TweenAlpha.Begin(levelSelectObj , 1 , 1);
		
		foreach( GameObject thisForm in  levelButtons) {
			thisForm.GetComponent<UIButton>().enabled = true ;

		}
		
	}
	
	/// <summary>
	/// Escape handling waits for this state change; Play sets other meanwhile, so Escape does
	/// nothing during the four-second loading panel.
	/// </summary>
	IEnumerator AfterPlayButtonPress(){
		yield return new WaitForSeconds(4);
		
		GlobalScript.gameState = GlobalScript.GameState.LevelSelectMenu ;
		
		loadingPanel.SetActive(false);
		
	}
	/// <summary>
	/// Reverses PlayButtonPress: the main buttons are re-enabled, the level select fades out, and
	/// the level buttons are disabled.
	/// </summary>
	public void BackButtonPress(){
		GlobalScript.gameState = GlobalScript.GameState.other ;
		loadingPanel.SetActive(true);
		StartCoroutine(AfterBackButtonPress());
		ConsoliAds.Instance.ShowAd(1);
		
		foreach( Transform thisForm in  mainMenuButtons.transform) {
			if(thisForm.GetComponent<UIButton>() != null){
				thisForm.GetComponent<UIButton>().enabled = true ;
			}
		}
		
		TweenAlpha.Begin(mainMenuObj , 1 , 1);
		TweenAlpha.Begin(levelSelectObj , 1 , 0f);
		
		foreach( GameObject thisForm in  levelButtons) {
			thisForm.GetComponent<UIButton>().enabled = false ;

		}
	}
	
	IEnumerator AfterBackButtonPress(){
		yield return new WaitForSeconds(4);
		
		loadingPanel.SetActive(false);
		
		GlobalScript.gameState = GlobalScript.GameState.MainMenu ;
		
	}
	
	public void QuitYesButtonPress(){
		Application.Quit();
	}
	/// <summary>
	/// Closes the exit dialog and hands input back to the main menu buttons.
	/// </summary>
	public void QuitNoButtonPress(){
		GlobalScript.gameState = GlobalScript.GameState.MainMenu ;
		ConsoliAds.Instance.ShowAd(0);
		
		
		foreach( Transform thisForm in  mainMenuButtons.transform) {
			if(thisForm.GetComponent<UIButton>() != null){
				thisForm.GetComponent<UIButton>().enabled = true ;
			}
		}
		
		TweenAlpha.Begin(exitMenuObj , 1 , 0);
		TweenAlpha.Begin(mainMenuObj , 1 , 1);
		
		
		foreach( Transform thisForm in  exitMenuButtons.transform) {
			thisForm.GetComponent<UIButton>().enabled = false ;
		}
		
	}
	
	public void QuitButtonPress(){
		
		// Setting QuitMenu makes Escape close this dialog through QuitNoButtonPress.
		GlobalScript.gameState = GlobalScript.GameState.QuitMenu ;
		
		foreach( Transform thisForm in  mainMenuButtons.transform) {
			if(thisForm.GetComponent<UIButton>() != null){
				thisForm.GetComponent<UIButton>().enabled = false ;
			}
		}
		
		TweenAlpha.Begin(exitMenuObj , 1 , 1);
		TweenAlpha.Begin(mainMenuObj , 1 , 0.2f);
		
		foreach( Transform thisForm in  exitMenuButtons.transform) {
			thisForm.GetComponent<UIButton>().enabled = true ;
		}
		
	}
	
	public void LevelButtonPress(GameObject obj){
		// The level number is read from the sixth character of the button's name; a name whose
		// sixth character is 3 selects level 3 and checks levelButtons[2]. The digit 0 stands for
		// level 10, and a character that is not a digit makes int.Parse throw.
		string objNo = obj.name.Substring(5,1);
		Debug.Log(objNo);
		int no ;
		if(objNo == "0"){
			no = 10 ;
		}else {
			no = int.Parse(objNo);
		}
		
		// A button counts as locked only if Start gave it the "Lock" sprite.
		if(levelButtons[no - 1].GetComponent<UISprite>().spriteName != "Lock"){
			Debug.Log("globalscriptcurrentlevel");
			Debug.Log("current level" + no);
			GlobalScript.currentLevel = no ;
			ConsoliAds.Instance.hideAdmobBanner();
			// The loading scene raises the saved maximum if needed and then loads the scene named
			// after the chosen level.
			Application.LoadLevel("LoadingScene");
			
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Escape acts only in QuitMenu, MainMenu and LevelSelectMenu; any other state, such as
		// other during the four-second transitions, ignores it.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(GlobalScript.gameState == GlobalScript.GameState.QuitMenu){
				QuitNoButtonPress();
			}
			
			else if(GlobalScript.gameState == GlobalScript.GameState.MainMenu){
				QuitButtonPress();
			}
			
			else if(GlobalScript.gameState == GlobalScript.GameState.LevelSelectMenu){
				BackButtonPress();
			}
			
			
		}
	}
}
