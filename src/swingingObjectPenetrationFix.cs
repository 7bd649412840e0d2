using UnityEngine;

public class swingingObjectPenetrationFix : MonoBehaviour {
	float startMass;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The wheel's mass is read on entry, held at 10 while in contact, and restored on exit.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag=="wheel")
		startMass=col.transform.rigidbody.mass;
	}
	void OnCollisionStay(Collision col)
	{
		if(col.transform.tag=="wheel")
		col.transform.rigidbody.mass=10;
	}
	
	void OnCollisionExit(Collision col)
	{
		if(col.transform.tag=="wheel")
		col.transform.rigidbody.mass=startMass;
	}
}
