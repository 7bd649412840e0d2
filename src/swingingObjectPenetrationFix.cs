using UnityEngine;
using System.Collections.Generic;

public class swingingObjectPenetrationFix : MonoBehaviour {
	// Shared by every swinging object and kept per wheel, so a wheel touching two of them at once
	// gets back the mass it had before the first contact when it leaves the last.
	static Dictionary<Rigidbody,float> startMass=new Dictionary<Rigidbody,float>();
	static Dictionary<Rigidbody,int> contacts=new Dictionary<Rigidbody,int>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The wheel's mass is read on its first entry, held at 10 while in contact, and restored on its
	/// last exit.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag=="wheel")
		{
		Rigidbody wheel=col.transform.rigidbody;
		int count;
		contacts.TryGetValue(wheel,out count);
		if(count==0)
		startMass[wheel]=wheel.mass;
		contacts[wheel]=count+1;
		}
	}
	void OnCollisionStay(Collision col)
	{
		if(col.transform.tag=="wheel")
		col.transform.rigidbody.mass=10;
	}
	
	void OnCollisionExit(Collision col)
	{
		if(col.transform.tag=="wheel"&&--contacts[col.transform.rigidbody]==0)
		col.transform.rigidbody.mass=startMass[col.transform.rigidbody];
	}
}
