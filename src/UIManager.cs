/*
 * Runs a level's on-screen flow: on start it hides the driving HUD, then either plays a
 * three-panel tutorial or slides in the mission briefing. Tutorial panels fade with TweenAlpha,
 * and each step's buttons are disabled during the one-second fade, so clicks can't overlap a
 * transition. Finishing or closing the tutorial leads to the same briefing coroutine, and
 * dismissing the briefing restores the HUD, enables the bus radar and sets the global game state
 * to InGame. Update reads that state so Escape toggles pause and resume, and every physics step
 * turns the speedometer needle to match the bus's speed.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour {
	/// <summary>
	/// The three tutorial panel fields are assigned only in Start's tutorial branch and stay null
	/// otherwise.
	/// </summary>
	private GameObject firstTutorialPanel;
	
	private GameObject secondTutorialPanel;
	
	private GameObject thirdTutorialPanel;
	
	public GameObject controlUI;

	public GameObject handleTexture;
	
	GameManager gameManager;

	
	public GameObject pauseButton;
	
	
	public GameObject HealthBar;
	
	public GameObject TimeBar;
	
	public GameObject player;
	
	public GameObject needle;
	
	/// <summary>
	/// Bus speed, clamped, from which FixedUpdate computes the needle angle.
	/// </summary>
	private float currentVelocity;
	
	/// <summary>
	/// Needle tween that FixedUpdate retargets and restarts every physics step.
	/// </summary>
	private TweenRotation needleTweenRotation;
	
	void Start () {
		StartCoroutine(EnableSound());
		controlUI.SetActive(false);
		pauseButton.SetActive(false);
		handleTexture.SetActive(false);
		HealthBar.SetActive(false);
		TimeBar.SetActive(false);
		player = GameObject.Find("Bus");
		needleTweenRotation = needle.GetComponent<TweenRotation>();
		GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = false;
		// A saved TutorialReference of 0 means the tutorial has not been finished or closed.
		// thirdNextButtonPress and closeButtonPress both store 1, so the tutorial appears only
		// until one of them runs, and only in build index 3.
		if(PlayerPrefs.GetInt("TutorialReference") == 0 && Application.loadedLevel == 3){
			firstTutorialPanel = GameObject.Find("UI Root/Camera/Tutorial1");
			secondTutorialPanel = GameObject.Find("UI Root/Camera/Tutorial2");
			thirdTutorialPanel = GameObject.Find("UI Root/Camera/Tutorial3");
			// Fades the first panel to full opacity over one second. The later panels' buttons are
			// disabled so they can't be pressed while those panels are still invisible.
			TweenAlpha.Begin(firstTutorialPanel, 1, 1);
			GameObject.Find("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton>().enabled = false;
			GameObject.Find("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton>().enabled = false;
			GameObject.Find("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton>().enabled = false;
			GameObject.Find("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton>().enabled = false;
		}
		else{
			// A SpringPanel target of (0,0,0) springs the briefing into view, and (0,1000,0) moves
			// it away. The typewriter text and its typing sound start together.
			GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().target=new Vector3(0,0,0);
			GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().enabled=true;
			GameObject.Find("UI Root/Camera/MissionBriefing/Texture/Mission").GetComponent<TypewriterEffect>().enabled=true;
			GameObject.Find("TypeSoundEffect").GetComponent<AudioSource>().Play();
		}
		gameManager=GameObject.Find("GameManager").GetComponent<GameManager>();
	
	}
	
	/// <summary>
	/// Waits 0.2 seconds, then turns volume up only if sound is on. It never mutes.
	/// </summary>
	IEnumerator EnableSound(){
		yield return new WaitForSeconds(0.2f);
		if(BusSimulator.GlobalScript.soundState==true){
			AudioListener.volume = 1f;
		}
	}
	
	/// <summary>
	/// Each Next handler fades its own panel out and disables its buttons. Its coroutine waits the
	/// same one second as the fade before enabling the next panel's buttons and fading that panel
	/// in.
	/// </summary>
	public void firstNextButtonPress(){
		TweenAlpha.Begin(firstTutorialPanel, 1, 0);
		GameObject.Find("UI Root/Camera/Tutorial1/Texture/Close").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial1/Texture/Next").GetComponent<UIButton>().enabled = false;
		StartCoroutine(firstNextButtonPressCoroutine());
	
	}
	IEnumerator firstNextButtonPressCoroutine(){
		yield return new WaitForSeconds(1f);
		GameObject.Find("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton>().enabled = true;
		GameObject.Find("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton>().enabled = true;
		TweenAlpha.Begin(secondTutorialPanel, 1, 1);
	}
	public void secondNextButtonPress(){
		TweenAlpha.Begin(secondTutorialPanel, 1, 0);
		GameObject.Find("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton>().enabled = false;
		StartCoroutine(secondNextButtonPressCoroutine());
	
	}
	IEnumerator secondNextButtonPressCoroutine(){
		yield return new WaitForSeconds(1f);
		GameObject.Find("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton>().enabled = true;
		GameObject.Find("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton>().enabled = true;
		TweenAlpha.Begin(thirdTutorialPanel, 1, 1);
	}
	public void thirdNextButtonPress(){
		TweenAlpha.Begin(thirdTutorialPanel, 1, 0);
		GameObject.Find("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton>().enabled = false;
		StartCoroutine(thirdNextButtonPressCoroutine());
		
		// The flag is saved right away, before the briefing coroutine has run.
		PlayerPrefs.SetInt("TutorialReference", 1);
		
		}
		/// <summary>
		/// Shared by the last tutorial step and Close. The one-second wait lets the tutorial fade
		/// finish before the briefing slides in.
		/// </summary>
		IEnumerator thirdNextButtonPressCoroutine(){
		
		yield return new WaitForSeconds(1f);
		GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().target=new Vector3(0,0,0);
		GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().enabled=true;
		GameObject.Find("UI Root/Camera/MissionBriefing/Texture/Mission").GetComponent<TypewriterEffect>().enabled=true;
		GameObject.Find("TypeSoundEffect").GetComponent<AudioSource>().Play();
	
	}
	
	/// <summary>
	/// Dismisses the briefing immediately. AfterBriefingButtonPress does the same work after a
	/// 1.5-second delay.
	/// </summary>
	public void MissionBriefingButtonPress(){
			GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().target=new Vector3(0,1000,0);
			GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().enabled=true;
			handleTexture.SetActive(true);
			controlUI.SetActive(true);
			pauseButton.SetActive(true);
			HealthBar.SetActive(true);
			GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = true;
			BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.InGame;
			GameObject.Find("TypeSoundEffect").GetComponent<AudioSource>().Stop();            
			Debug.Log("Mission Briefing button pressed");
			TimeBar.SetActive(true);
			
			
		
			
	}
	/// <summary>
	/// Fades out and locks all three panels, since any of them may be the one showing, and marks
	/// the tutorial as done.
	/// </summary>
	public void closeButtonPress(){
		PlayerPrefs.SetInt("TutorialReference", 1);
		TweenAlpha.Begin(firstTutorialPanel, 1, 0);
		TweenAlpha.Begin(secondTutorialPanel, 1, 0);
		TweenAlpha.Begin(thirdTutorialPanel, 1, 0);
		GameObject.Find("UI Root/Camera/Tutorial1/Texture/Close").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial1/Texture/Next").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial2/Texture/Close").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial2/Texture/Next").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial3/Texture/Close").GetComponent<UIButton>().enabled = false;
		GameObject.Find("UI Root/Camera/Tutorial3/Texture/Next").GetComponent<UIButton>().enabled = false;
		StartCoroutine(thirdNextButtonPressCoroutine());
		
		
		
	}
	
	/// <summary>
	/// Sets timeScale to 0, which freezes physics and any coroutine waiting on scaled-time
	/// WaitForSeconds. Volume is set to 0 whatever the sound setting is.
	/// </summary>
	public void PauseButtonPress(){
		BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.PauseMenu;
		ConsoliAds.Instance.ShowAd(2);
		Time.timeScale = 0f;
		AudioListener.volume = 0f; 
		TimeBar.SetActive(false);
		handleTexture.SetActive(false);
		controlUI.SetActive(false);
		pauseButton.SetActive(false);
		GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = false;
		HealthBar.SetActive(false);
		GameObject.Find("UI Root/Camera/Pause").GetComponent<SpringPanel>().target=new Vector3(0,0,0);
		GameObject.Find("UI Root/Camera/Pause").GetComponent<SpringPanel>().enabled=true;
		
		
		
	}
	
	/// <summary>
	/// Undoes PauseButtonPress. Volume comes back only if the global sound setting is on, so a
	/// muted player stays muted.
	/// </summary>
	public void ResumeButtonPress(){
		BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.InGame;
		Time.timeScale = 1f;
		if(BusSimulator.GlobalScript.soundState==true){
			AudioListener.volume = 1f;
		}
		TimeBar.SetActive(true);
		handleTexture.SetActive(true);
		controlUI.SetActive(true);
		pauseButton.SetActive(true);
		HealthBar.SetActive(true);
		GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = true;
		GameObject.Find("UI Root/Camera/Pause").GetComponent<SpringPanel>().target=new Vector3(0,1000,0);
		GameObject.Find("UI Root/Camera/Pause").GetComponent<SpringPanel>().enabled=true;
		
	}
	
	/// <summary>
	/// Time.timeScale is static and survives scene loads, so it is reset to 1 first in case the
	/// game is paused.
	/// </summary>
	public void MainMenuButtonPress(){
		Time.timeScale = 1f;
		if(BusSimulator.GlobalScript.soundState==true){
			AudioListener.volume = 1f;
		}
		Application.LoadLevel("Splash");
	}
	/// <summary>
	/// Restart and Next both load the loading scene.
	/// </summary>
	public void RestartButtonPress(){
		Time.timeScale = 1f;
		if(BusSimulator.GlobalScript.soundState==true){
			AudioListener.volume = 1f;
		}
		Application.LoadLevel("LoadingScene");
	}
	
	public void NextButtonPress(){
		Time.timeScale = 1f;
		if(BusSimulator.GlobalScript.soundState==true){
			AudioListener.volume = 1f;
		}
		Application.LoadLevel("LoadingScene");
	}
	
	
	/// <summary>
	/// Escape works only in the InGame and PauseMenu states. During the tutorial or briefing it is
	/// ignored.
	/// </summary>
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(BusSimulator.GlobalScript.gameState==BusSimulator.GlobalScript.GameState.InGame){
		PauseButtonPress();
		}
		else if(BusSimulator.GlobalScript.gameState==BusSimulator.GlobalScript.GameState.PauseMenu){
		ResumeButtonPress();
		}
		}
		
	}
	
	public void AfterBriefingButtonPress(){
		// The typing sound stops at once, while the HUD waits for the coroutine.
		GameObject.Find("TypeSoundEffect").GetComponent<AudioSource>().Stop();
		StartCoroutine(AfterBriefing());
	}
	
	IEnumerator AfterBriefing(){
		yield return new WaitForSeconds(1.5f);
			GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().target=new Vector3(0,1000,0);
			GameObject.Find("UI Root/Camera/MissionBriefing").GetComponent<SpringPanel>().enabled=true;
			handleTexture.SetActive(true);
			controlUI.SetActive(true);
			pauseButton.SetActive(true);
			HealthBar.SetActive(true);
			BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.InGame;
			GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = true;
			TimeBar.SetActive(true);
			BusSimulator.GlobalScript.gameState=BusSimulator.GlobalScript.GameState.InGame;
	}
	
	/// <summary>
	/// Velocity magnitude is never negative, so the speed actually lands in 0 to 90. The target
	/// angle is 140 - 2 × speed: 0 gives 140°, 30 gives 80° and 90 gives -40°. The tween starts
	/// from the needle's current angle and restarts every step, so the needle eases toward the
	/// latest target.
	/// </summary>
	void FixedUpdate(){
		currentVelocity = player.rigidbody.velocity.magnitude;
		currentVelocity = Mathf.Clamp(currentVelocity, -140, 90);
		needleTweenRotation.from= new Vector3(0,0,needle.transform.eulerAngles.z);
		needleTweenRotation.to=new Vector3(0,0,-currentVelocity*2+140);
		needleTweenRotation.ResetToBeginning();
		needleTweenRotation.enabled = true; 
	}
	
}
