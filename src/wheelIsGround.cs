using UnityEngine;

public class wheelIsGround : MonoBehaviour {

	public bool IsGrounded;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Set on each physics step while touching an "environment" collider. Leaving any one of them
	/// clears it.
	/// </summary>
	void OnCollisionStay (Collision coll)
	{
		if(coll.transform.tag=="environment")
		IsGrounded=true;
	}
	void OnCollisionExit (Collision coll)
	{
		if(coll.transform.tag=="environment")
		IsGrounded=false;
	}
}
