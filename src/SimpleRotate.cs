using UnityEngine;

/// <summary>
/// Each frame, copies the target's world rotation onto this object. The target must be assigned.
/// </summary>
public class SimpleRotate : MonoBehaviour {
	
	public Transform target;
	
	// Update is called once per frame
	void Update () {
		transform.rotation=target.rotation;
	}
}
