// Stand-in for the bus's vehicle physics, which can't be had here: it sits on MAIN and takes the
// driving messages by name. The throttle speeds the bus up along its forward (backwards in
// reverse) to at most 20, the brake slows it to a stop, and with neither it rolls to a stop.
using System;
using UnityEngine;

public class BusPhysics : MonoBehaviour {
	public Rigidbody bus;
	public float maxSpeed = 20, acceleration = 4, braking = 10, rolling = 1;
	float throttle, brake;
	bool reverse;
	int cameraView;

	void ForwardButtonPress(float input){ throttle = input; }
	void ForwardButtonPressReleased(){ throttle = 0; }
	void BrakeButtonPress(float input){ brake = -input; }
	void BrakeButtonPressReleased(){ brake = 0; }
	void GearChange(bool reverseGear){ reverse = reverseGear; }
	void CameraChange(){
		cameraView = cameraView + 1;
		Debug.Log("Camera view " + cameraView);
	}

	void FixedUpdate(){
		float speed = bus.velocity.magnitude;
		if(brake > 0){
			speed = Math.Max(0, speed - braking * brake * Time.deltaTime);
		}else if(throttle > 0){
			speed = Math.Min(maxSpeed, speed + acceleration * throttle * Time.deltaTime);
		}else {
			speed = Math.Max(0, speed - rolling * Time.deltaTime);
		}
		bus.velocity = bus.transform.forward * (reverse ? -speed : speed);
	}
}
