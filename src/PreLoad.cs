using UnityEngine;

/// <summary>
/// First scene; goes straight to the splash scene.
/// </summary>
public class PreLoad : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		Application.LoadLevel("Splash");
		
		
			
	}
	
	// Update is called once per frame
	void Update () {

	}
}
