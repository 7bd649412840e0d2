/*
 * Makes the main camera chase a target with damped interpolation on each physics step, and turns
 * this object to face the target. Inside a camera animation zone, signalled by camAnimDetected,
 * the damping and the pinned axes come from the cameraAnimOption on camAnimBox. Pinned axes copy
 * camAnimBoxCam's coordinates.
 */
using UnityEngine;


public class smootFollow2D: MonoBehaviour
{
	public Transform target; // The target to follow
	public Vector3 deltaPos = new Vector3(-0.73f,0.5f,-13.7f); 
	public float positionDamping = 10f; 
	float constantPosDamp;// How smoothly it positions itself on top of the target
	
	public Transform camAnimBox;
	public Transform camAnimBoxCam;
	
	public bool camAnimDetected;


	void Start() 
	{
		// Keeps the inspector damping as the value FixedUpdate eases back to once a zone has
		// overridden it.
		constantPosDamp=positionDamping;
		if (!target)
		{
			GameObject targetObj=GameObject.Find("cameraTarget");
			if(targetObj)
			{
			target = targetObj.transform;
			}
		}
		
		
		if (!target)
		{
			Debug.LogError("SmoothFollow2D: no target");
		}
	}

	void FixedUpdate() 
	{
		if (target) 
		{
			// Drifts the damping toward the saved value at a rate of 10 per second, so a zone's
			// damping fades out after the camera leaves it.
			positionDamping=Mathf.Lerp(positionDamping,constantPosDamp,10*Time.deltaTime);
			if(!camAnimDetected)
			{
			Vector3 wantedPosition = target.position + Vector3.forward * 10;
			Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, wantedPosition + deltaPos , positionDamping * Time.deltaTime);
			
			
				Quaternion rot=Quaternion.LookRotation(target.position-transform.position);
				transform.rotation=Quaternion.Slerp(transform.rotation,rot,Time.deltaTime*5);
			}
			else
			{
				positionDamping=camAnimBox.GetComponent<cameraAnimOption>().PositionDamping;
				
				Vector3 wantedPosition = target.position + Vector3.forward * 10 + deltaPos;
				// Pinning replaces the coordinate outright: a wanted x of 5 with camAnimBoxCam at
				// x 2 gives 5 + (-5 + 2) = 2.
				if(camAnimBox.GetComponent<cameraAnimOption>().pinX)
				{wantedPosition+=new Vector3(-wantedPosition.x+camAnimBoxCam.position.x,0,0);}
				
				if(camAnimBox.GetComponent<cameraAnimOption>().pinY)
				{wantedPosition+=new Vector3(0,-wantedPosition.y+camAnimBoxCam.position.y,0);}
				
				if(camAnimBox.GetComponent<cameraAnimOption>().pinZ)
				{wantedPosition+=new Vector3(0,0,-wantedPosition.z+camAnimBoxCam.position.z);}
				

				Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, wantedPosition, positionDamping * Time.deltaTime);
				
				if(camAnimBox.GetComponent<cameraAnimOption>().lookTarget)
				{
					Quaternion rot=Quaternion.LookRotation(target.position-transform.position);
					transform.rotation=Quaternion.Slerp(transform.rotation,rot,Time.deltaTime*5);
				}
			}
		}
		
		else
		{
			
			// Without a target, the scene is searched by name again on each physics step until one
			// appears.
			if(GameObject.Find("cameraTarget"))
			{
				
				target=GameObject.Find("cameraTarget").transform;
			}
		}
		
		

	}
}
