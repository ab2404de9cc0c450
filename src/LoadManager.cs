using UnityEngine;
using BusSimulator;



public class LoadManager : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {
		// Silences audio during loading; the splash scene sets volume again from soundState.
		AudioListener.volume = 0 ;
		if(GlobalScript.GetMaxLevelNo() < GlobalScript.currentLevel){
				GlobalScript.SetMaxLevelNo(GlobalScript.currentLevel);
		}
		
		// Scene names must follow LevelN, with N the chosen level.
		Application.LoadLevel("Level"+GlobalScript.currentLevel.ToString());
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
}
