/*
 * Collects physics objects that enter its trigger before detonation; boom() then throws the bomb
 * itself and pushes each collected object once, killing any living player among them.
 * bombIsExploded makes detonation happen once and stops further collection.
 */
using UnityEngine;
using System.Collections;

public class bomb : MonoBehaviour
{
	public GameObject fire;
	public GameObject explosion;
	private bool bombIsExploded = false;
	private ArrayList affectableObjects = new ArrayList ();

	void Start ()
	{
	
	}

	public void boom ()
	{
		if (!bombIsExploded) {

			bombIsExploded = true;
			// The force origin sits 0.5 left of and 0.2 below the bomb, so the bomb is thrown up
			// and to the right.
			rigidbody.AddExplosionForce (200, new Vector3 (transform.position.x - 0.5f, transform.position.y - 0.2f, transform.position.z), 4, 10, ForceMode.Impulse);

			for (int i = 0; i < affectableObjects.Count; i++) {
				if (((GameObject)affectableObjects [i]).tag == "Player" && !((GameObject)affectableObjects [i]).GetComponent<motorControl> ().playerIsDead) {
					((GameObject)affectableObjects [i]).rigidbody.AddExplosionForce (1000, transform.position, 4, 10, ForceMode.Impulse);
					((GameObject)affectableObjects [i]).GetComponent<motorControl> ().playerIsDead = true;
				} else {
					((GameObject)affectableObjects [i]).rigidbody.AddExplosionForce (100, transform.position, 4, 10, ForceMode.Impulse);
				}
			}

			if (fire) {
				fire.SetActive (false);
			}
			// Unparenting keeps the explosion in place while the bomb flies off.
			explosion.transform.parent = null;
			explosion.SetActive (true);
		}

	}

	void OnTriggerEnter (Collider coll)
	{
		if (!bombIsExploded) {
			// Parts whose root is tagged Player or biker are skipped unless the collider itself is
			// a living Player.
			if (coll.gameObject.rigidbody && coll.transform.root.tag != "Player" && coll.transform.root.tag != "biker") {
				addUniqeItem (coll.gameObject);
			} else if (coll.tag == "Player" && !coll.gameObject.GetComponent<motorControl> ().playerIsDead) {
				addUniqeItem (coll.gameObject);
			}
		}
	}

	private void addUniqeItem (GameObject obj)
	{
		bool canAdd = true;
		for (int i = 0; i < affectableObjects.Count; i++) {
			if ((GameObject)affectableObjects [i] == obj) {
				canAdd = false;
				break;
			}
		}

		if (canAdd) {
			affectableObjects.Add (obj);
		}
	}


}
