using UnityEngine;

public class motorPlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Rotates about y at 20 degrees per second, in the negative direction.
		transform.Rotate(new Vector3(0,-1,0)*20*Time.deltaTime);
	
	}
}
