/*
 * Sets the ring sign's back flag when a Player-tagged collider enters this trigger, and clears it
 * when one leaves.
 */
using UnityEngine;

public class BackTrigger : MonoBehaviour {

	public RingSign ringSign ;

	private void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			ringSign.backTriggerFlag = true ;
		}
	}
	private void OnTriggerExit(Collider col){
		if(col.tag == "Player"){
			ringSign.backTriggerFlag = false ;
		}
	}
}
