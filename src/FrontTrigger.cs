/*
 * Sets the ring sign's front flag when a Player-tagged collider enters this trigger, and clears it
 * when one leaves.
 */
using UnityEngine;

public class FrontTrigger : MonoBehaviour {
	
	public RingSign ringSign ;
	
	private void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			ringSign.frontTriggerFlag = true ;

		}
	}
	private void OnTriggerExit(Collider col){
		if(col.tag == "Player"){
			ringSign.frontTriggerFlag = false ;

		}
	}
}
