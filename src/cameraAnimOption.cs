using UnityEngine;

/// <summary>
/// Camera zone: while the player is inside this trigger the main camera's smootFollow2D takes this
/// zone's damping, pins the chosen axes to the first child, the zone's camera marker, and looks at
/// its target if asked.
/// </summary>
public class cameraAnimOption : MonoBehaviour
{
	public float PositionDamping = 10f;
	public bool pinX;
	public bool pinY;
	public bool pinZ;
	public bool lookTarget;

	void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player") {
			smootFollow2D follow = Camera.main.GetComponent<smootFollow2D> ();
			follow.camAnimBox = transform;
			follow.camAnimBoxCam = transform.GetChild (0);
			follow.camAnimDetected = true;
		}
	}

	void OnTriggerExit (Collider coll)
	{
		if (coll.tag == "Player") {
			Camera.main.GetComponent<smootFollow2D> ().camAnimDetected = false;
		}
	}
}
