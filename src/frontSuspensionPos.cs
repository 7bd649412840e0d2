using UnityEngine;

public class frontSuspensionPos : MonoBehaviour {
	public Transform frontWheel;
	float lastZ;
	Vector3 startDir;
	// Use this for initialization
	void Start () {
		lastZ=frontWheel.localPosition.z;
		startDir=transform.up;
	
	}	
	// Update is called once per frame
	void Update () {
	
		// Applies the wheel's z change since the last frame along the initial up direction. Up's x
		// feeds local y and up's y feeds local z.
		transform.localPosition+=new Vector3(0,startDir.x,startDir.y)*(frontWheel.localPosition.z-lastZ);
		lastZ=frontWheel.localPosition.z;
	}
}
