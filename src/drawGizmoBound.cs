/*
 * Draws a red editor line as wide as the object's x scale, centred on it; scale 4 at x 10 spans 8
 * to 12.
 */
using UnityEngine;

public class drawGizmoBound : MonoBehaviour
{
	void Start ()
	{
	
	}

	void OnDrawGizmos ()
	{ 
		Gizmos.color = Color.red;
		Gizmos.DrawLine (new Vector3 (transform.position.x - transform.localScale.x / 2, transform.position.y, transform.position.z), new Vector3 (
			transform.position.x + transform.localScale.x / 2, transform.position.y, transform.position.z));
	}
}
