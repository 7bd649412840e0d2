/*
 * Holds a bomb in place until a Player enters this trigger, then releases it to fall.
 */
using UnityEngine;

public class bombTrap : MonoBehaviour
{
	public GameObject bomb;
 
	void Start ()
	{
		// This lets the released bomb spin up to 40 radians per second.
		bomb.rigidbody.maxAngularVelocity = 40f;
	}

	void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player"){
			bomb.rigidbody.isKinematic = false;
			bomb.rigidbody.useGravity = true;
		}
	}
}
