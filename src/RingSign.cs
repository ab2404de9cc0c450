/*
 * Marks a parking spot and pulses the indicator's alpha while enabled. It reports success to the
 * GameManager once the bus is inside both the front and back triggers, faces within 10 degrees of
 * this object's forward, and is nearly stopped.
 */
using UnityEngine;
using BusSimulator;

public class RingSign : MonoBehaviour {
	
	public GameObject indicator ;
	private bool signEnabled = true ;
	
	public bool signing ;

	
	public bool frontTriggerFlag ;
	public bool backTriggerFlag ;

	
	
	private Transform bus ;
	
	/// <summary>
	/// Set after the first success so that NextTarget is not sent again.
	/// </summary>
	private bool successPassFlag ;
	
	private GameObject gameManager ;
	
	
	
	public float currentAlpha ;

	public float colorDumping = 2 ;
	
	
	private bool paramFlag;
	private float param;
	private float velParam;
	
	// Use this for initialization
	void Start () {
		bus = GameObject.Find("Bus").transform;
		gameManager = GameObject.Find("GameManager");
		
		
		Color tempColor = indicator.renderer.material.color ;
		tempColor.a = currentAlpha ;
		indicator.renderer.material.color = tempColor ;
		
		
		if((GlobalScript.currentLevel == 6) || (GlobalScript.currentLevel == 7) || (GlobalScript.currentLevel == 9)){
			paramFlag = true ;
		}else {
			paramFlag = false ;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(frontTriggerFlag && backTriggerFlag && !successPassFlag && (Mathf.Abs(Vector3.Angle(this.gameObject.transform.forward , bus.forward)) < 10 )){

			// Below 0.1 units/s, the bus counts as stopped.
			if(bus.gameObject.rigidbody.velocity.magnitude < 0.1f){
								
				Debug.Log("Suceces");
				successPassFlag = true ;
				// SendMessage runs NextTarget immediately, and NextTarget disables this component,
				// so Update stops after this frame.
				gameManager.SendMessage("NextTarget");
				
				
				
				Color tempColor = indicator.renderer.material.color ;
				tempColor.a = 0 ;
				indicator.renderer.material.color = tempColor ;
				signEnabled = false ;
			
			}
		}
		
		if(signEnabled){
			Color tempColor = indicator.renderer.material.color ;
			// PingPong makes the alpha climb from 0 to 1 and back; with colorDumping 2, each half
			// takes 0.5 s.
			tempColor.a = Mathf.PingPong(Time.time * colorDumping , 1) ;
			indicator.renderer.material.color = tempColor ;
			
		}
		
		
		// signing is the outside switch: whenever it differs, signEnabled copies it, and the
		// indicator is hidden when the switch is off.
		if(signing != signEnabled){
			signEnabled = signing ;
			if(!signEnabled){
				Color tempColor = indicator.renderer.material.color ;
				tempColor.a = 0 ;
				indicator.renderer.material.color = tempColor ;
			}
		}
	}
}
