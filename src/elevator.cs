/*
 * Moves the object up and down forever at one unit per second between the heights of its upLimit
 * and downLimit children.
 */
using UnityEngine;

public class elevator : MonoBehaviour
{
	private Vector3 downLimit;
	private Vector3 upLimit;
	private bool  directionIsUp = true;
	private float speed = 1f;

	void Start ()
	{
		// The limits are read once as world positions, so they stay fixed although the children
		// move with this object.
		upLimit = transform.FindChild ("upLimit").position;
		downLimit = transform.FindChild ("downLimit").position;
	}

	void Update ()
	{
		if (directionIsUp) {
			// Within 0.1 of a limit the object snaps to it and reverses.
			if (upLimit.y - transform.position.y > 0.1f) {
				transform.Translate (Vector3.up * Time.deltaTime * speed);
			} else {
				transform.position = new Vector3 (transform.position.x, upLimit.y, transform.position.z);
				directionIsUp = false;
			}
		} else {
			if (transform.position.y - downLimit.y > 0.1f) {
				transform.Translate (-Vector3.up * Time.deltaTime * speed);
			} else {
				transform.position = new Vector3 (transform.position.x, downLimit.y, transform.position.z);
				directionIsUp = true;
			}
		}

	}
}
