/*
 * Runs a level as a chain of stops, showing the Target objects one at a time. When a stop's
 * RingSign reports the bus parked, it calls NextTarget, which switches to that stop's camera and
 * offers the open-door button. OpenDoorButtonPress starts the passengers walking, Update closes
 * boarding once no tagged passenger child is active, and CloseDoorButtonPress moves to the next
 * stop or, after the last, shows the success panel and raises the saved level. Each frame Update
 * also drains fuel and time and fails the level on any loss condition.
 */
using UnityEngine;
using System.Collections;
using BusSimulator;

public class GameManager : MonoBehaviour {

	[Header("Dependence Things")]
	public GameObject[] Target;
	/// <summary>
	/// Index of the current stop in both Target and stationcamera, so the two arrays must be
	/// ordered alike.
	/// </summary>
	public int currentTargetIndex;
	public GameObject[] stationcamera;
	public GameObject HandlerObj;
	public GameObject ControllerObj;
	public GameObject openDoorObj;
	public GameObject closeDoorObj;
	
	
	private GameObject mainCameraObj;
	private RingSign targetRingSign;
	
	public GameObject ObjectSpawner ;
	
	
	[Header("Slider")]
	public UISlider playTimeSlider ;
	public UISlider playHealthSlider ;
	private UISlider timeSlider ;
	
	
	public bool timeLimition;
	public float playTime;
	private float currentTime;


	private GameObject trafficSpawner;
	private bool hitmanFlag;
	/// <summary>
	/// True from door opening until no active passenger remains; while it is set, HitMan and
	/// HitAnimal are ignored.
	/// </summary>
	private bool passangerOnBusStartFlag;
	private bool animalFlag;
	public UILabel timeSliderLabel;
	public float playerHealth ;
	public UISlider fuelSlider;
	public float fuelState;
	
	public GameObject trafficSpawnerObj;

	private GameObject player;

	/// <summary>
	/// Seconds gathered toward the next once-per-second fuel sample.
	/// </summary>
	private float timer ;
	private float usedFuel ;
	/// <summary>
	/// Cleared on failure so that the failure block runs only once.
	/// </summary>
	private bool healthState = true;
	

	// Use this for initialization
	void Start () {
		ConsoliAds.Instance.LogScreen("Level: " + Application.loadedLevelName);
		
		
		StartCoroutine(EnableTrafficSpawner());
		 player = GameObject.Find ("Bus");
		// With the starting index 0, the first target stays shown and every later one is hidden.
		Target[currentTargetIndex].SetActive(true);
		for(int i = 1 ; i <Target.Length ; i++){
			Target[i].SetActive(false);
		}
		mainCameraObj = Camera.main.gameObject ;
		currentTime = playTime ;
	}
	
	/// <summary>
	/// The traffic spawner is switched on one second after the level starts.
	/// </summary>
	IEnumerator EnableTrafficSpawner(){
		yield return new WaitForSeconds(1);
		trafficSpawnerObj.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		
		timer = timer + Time.deltaTime ;
		
		if(timer >= 1){
			timer = 0 ;
			
			// Fuel use is the sum of speed samples taken once a second. For example, with
			// fuelState 600 and the bus holding 10 units/s for 30 s, usedFuel reaches 300 and the
			// slider reads 0.5.
			usedFuel = usedFuel + player.rigidbody.velocity.magnitude ;
			Debug.Log("FuelState=" + fuelState.ToString());
			
		}
		
		// The slider is clamped at 0 once usage reaches capacity, and that 0 triggers the fuel
		// failure below.
		if(usedFuel >= fuelState){
			fuelSlider.value = 0 ;
		}else{
			fuelSlider.value = 1 - ( usedFuel / fuelState) ;
		}
		
		
		if(playTimeSlider != null){
			if(GlobalScript.gameState == GlobalScript.GameState.InGame){
				// The clock runs only in InGame, so it stands still during bus stops and menus.
				currentTime = currentTime - Time.deltaTime ;
			}
			playTimeSlider.value = currentTime / playTime ;
		
		
			if(healthState){
				if(GlobalScript.gameState == GlobalScript.GameState.InGame){
					// When several causes hold at once, each matching branch writes the label in
					// turn, so the last one wins. An animal hit overrides a human hit, which
					// overrides fuel, health and timeout.
					if((playTimeSlider.value <= 0) || hitmanFlag || animalFlag || (playHealthSlider.value <= 0) || (fuelSlider.value <= 0)){
						if(playTimeSlider.value <= 0){
							GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text = "Time Out." ;
							playTimeSlider.value = 0 ;
							currentTime = 0 ;
						}
						if(playHealthSlider.value <= 0 ){
							GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text = "Be careful" ;
							playHealthSlider.value = 0 ;
						}
						if(fuelSlider.value <= 0  ){
							GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text = "Fuel tank is empty" ;
						}
						if(hitmanFlag){
							GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text = "Your Bus Hitted Human." ;
						}
						if(animalFlag){
							GameObject.Find("UI Root/Camera/LevelFailed/Texture/ReferenceLabel").GetComponent<UILabel>().text = "Your Bus Hitted Animal."  ;
						}
						
						GameObject.Find("UI Root/Camera/LevelFailed").GetComponent<SpringPanel>().target = new Vector3(0 , 0 , 0);
						GameObject.Find("UI Root/Camera/LevelFailed").GetComponent<SpringPanel>().enabled = true ;
						ConsoliAds.Instance.ShowAd(3);
						
						GameObject.Find("UI Root/Camera/Panel").SetActive(false);
						GameObject.Find("UI Root/Camera/GameUI").SetActive(false);
						GameObject.Find("TouchWheel").SetActive(false);
						GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = false ;
						healthState = false ;
						// A time scale of 0 freezes physics and scaled time.
						// GlobalScript.gameState leaves InGame, which stops this check and the
						// clock.
						Time.timeScale = 0 ;
						AudioListener.volume = 0;
						
						GlobalScript.gameState = GlobalScript.GameState.other ;
					}
				}
			}
		
		
			timeSliderLabel.text = GetTimeString(currentTime);
		}
		if(passangerOnBusStartFlag){
			int passangerAtChild = 0 ;
			// Passengers deactivate themselves on collision, so counting active tagged children
			// tells how many have not yet boarded.
			foreach( Transform thisForm in  Target[currentTargetIndex].transform) {
				if(thisForm.tag == "Passanger"){
					if(thisForm.gameObject.activeSelf){
						passangerAtChild = passangerAtChild + 1 ;
					}
				}
			}
			// Once every passenger has boarded, the close-door button appears.
			if(passangerAtChild == 0){
				passangerOnBusStartFlag = false ;
				closeDoorObj.SetActive(true);
			}
		}
		
	}

	public void NextTarget(){
		playTimeSlider.gameObject.SetActive(false);
		playHealthSlider.gameObject.SetActive(false);
		// BusStop pauses the level clock in Update until CloseDoorButtonPress restores InGame.
		GlobalScript.gameState = GlobalScript.GameState.BusStop ;
		HandlerObj.SetActive(false);
		ControllerObj.SetActive(false);
		GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = false ;
		openDoorObj.SetActive(true);
		stationcamera[currentTargetIndex].SetActive(true);
		targetRingSign = Target[currentTargetIndex].GetComponent<RingSign>();
		mainCameraObj.SetActive(false);
		// Disabling the sign stops its Update, so it cannot report this stop again.
		targetRingSign.enabled = false ;
		
		// The stop's own material is made fully transparent.
		Color targetColor = Target[currentTargetIndex].renderer.material.color ;
		targetColor.a = 0 ;
		Target[currentTargetIndex].renderer.material.color = targetColor;
		
	}
	
	public void OpenDoorButtonPress(){
		openDoorObj.SetActive(false);
		
		foreach( Transform thisForm in  Target[currentTargetIndex].transform) {
			if(thisForm.tag == "Passanger"){
				Passanger passanger = thisForm.GetComponent<Passanger>();
				// Each passenger child needs a Passanger component, or this call fails.
				passanger.AllowMove();
				
			}
		}
		passangerOnBusStartFlag = true ;
	}
	
	public void CloseDoorButtonPress(){
		
		Target[currentTargetIndex].SetActive(false);
		closeDoorObj.SetActive(false);
		HandlerObj.SetActive(true);
		ControllerObj.SetActive(true);
		mainCameraObj.SetActive(true);
		GlobalScript.gameState = GlobalScript.GameState.InGame ;
		playHealthSlider.gameObject.SetActive(true);
		playTimeSlider.gameObject.SetActive(true);
		GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = true ;
		stationcamera[currentTargetIndex].SetActive(false);
		
		// Advancing past the last index ends the level instead of showing another stop.
		currentTargetIndex = currentTargetIndex + 1;
		if(currentTargetIndex < Target.Length){
		
			Target[currentTargetIndex].SetActive(true);
			
		}else {
			GameObject.Find("LevelSuccess").GetComponent<SpringPanel>().target = new Vector3(0 , 0 , 0);
			GameObject.Find("LevelSuccess").GetComponent<SpringPanel>().enabled = true ;
			
			ConsoliAds.Instance.ShowAd(3);
			AudioListener.volume = 0 ;
			
			HandlerObj.SetActive(false);
			ControllerObj.SetActive(false);
			GameObject.Find("Bus").GetComponent<RadarSystem>().enabled = false ;
			GameObject.Find("UI Root/Camera/GameUI").SetActive(false);
			Debug.Log(GlobalScript.gameState.ToString());
			if(GlobalScript.gameState == GlobalScript.GameState.InGame){
				GlobalScript.currentLevel = GlobalScript.currentLevel + 1 ;
				// The saved maximum only rises. For example, finishing level 3 with a saved 3
				// stores 4, but a saved 6 stays 6.
				if(GlobalScript.GetMaxLevelNo() < GlobalScript.currentLevel){
					GlobalScript.SetMaxLevelNo(GlobalScript.currentLevel);
				}
			}
			GlobalScript.gameState = GlobalScript.GameState.other;
		}
		// Sends the same message EventHandler sends on brake release, so the brake input is
		// cleared after the stop.
		GameObject.Find("MAIN").SendMessage("BrakeButtonPressReleased" , 0 , SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void HitColliderForce(float addedForce){
		playerHealth = playerHealth - addedForce ;
		// Health is on a 0–100 scale for the slider: 100 minus a force of 25 leaves 75, so the
		// slider reads 0.75.
		playHealthSlider.value = playerHealth / 100 ;
		
	}
	
	public void HitMan(){
		if(!passangerOnBusStartFlag){
			hitmanFlag = true ;
		}
	}
	
	public void HitAnimal(){
		if(!passangerOnBusStartFlag){
			animalFlag = true  ;
		}
	}
	
	string GetTimeString(float sec)
	{
		// The value is cut to whole seconds before dividing, so 75.5 s gives 1 minute, 15 seconds
		// and 50 hundredths, shown as "01:15:50".
		int minX = (int)sec / 60 ;
			
		int secX = (int)sec - (minX * 60);
			
		int mSecX = (int)( (sec - (int)sec) * 100);
		string mSecStr = mSecX.ToString();
		if(mSecX < 10){
			mSecStr = "0" + mSecX.ToString();
		}
			
		string secStr  = secX.ToString();
		if(secX < 10){
			secStr = "0" + secX.ToString();
		}
		string minStr = minX.ToString();
		if(minX < 10){
			minStr = "0" + minX.ToString();
		}
		
		return minStr + ":" + secStr + ":" + mSecStr;
		
	}
	
	
}
