/*
 * The first Player entry hands the target to physics; clearing it ignores later entries.
 */
using UnityEngine;

public class breakBridge : MonoBehaviour
{
	public Transform target;
	void OnTriggerEnter (Collider coll)
	{
		if (coll.tag == "Player" && target) {
			target.rigidbody.isKinematic = false;
			target = null;
		}
	}
}
