/*
 * A Player entering this trigger detonates the bomb on the parent object.
 */
using UnityEngine;

public class bombTrigger : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player"){
			transform.parent.GetComponent<bomb> ().boom ();
		}
	}
}
