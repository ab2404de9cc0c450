/*
 * Walks a passenger toward the PassangerDirection object once AllowMove is called, and hides it on
 * its first collision. GameManager counts the active passengers to decide when boarding is
 * finished.
 */
using UnityEngine;

public class Passanger : MonoBehaviour {
	
	
	public bool findWayFlag = false ;
	private Transform moveTarget ;

	
	// Update is called once per frame
	void Update () {
		if(findWayFlag){
			if(moveTarget != null){
				
				Quaternion lookRot = Quaternion.LookRotation(moveTarget.position - this.transform.position);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRot , Time.deltaTime * 2 );
				
				this.transform.LookAt(moveTarget) ;
				// Moves 2 units per second along the facing that was just set toward the target.
				this.transform.Translate(Vector3.forward * Time.deltaTime  * 2 ) ;
				
				
				this.animation.CrossFade("Run");
			}
		}
	}
	
	public void AllowMove(){
		
		moveTarget = GameObject.Find("PassangerDirection").transform;
		
		findWayFlag = true ;
	}
	private void OnCollisionEnter(Collision col){
		// Any collision deactivates the passenger, and GameManager counts that as boarded.
		this.gameObject.SetActive(false);
	}
	
}
