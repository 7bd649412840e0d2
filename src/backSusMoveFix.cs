using UnityEngine;

/// <summary>
/// Tilts this object about local x by how far the back wheel has moved from its starting local
/// position.
/// </summary>
public class backSusMoveFix : MonoBehaviour {
	public Transform backwheel;
	Vector3 startPosBackWheel;	
	float hypotenuse;
	// Use this for initialization
	void Start () {
		// Measured once in world x/y and used as the lever length.
		hypotenuse=distanceBetweenTwoPoint(new Vector2(backwheel.position.x,backwheel.position.y),new Vector2(transform.position.x,transform.position.y));
		startPosBackWheel=backwheel.localPosition;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		float distance_=distanceBetweenTwoPoint(new Vector2(startPosBackWheel.z,startPosBackWheel.y),new Vector2(backwheel.localPosition.z,backwheel.localPosition.y));
		
		// The arctangent is in radians and Mathf.Rad2Deg converts it to degrees. A move of 0.5 on
		// length 1 gives about 26.6°. The distance is unsigned, so the tilt always goes one way.
		float angle_=Mathf.Rad2Deg*Mathf.Atan(distance_/hypotenuse);
		
		transform.localEulerAngles=new Vector3(-angle_,transform.localEulerAngles.y,transform.localEulerAngles.z);
	
	}
	float distanceBetweenTwoPoint(Vector2 object1,Vector2 object2)
	{
		return Mathf.Sqrt(Mathf.Pow(object1.y-object2.y,2)+Mathf.Pow(object1.x-object2.x,2));
		
	}
}
