/*
 * Turns UI button events into messages for EventReceiveObj. Forward and brake send 1 and -1 on
 * press and 0 on release. The gear button flips a local state and sends it as a bool, and the
 * camera button sends a bare message.
 */
using UnityEngine;

public class EventHandler : MonoBehaviour {

	public GameObject EventReceiveObj;
	public UIButton gearButton;

	private bool gearState;

	// Use this for initialization
	void Start () {
		
	}
	
	public void ForwardButtonPress(){
		EventReceiveObj.SendMessage("ForwardButtonPress" , 1f , SendMessageOptions.DontRequireReceiver);
	}

	public void ForwardButtonReleased(){
		EventReceiveObj.SendMessage("ForwardButtonPressReleased" , 0 , SendMessageOptions.DontRequireReceiver);
	}

	public void BrakeButtonPress(){
		EventReceiveObj.SendMessage("BrakeButtonPress" , -1f , SendMessageOptions.DontRequireReceiver);
	}

	public void BrakeButtonReleased(){
		EventReceiveObj.SendMessage("BrakeButtonPressReleased" , 0 , SendMessageOptions.DontRequireReceiver);
	}

	public void GearButtonPress(){
		if(!gearState){
			gearState = true ;
			gearButton.normalSprite = "M_2" ;
			// The idle sprite changes with the state, so the button always shows the current gear.
			EventReceiveObj.SendMessage("GearChange" , true ,  SendMessageOptions.DontRequireReceiver);
		}else {
			gearState = false ;
			gearButton.normalSprite = "M_1" ;
			EventReceiveObj.SendMessage("GearChange" , false ,  SendMessageOptions.DontRequireReceiver);
		}
	}
	public void CameraButtonPress(){
		// This call uses the default options, unlike the others, so Unity logs an error if nothing
		// on the object handles it.
		EventReceiveObj.SendMessage("CameraChange");
	}
}
