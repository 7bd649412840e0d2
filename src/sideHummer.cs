/*
 * Swings this object along z between two marker transforms. It eases quickly toward lastPos,
 * creeps back in +z at one unit per second, then pauses one to three seconds before the next
 * swing.
 */
using UnityEngine;
using System.Collections;

public class sideHummer : MonoBehaviour {

	public Transform firstPos;
	public Transform lastPos;
	Vector3 lastPos_;
	Vector3 firstPos_;
	bool directionIsForward=true;
	bool IsWaiting;
	// Use this for initialization
	void Start () {
		lastPos_=lastPos.position;
		firstPos_=firstPos.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(directionIsForward)
		{transform.position=Vector3.Lerp(transform.position,new Vector3(transform.position.x,transform.position.y,lastPos_.z),5*Time.deltaTime);
			if(Mathf.Abs(transform.position.z-lastPos_.z)<0.2f)
			{
				directionIsForward=false;}
		}
		else if(transform.position.z-firstPos_.z<0.1f)
		{
			// This branch only moves in +z, so the return assumes lastPos lies at lower z than
			// firstPos.
			transform.position+=new Vector3(0,0,1)*Time.deltaTime;
		}
		else if(!IsWaiting)
		StartCoroutine(wait());
	}
	
	
	
		IEnumerator wait()
		{
		IsWaiting=true;
		float randomWait=Random.Range(1.0f,3.0f);
		yield return new WaitForSeconds(randomWait);
		directionIsForward=true;
		IsWaiting=false;
		
	}
		
}
