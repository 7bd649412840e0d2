/*
 * Drives a physics bike in Unity each frame from either the keyboard or on-screen touch buttons,
 * and handles the rider's death, checkpoints, score pickups and the level finish. Start finds the
 * helper object and the camera follow script, picks the input path by platform, fetches and dims
 * the touch buttons, and adds two looping audio sources. While the rider is alive and the level
 * unfinished, Update sends each frame to motorControlKeyboard, or to motorControlMobile followed
 * by mobileButtons, so the mobile drive reads the throttle and lean values that mobileButtons
 * wrote on the previous frame. Both paths share bikerState, the wheel masses and constraints, the
 * sounds and the smoke emitter. On death, playerDeath runs a single time: it frees constraints,
 * strips ragdoll joints, retargets the camera and starts a slow-motion coroutine.
 */
using UnityEngine;
using System.Collections;

public class motorControl : MonoBehaviour {
	
	/// <summary>
	/// Update's death branch runs once this is true. Within this class it is set only inside
	/// playerDeath, which Update calls only after it is already true, so the first change to true
	/// has to come from another writer of this public field.
	/// </summary>
	public bool playerIsDead = false;
	/// <summary>
	/// Set once in Start from the runtime platform: true on Android and iPhone players, false
	/// elsewhere, the editor included. Update uses it to choose between touch and keyboard input.
	/// </summary>
	private bool runingMobileDevice = false;
	/// <summary>
	/// Latch that keeps playerDeath from running more than once while playerIsDead stays true.
	/// </summary>
	private bool callOneTimePlayerDeath = false;
	public Transform bodyFixJoint;
	public Transform ragdollRoot;
	public Transform massCenter;
	private Transform motorControlHelperObj;
	public Transform cameraTarget;
	

	public Transform backWheel;
	public Transform frontWheel;
	public Transform jumpHelper;
	// Mobile OPTIONS //
	
	
	
	
	public ParticleEmitter smoke;
	
	

	
	
	/// <summary>
	/// Shared by both input paths. The break value blocks forward force, and the keyboard jump
	/// checks against the jump value. motorJump sets the state back to idle before its first yield,
	/// and that part of a coroutine runs inside StartCoroutine, so the jump state is already
	/// cleared when the call returns.
	/// </summary>
	private int bikerState = 0;
	private int bikerState_idle = 0;
	private int bikerState_jump = 1;
	private int bikerState_break = 2;
	private int bikerState_move = 3;
	
	
	
	// MOTOR //
	public float maxSpeed = 200; 				// max speed bike
	/// <summary>
	/// Scaled by the input axis, deltaTime and 200. At 60 fps with full throttle that is 1000 × 1 ×
	/// 0.0167 × 200 ≈ 3333 per frame, applied along the bike's right axis.
	/// </summary>
	public float motorForce = 1000;			// 2wd
	public float jumpForce = 200; 			// jump
	
	
	
	// TURN MOTOR//
	public Transform backTurnCenter;
	public Transform frontTurnCenter;
    /// <summary>
    /// Written only while the forward-motor conditions hold, so it keeps its last value while the
    /// back wheel is in the air. The keyboard jump reads it to choose the sideways push.
    /// </summary>
    private float MotorDirection;
    private float motorTurnVal;
	/// <summary>
	/// Set true when a drive touch begins against the bike's motion. It is cleared only by the
	/// throttle branch, so after a brake the next press of either drive button throttles, whatever
	/// the direction of motion.
	/// </summary>
	private bool IsBrake;
	
	// Mobile TURN MOTOR //
	
	
	private int and_MB_forwardFingerId = -1;
	private int and_MB_backwardFingerId = -1;
	private int and_MB_turnForwardFingerId = -1;
	private int and_MB_turnBackwardFingerId = -1;
	public GUITexture and_forwardButton;
	public GUITexture and_backwardButton;
	
	/// <summary>
	/// A separate set of finger ids that is used only for button opacity in
	/// mobileDrectionButtonOpacity.
	/// </summary>
	private int and_forwardFingerId = -1;
	private int and_backwardFingerId = -1;
	private int and_turnForwardFingerId = -1;
	private int and_turnBackwardFingerId = -1;
	private int and_jumpFingerId = -1;
	public GUITexture and_turnForwardButton;
	public GUITexture and_turnBackwardButton;
	public GUITexture and_pauseButton;
	public GUITexture and_jumpButton;
	/// <summary>
	/// Resting alpha of every touch button: 100/1024 ≈ 0.098. Held buttons fade up from this value
	/// toward 0.5.
	/// </summary>
	private float mobileButtonStartAlpha = 100.0f / 1024.0f;
	
	
	/// <summary>
	/// Mobile throttle that eases toward +1 or -1 while a drive button is held and drops to 0 on
	/// release. From 0 at 60 fps the first step is 1.2 × 0.0167 ≈ 0.02, so the value only ever
	/// approaches ±1.
	/// </summary>
	private float and_forwardBike = 0.0f;
	
	
	// SOUNDS //
	public AudioClip sound_idle;
	public AudioClip sound_acceleration;
	private AudioSource soundSource_idle;
	private AudioSource soundSource_acceleration;

	
	
	// BONE ANGLE //
	public Vector3 impactDirection;
	/// <summary>
	/// Both are public and are read only in playerDeath, where a body that has been assigned here
	/// gets an impulse along impactDirection.
	/// </summary>
	public Transform affectedObje;
	
	
	private motorControlHelper motorControlHelperScript;
	
	/// <summary>
	/// Mobile lean input. The turn buttons set it to +1, -1 or 0, and motorControlMobile reads it
	/// the way the keyboard path reads motor_turn.
	/// </summary>
	private float motorAngle;
	
	
	/// <summary>
	/// The order matters. The helper must be found before Update runs, and getMobileButton must run
	/// before the button colours are set. It runs on every platform, so all six button objects have
	/// to exist in the scene even when the keyboard is used.
	/// </summary>
	private void Start () {

		
		// GameObject.Find returns null when no object has this exact name, and the GetComponent
		// call would then throw.
		motorControlHelperScript = GameObject.Find("motorControlHelperObj").GetComponent<motorControlHelper>();
		
		// Finds the follow script by the object name "Main Camera". playerDeath later reaches it
		// through Camera.main instead.
		GameObject.Find("Main Camera").GetComponent<smootFollow2D>().target = transform;
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			runingMobileDevice = true;
		}
		else 
		{
			runingMobileDevice = false;
		}
		
		// Limits spin to 2 rad/s. Without this cap, the torque of about a million times deltaTime
		// from the lean code would spin the bike almost at once.
		transform.rigidbody.maxAngularVelocity = 2;
		
		
		bikerState = bikerState_idle;
		
		// Smoke starts off and is turned on only by the grounded back-wheel checks in the drive
		// methods.
		smoke.maxEmission = 0;
		smoke.minEmission = 0;
		
		
		GameObject tempObj;
		tempObj = GameObject.Find("motorControlHelperObj");
		if( tempObj )
		{
			motorControlHelperObj = tempObj.transform;
		}
		// PositiveInfinity works as an "unset" marker. The first bike to start records its z, a
		// bike that respawns later keeps that value, and checkpoint spawn points reuse it so the
		// bike stays in its lane.
		if( motorControlHelperObj && motorControlHelperObj.GetComponent<motorControlHelper>().bikeStartZPos == float.PositiveInfinity )
		{
			motorControlHelperObj.GetComponent<motorControlHelper>().bikeStartZPos = transform.position.z;
		}
		
		
		// MOBILE SCREEN OPTION //
		
		
		getMobileButton();
		// Every button starts mid-grey at the resting alpha. mobileDrectionButtonOpacity changes
		// only the alpha after this.
		and_forwardButton.color = (new Color( 0.5f, 0.5f, 0.5f, mobileButtonStartAlpha));
		and_backwardButton.color = (new Color( 0.5f, 0.5f, 0.5f, mobileButtonStartAlpha));
		and_turnForwardButton.color = (new Color( 0.5f, 0.5f, 0.5f, mobileButtonStartAlpha));
		and_turnBackwardButton.color = (new Color( 0.5f, 0.5f, 0.5f, mobileButtonStartAlpha));
		and_jumpButton.color = new Color( 0.5f, 0.5f, 0.5f, mobileButtonStartAlpha);
		
		
		
		// Two looping sources are added to this object. Idle plays from the start, and
		// acceleration starts the first frame a forward-motor branch runs.
		soundSource_idle = gameObject.AddComponent<AudioSource>();
		soundSource_idle.clip = sound_idle;
		soundSource_idle.volume = 0.5f;
		soundSource_idle.loop = true;
		soundSource_acceleration = gameObject.AddComponent<AudioSource>();
		soundSource_acceleration.clip = sound_acceleration;
		soundSource_acceleration.volume = 0.5f;
		soundSource_acceleration.loop = true;
		
		
		soundSource_idle.Play();
		
	}
	
	/// <summary>
	/// The branches are exclusive. Driving happens when the rider is alive and the level is
	/// running, the death handling when the rider is dead and the level is running, and velocity
	/// damping once the level is finished. The helper object must exist, or the first check throws.
	/// </summary>
	private void Update () {
		
		if( !playerIsDead && !motorControlHelperObj.GetComponent<motorControlHelper>().levelIsFinished )
		{
			if( runingMobileDevice )
			{
				motorControlMobile();
				mobileButtons();
			}
			else
			{
				
				motorControlKeyboard();
				
			}
		}
		
		else if( playerIsDead && !motorControlHelperObj.GetComponent<motorControlHelper>().levelIsFinished )
		{
			// After death the engine sound eases toward pitch 1 and volume 0.5. Once the pitch
			// falls below 1.2 it swaps back to the idle loop. Time.deltaTime is scaled, so this
			// easing slows during the slow-motion period.
			soundSource_acceleration.pitch = Mathf.Lerp(soundSource_acceleration.pitch, 1, 2 * Time.deltaTime);
			soundSource_acceleration.volume = Mathf.Lerp(soundSource_acceleration.volume, 0.5f, 2 * Time.deltaTime);
			
			
			if( soundSource_acceleration.pitch < 1.2f )
			{
				if( soundSource_acceleration.isPlaying )
				{
					soundSource_acceleration.Stop();
				}
				
				if( !soundSource_idle.isPlaying )
				{
					soundSource_idle.Play();
				}	
			}
			
			
			if( callOneTimePlayerDeath == false )
			{
				playerDeath();
				callOneTimePlayerDeath = true;
			}
		}
		
		else if( motorControlHelperObj.GetComponent<motorControlHelper>().levelIsFinished )
		{
			// Velocity is multiplied by 0.97 once per rendered frame, so the damping depends on
			// frame rate. After 60 frames the speed is 0.97^60 ≈ 0.16 of its value.
			rigidbody.velocity = rigidbody.velocity * 0.97f;
		}
		
		
		
	}
	

	/// <summary>
	/// Runs each frame in this order: lean, forward drive with sound, jump, brake, smoke. The brake
	/// step reads bikerState before setting it, so a brake takes effect on the drive step of the
	/// following frame.
	/// </summary>
	private void motorControlKeyboard()
	{
		
		transform.rigidbody.centerOfMass = massCenter.localPosition;
		
		if ((backWheel.GetComponent<wheelIsGround>().IsGrounded && frontWheel.GetComponent<wheelIsGround>().IsGrounded) || 
			(!backWheel.GetComponent<wheelIsGround>().IsGrounded && !frontWheel.GetComponent<wheelIsGround>().IsGrounded))
		{
			transform.rigidbody.centerOfMass = Vector3.Lerp(transform.rigidbody.centerOfMass, massCenter.localPosition, 10 * Time.deltaTime);
		}
		
		
		// Negated, so a negative Horizontal axis gives a positive value and a +z
		// (counter-clockwise) torque.
		float motor_turn = -Input.GetAxis("Horizontal");
		
		////// TURN MOTOR //////
		
		if( motor_turn > 0 )
		{
			motorTurnVal = Mathf.Lerp(motorTurnVal, 800 * Time.deltaTime, 0.5f * Time.deltaTime); 
			
			// When the bike is nearly stopped (speed under 0.5) with the back wheel down, a
			// HingeJoint is added. With no connected body it pins the bike to the world at that
			// local anchor near the back wheel, around the z axis, so the torque below pivots the
			// bike there. The GetComponent check keeps it to one joint.
			if( !GetComponent<HingeJoint>() && backWheel.GetComponent<wheelIsGround>().IsGrounded )
			{
				if( rigidbody.velocity.magnitude < 0.5f )
				{
					gameObject.AddComponent<HingeJoint>();
					HingeJoint hinge = GetComponent<HingeJoint>();
					
					hinge.anchor = new Vector3(-0.82f, -0.09f, 0);
					hinge.axis = new Vector3(0, 0, 1);
					
					transform.rigidbody.AddRelativeForce(transform.up * 10000 * Time.deltaTime); 
				}
				
			}
			
			// 1,000,000 × deltaTime is about 16,667 per frame at 60 fps. maxAngularVelocity from
			// Start caps the resulting spin.
			transform.rigidbody.AddTorque( new Vector3(0,0,1) * 1000000 * Time.deltaTime);
		}
		else if( motor_turn < 0 )
		{
			motorTurnVal = Mathf.Lerp(motorTurnVal, -800 * Time.deltaTime, 0.5f * Time.deltaTime); 
			
			
			// Mirror of the branch above. The pivot anchor sits near the front wheel and needs the
			// front wheel grounded.
			if( !GetComponent<HingeJoint>() && frontWheel.GetComponent<wheelIsGround>().IsGrounded )
			{
				if( rigidbody.velocity.magnitude < 0.5f )
				{
					gameObject.AddComponent<HingeJoint>();
					HingeJoint hinge = GetComponent<HingeJoint>();
					
					hinge.anchor = new Vector3(0.91f, -0.18f, 0);
					hinge.axis = new Vector3(0, 0, 1);
					
					transform.rigidbody.AddRelativeForce(transform.up * -10000 * Time.deltaTime); 
				}
				
			}
			
			transform.rigidbody.AddTorque( new Vector3(0,0,1) * -1000000 * Time.deltaTime);			
		}
		else
		{
			// With no lean input, the centre of mass eases back and any pivot hinge is removed, so
			// the bike rolls freely again.
			transform.rigidbody.centerOfMass = Vector3.Lerp(transform.rigidbody.centerOfMass, massCenter.localPosition, 10 * Time.deltaTime);
			
			Destroy(this.gameObject.GetComponent<HingeJoint>());
		}
		
		
		
		
		////////// FORWARD MOTOR //////////
		if ( transform.rigidbody.velocity.sqrMagnitude < maxSpeed
			&& backWheel.GetComponent<wheelIsGround>().IsGrounded
				&& bikerState != bikerState_break )
		{
			
			if( Input.GetAxis("Vertical") > 0 )
			{
				MotorDirection = 1;
			}
			else if( Input.GetAxis("Vertical") < 0 )
			{
				MotorDirection = -1;
			}
			else
			{
				MotorDirection = 0;
			}
			
			// SOUND //
			
			if( soundSource_idle.isPlaying  )
			{
				soundSource_idle.Stop();
			}
			
			// Pitch eases toward 1 + |axis| and volume toward 0.5 + |axis|. Full throttle
			// therefore aims at pitch 2, and no throttle at pitch 1.
			soundSource_acceleration.pitch = Mathf.Lerp(soundSource_acceleration.pitch, Mathf.Abs(Input.GetAxis("Vertical")) + 1, 4 * Time.deltaTime);
			soundSource_acceleration.volume = Mathf.Lerp(soundSource_acceleration.volume, Mathf.Abs(Input.GetAxis("Vertical")) + 0.5f, 4 * Time.deltaTime);
			

			if( soundSource_acceleration.isPlaying == false )
			{
				soundSource_acceleration.Play();
			}
			
		
			
			// The force acts at the mass-centre point moved 2 units back in z. A negative Vertical
			// axis reverses the push along transform.right.
			Vector3 massCenterPosition = new Vector3( massCenter.position.x, massCenter.position.y, 
				massCenter.position.z - 2 );
			transform.rigidbody.AddForceAtPosition(transform.right * motorForce * 
				Input.GetAxis("Vertical") * Time.deltaTime * 200, massCenterPosition); 			
			
			// sqrMagnitude > 1 means speed above 1, which is when the state becomes move.
			if(rigidbody.velocity.sqrMagnitude > 1 )
			{
				bikerState = bikerState_move;
			}
			
		}
		
		
		
		/////// JUMP CONTROL //////
		if ( Input.GetKeyDown(KeyCode.Space) )
		{
			
			
			
			// A jump needs either wheel on the ground. The direction comes from the last
			// MotorDirection, so holding a key at take-off adds a ±100 sideways velocity in
			// motorJump.
			if( backWheel.GetComponent<wheelIsGround>().IsGrounded || 
				frontWheel.GetComponent<wheelIsGround>().IsGrounded )
			{
				if( bikerState != bikerState_jump )
				{
					bikerState = bikerState_jump;
					if (MotorDirection > 0 )
					{
						StartCoroutine(motorJump(1));
					} 
					else if (MotorDirection < 0 )
					{
						StartCoroutine(motorJump(-1));
					}
					else 
					{
						StartCoroutine(motorJump(0));
					}
				}
			}
			
		}
		
		
		////////// BRAKE //////////
		
		if ( Input.GetKey(KeyCode.LeftShift) && ( backWheel.GetComponent<wheelIsGround>().IsGrounded || 
				frontWheel.GetComponent<wheelIsGround>().IsGrounded ) )
		{
			// Braking locks each grounded wheel: its mass becomes 200 and all rotation is frozen.
			// A wheel in the air keeps spinning freely.
			bikerState = bikerState_break;
			
			if( backWheel.GetComponent<wheelIsGround>().IsGrounded )
			{
				backWheel.rigidbody.mass = 200;
				backWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
			}
			if( frontWheel.GetComponent<wheelIsGround>().IsGrounded )
			{	
				frontWheel.rigidbody.mass = 200;
				frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
			}
			soundSource_acceleration.pitch = Mathf.Lerp(soundSource_acceleration.pitch, 1, 4 * Time.deltaTime);
			soundSource_acceleration.volume = Mathf.Lerp(soundSource_acceleration.volume, 0.5f, 4 * Time.deltaTime);
		}
		else if ( Input.GetKeyUp(KeyCode.LeftShift) )
		{
			// Runs only on the frame LeftShift is released. Both wheels go back to mass 1 with z
			// rotation free, whichever wheels were locked.
			bikerState = bikerState_idle;
			backWheel.rigidbody.mass = 1;
			frontWheel.rigidbody.mass = 1;
			backWheel.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}
		
		
		
		////////// SMOKE //////////
		if( backWheel.GetComponent<wheelIsGround>().IsGrounded )
		{
			// Emission is 0.5 × speed². At speed 10 that is 50 for both min and max, and it is 0
			// whenever the back wheel leaves the ground.
			smoke.maxEmission = 0.5f * transform.rigidbody.velocity.sqrMagnitude;
			smoke.minEmission = 0.5f * transform.rigidbody.velocity.sqrMagnitude;
		}
		else 
		{
			smoke.maxEmission = 0;
			smoke.minEmission = 0;
		}
		
		
	}
	
	/// <summary>
	/// Same lean, drive and smoke logic as the keyboard path, with motorAngle in place of
	/// motor_turn and and_forwardBike in place of the Vertical axis. Jump, brake and pause are
	/// handled in mobileButtons instead.
	/// </summary>
	private void motorControlMobile()
	{
		
		if ((backWheel.GetComponent<wheelIsGround>().IsGrounded && frontWheel.GetComponent<wheelIsGround>().IsGrounded) ||
			(!backWheel.GetComponent<wheelIsGround>().IsGrounded && !frontWheel.GetComponent<wheelIsGround>().IsGrounded))
		{
			transform.rigidbody.centerOfMass = Vector3.Lerp(transform.rigidbody.centerOfMass, massCenter.localPosition, 10 * Time.deltaTime);
		}
		
		///// MOBILE TURN CONTROL /////
		
		if( motorAngle > 0 )
		{
			if( !GetComponent<HingeJoint>() && backWheel.GetComponent<wheelIsGround>().IsGrounded )
			{
				if( rigidbody.velocity.magnitude < 0.5f )
				{
					gameObject.AddComponent<HingeJoint>();
					HingeJoint hinge = GetComponent<HingeJoint>();
					
					hinge.anchor = new Vector3(-0.82f, -0.09f, 0);
					hinge.axis = new Vector3(0, 0, 1);
					
					transform.rigidbody.AddRelativeForce(transform.up * 10000 * Time.deltaTime); 
				}
				
			}
			
			transform.rigidbody.AddTorque( new Vector3(0,0,1) * 1000000 * Time.deltaTime);
		}
		else if( motorAngle < 0 )
		{
			if( !GetComponent<HingeJoint>() && frontWheel.GetComponent<wheelIsGround>().IsGrounded )
			{
				if( rigidbody.velocity.magnitude < 0.5f )
				{
					gameObject.AddComponent<HingeJoint>();
					HingeJoint hinge = GetComponent<HingeJoint>();
					
					hinge.anchor = new Vector3(0.91f, -0.18f, 0);
					hinge.axis = new Vector3(0, 0, 1);
					
					transform.rigidbody.AddRelativeForce(transform.up * -10000 * Time.deltaTime); 
				}
				
			}
			
			transform.rigidbody.AddTorque( new Vector3(0,0,1) * -1000000 * Time.deltaTime);			
		}
		else
		{
			transform.rigidbody.centerOfMass = Vector3.Lerp(transform.rigidbody.centerOfMass, massCenter.localPosition, 10 * Time.deltaTime);			
			Destroy(this.gameObject.GetComponent<HingeJoint>());
		}
		
		/////// MOBILE FORWARD MOTOR CONTROL ///////
		
		if ( transform.rigidbody.velocity.sqrMagnitude < maxSpeed
			&& backWheel.GetComponent<wheelIsGround>().IsGrounded
				&& bikerState != bikerState_break )
		{
			
			if( soundSource_idle.isPlaying  )
			{
				soundSource_idle.Stop();
			}
			
			soundSource_acceleration.pitch = Mathf.Lerp(soundSource_acceleration.pitch, Mathf.Abs(and_forwardBike) + 1, 4 * Time.deltaTime);
			soundSource_acceleration.volume = Mathf.Lerp(soundSource_acceleration.volume, Mathf.Abs(and_forwardBike) + 0.5f, 4 * Time.deltaTime);
			
			if( soundSource_acceleration.isPlaying == false )
			{
				soundSource_acceleration.Play();
			}
			
			Vector3 massCenterPosition = new Vector3( massCenter.position.x, massCenter.position.y, 
				massCenter.position.z - 2 );
			transform.rigidbody.AddForceAtPosition(transform.right * motorForce * 
				and_forwardBike * Time.deltaTime * 200, massCenterPosition); 
			
		}
		
		
		////////// SMOKE CONTROL //////////
		
		if( backWheel.GetComponent<wheelIsGround>().IsGrounded )
		{
			smoke.maxEmission = 0.5f * transform.rigidbody.velocity.sqrMagnitude;
			smoke.minEmission = 0.5f * transform.rigidbody.velocity.sqrMagnitude;
		}
		else 
		{
			smoke.maxEmission = 0;
			smoke.minEmission = 0;
		}
		
		
		
	}
	
	
	/// <summary>
	/// Sets the jumpHelper body's vertical velocity to 600 and keeps its z. A positive dir adds 100
	/// to x and a negative dir subtracts 100. Because the state is reset before the yield, all of
	/// the work runs inside StartCoroutine.
	/// </summary>
	IEnumerator motorJump(int dir)
	{
		if (dir > 0 )
		{
			jumpHelper.rigidbody.velocity = new Vector3( jumpHelper.rigidbody.velocity.x + 100, 600, jumpHelper.rigidbody.velocity.z);
			
		}
		else if (dir < 0 )
		{
			jumpHelper.rigidbody.velocity = new Vector3( jumpHelper.rigidbody.velocity.x - 100, 600, jumpHelper.rigidbody.velocity.z);
			
		}
		else 
		{
			jumpHelper.rigidbody.velocity = new Vector3( jumpHelper.rigidbody.velocity.x, 600, jumpHelper.rigidbody.velocity.z);
		}
		bikerState = bikerState_idle;
		yield return null;
	}
	
	/// <summary>
	/// Reached only through the Update latch. It shows an ad, passes -1 to addScore, frees all
	/// constraints, turns off the smoke, removes the body fix joint and the ragdoll joints, points
	/// the camera at the ragdoll and unparents it so it no longer moves with the bike. It then
	/// starts slow motion.
	/// </summary>
	private void playerDeath()
	{
		playerIsDead = true;
		
		motorControlHelperScript.showAd();
		
		motorControlHelperObj.GetComponent<motorControlHelper>().addScore(-1, false);
		
		// The centre of mass moves 0.5 forward in z, so the body can now tip out of the plane,
		// since unfreezeAllRigidbody clears the position-z freeze.
		transform.rigidbody.centerOfMass = new Vector3 (transform.rigidbody.centerOfMass.x, 
							transform.rigidbody.centerOfMass.y, transform.rigidbody.centerOfMass.z+0.5f);
		unfreezeAllRigidbody(transform);
		smoke.maxEmission = 0;
		smoke.minEmission = 0;
		
		Destroy(bodyFixJoint.gameObject);
		// Runs on the ragdoll's parent, so joints on every descendant of that parent are stripped,
		// while the parent keeps its own.
		detachRagdollStaticJoint(ragdollRoot.parent);
		Camera.main.GetComponent<smootFollow2D>().target = ragdollRoot;
		
		ragdollRoot.parent.parent = null;
		if( affectedObje )
		{
			// The impulse scales with deltaTime, so at 60 fps it is about impactDirection × 0.17.
			affectedObje.rigidbody.AddForce(impactDirection * 10 * Time.deltaTime, ForceMode.Impulse);
		}
		
		// WaitForSeconds counts scaled time. At timeScale 0.2, one second of waiting lasts about
		// five real seconds.
		StartCoroutine(slowMotion(1));
		
		// CALL RESPAWN METHOD //
		if( Application.isEditor )
		{
			motorControlHelperObj.GetComponent<motorControlHelper>().respawn(this.transform);
		}
	}
	
	/// <summary>
	/// Depth-first walk that destroys each SpringJoint and HingeJoint under trans. Destroy takes
	/// effect at the end of the frame, so childCount stays stable during the loop.
	/// </summary>
	private void detachRagdollStaticJoint(Transform trans)
	{
		for( int i = 0; i < trans.childCount; i++ )
		{
			
			Transform childrenObj = trans.GetChild(i);
			
			if( childrenObj.GetComponent<SpringJoint>() )
			{
				Destroy(childrenObj.GetComponent<SpringJoint>());
			}
			
			if( childrenObj.GetComponent<HingeJoint>() )
			{
				Destroy(childrenObj.GetComponent<HingeJoint>());
			}
			
			if( childrenObj.childCount > 0 )
			{
				detachRagdollStaticJoint (childrenObj);
			}
		}
	}
	
	
	
	/// <summary>
	/// Clears every constraint on trans and on all its descendants. Objects without a rigidbody are
	/// skipped, but their children are still visited.
	/// </summary>
	private void unfreezeAllRigidbody(Transform trans)
	{
		if( trans.rigidbody )
		{
			
			trans.rigidbody.constraints = RigidbodyConstraints.None;
		}
		
		for( int i = 0; i < trans.childCount; i++ )
		{
			Transform childrenObj = trans.GetChild(i);
			if( childrenObj.rigidbody )
			{
				childrenObj.rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			if( childrenObj.childCount > 0 )
			{
				unfreezeAllRigidbody( childrenObj );
			}
		}
	}
	
	/// <summary>
	/// The time scale is lowered only when it is exactly 1, and fixedDeltaTime moves with it. At
	/// 0.2, physics steps every 0.004 s of game time, which keeps the number of steps per real
	/// second unchanged. Both values go back to 1 and 0.02 after the wait.
	/// </summary>
	IEnumerator slowMotion(float time)
	{
		if( Time.timeScale == 1 )
		{
			Time.timeScale = 0.2f;
			Time.fixedDeltaTime = Time.timeScale * 0.02F;
		}
		
		yield return new WaitForSeconds(time);
		Time.timeScale = 1;
		Time.fixedDeltaTime = Time.timeScale * 0.02F;
		
		
		// CALL MENU IS SHOW MAKE PAUSE  //
		if( !Application.isEditor )
		{
			// Needs a prefab named "pauseMenu" in a Resources folder. Setting the flag stops
			// mobileButtons from reading touches while the menu is up.
			motorControlHelperObj.GetComponent<motorControlHelper>().pauseMenuIsShow = true;
			Instantiate(Resources.Load("pauseMenu", typeof(GameObject)));
		}
	}
	
	/// <summary>
	/// The three tag checks are independent ifs. The helper object is checked for checkpoints and
	/// points but not for the finish.
	/// </summary>
	private void OnTriggerEnter (Collider coll)
	{
		
		//////// CHECK POINT ////////
		if( coll.tag == "checkPoint" )
		{
			if( motorControlHelperObj )
			{
				// The spawn point sits 1 unit above the bottom of the trigger. A checkpoint at y
				// 10 with a y scale of 4 gives 10 − 2 + 1 = 9, at the z recorded in Start.
				motorControlHelperObj.GetComponent<motorControlHelper>().spawnPoint = 
					new Vector3(coll.transform.position.x, coll.transform.position.y - coll.transform.localScale.y/2 + 1, 
					motorControlHelperObj.GetComponent<motorControlHelper>().bikeStartZPos);
			}
		}
		
		
		//////// SCORE POINT ////////
		if( coll.tag == "point" )
		{
			if( motorControlHelperObj )
			{
				// The pickup must carry a point component. It is destroyed even when no helper
				// exists.
				motorControlHelperObj.GetComponent<motorControlHelper>().addScore(coll.transform.GetComponent<point>().score, true);
			}
			Destroy(coll.gameObject);
		}
		
		//////// FINISH POINT GAME ////////
		if( coll.tag == "finish" )
		{
			
			// IF THIS METHOD CALL MULTIPLE TIME SO WAIT //
			if( motorControlHelperObj.GetComponent<motorControlHelper>().levelIsFinished == false )
			{
				motorControlHelperObj.GetComponent<motorControlHelper>().levelIsFinished = true;
				StartCoroutine(levelFinish());
			}
			
			// CHANGE AND SAVE HIGH SCORE //
			if( motorControlHelperObj.GetComponent<motorControlHelper>().score > PlayerPrefs.GetInt("highScore" + Application.loadedLevelName) )
			{
				PlayerPrefs.SetInt("highScore" + Application.loadedLevelName, motorControlHelperObj.GetComponent<motorControlHelper>().score);
				PlayerPrefs.Save();
			}
			
			// DRAW LESS TIME //
			if( motorControlHelperObj.GetComponent<motorControlHelper>().milisec < PlayerPrefs.GetFloat("time" + Application.loadedLevelName) || 
				PlayerPrefs.GetFloat("time" + Application.loadedLevelName) == 0 )
			{
				PlayerPrefs.SetFloat("time" + Application.loadedLevelName, motorControlHelperObj.GetComponent<motorControlHelper>().milisec);
				PlayerPrefs.Save();
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Shows an ad, waits three seconds of scaled time, then spawns the "levelFinishMenu" prefab
	/// from Resources.
	/// </summary>
	IEnumerator levelFinish()
	{
		// SHOW INTERSTITIAL AD //
		motorControlHelperScript.showAd();
		
		yield return new WaitForSeconds(3);
		Instantiate(Resources.Load("levelFinishMenu", typeof(GameObject)));
	}
	

	/// <summary>
	/// These assignments replace any buttons set in the inspector. "turnLeftButton" feeds the
	/// turnBackward fields and "turnRightButton" the turnForward fields.
	/// </summary>
	private void getMobileButton()
	{
		and_forwardButton = GameObject.Find("forwardButton").GetComponent<GUITexture>();
		and_backwardButton = GameObject.Find("backwardButton").GetComponent<GUITexture>();
		and_turnBackwardButton = GameObject.Find("turnLeftButton").GetComponent<GUITexture>();
		and_turnForwardButton = GameObject.Find("turnRightButton").GetComponent<GUITexture>();
		and_pauseButton = GameObject.Find("pauseButton").GetComponent<GUITexture>();
		and_jumpButton = GameObject.Find("jumpButton").GetComponent<GUITexture>();
	}
	
	/// <summary>
	/// Each touch is tested against every button. A button is held while a live touch is over it.
	/// It is released when a touch ends over it, or when the tracked finger moves off or is
	/// cancelled.
	/// </summary>
	private void mobileButtons()
	{
		if( !motorControlHelperObj.GetComponent<motorControlHelper>().pauseMenuIsShow )
		{
			
		
			foreach(Touch and_touch in Input.touches)
			{
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_forwardButton.HitTest(and_touch.position) )
				{
					and_MB_forwardFingerId = and_touch.fingerId;
					// A fresh press on forward while the bike moves left brakes instead of
					// throttling. Later frames of the same touch skip the throttle because
					// bikerState is break. If the bike is not moving left, the Began frame does
					// nothing and throttle starts on the next frame.
					if( and_touch.phase == TouchPhase.Began && and_forwardButton.HitTest(and_touch.position) && !IsBrake)
					{
						if (rigidbody.velocity.x < 0) {
							IsBrake = true;
							bikerState = bikerState_break;
							if (backWheel.GetComponent<wheelIsGround> ().IsGrounded) {
								backWheel.rigidbody.mass = 200;
								backWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
							}
							if (frontWheel.GetComponent<wheelIsGround> ().IsGrounded) {
								frontWheel.rigidbody.mass = 200;
								frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
							}
							soundSource_acceleration.pitch = Mathf.Lerp (soundSource_acceleration.pitch, 1, 4 * Time.deltaTime);
							soundSource_acceleration.volume = Mathf.Lerp (soundSource_acceleration.volume, 0.5f, 4 * Time.deltaTime);
						}
					}
					else if(bikerState != bikerState_break)
					{
						and_forwardBike = Mathf.Lerp(and_forwardBike, 1, 1.2f * Time.deltaTime);
						bikerState = bikerState_move;
						IsBrake = false;
					}
						
				}
				else if( and_touch.phase == TouchPhase.Ended && and_forwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_MB_forwardFingerId  && !and_forwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Canceled && and_touch.fingerId == and_MB_forwardFingerId )
				{
					// Any release resets the throttle to 0 and restores both wheels to mass 1,
					// whether or not they were braked.
					and_MB_forwardFingerId = -1;
					and_forwardBike = 0;
					bikerState = bikerState_idle;
					backWheel.rigidbody.mass = 1;
					frontWheel.rigidbody.mass = 1;
					backWheel.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
					frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				}
				
				/////////////////////////////
				
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_backwardButton.HitTest(and_touch.position) )
				{
					and_MB_backwardFingerId = and_touch.fingerId;
					if( and_touch.phase == TouchPhase.Began && and_backwardButton.HitTest(and_touch.position) && !IsBrake)
					{
						// Mirror of the forward button: a fresh backward press brakes while the
						// bike moves right.
						if (rigidbody.velocity.x > 0) {
							IsBrake = true;
							bikerState = bikerState_break;
							if (backWheel.GetComponent<wheelIsGround> ().IsGrounded) {
								backWheel.rigidbody.mass = 200;
								backWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
							}
							if (frontWheel.GetComponent<wheelIsGround> ().IsGrounded) {
								frontWheel.rigidbody.mass = 200;
								frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
							}
							soundSource_acceleration.pitch = Mathf.Lerp (soundSource_acceleration.pitch, 1, 4 * Time.deltaTime);
							soundSource_acceleration.volume = Mathf.Lerp (soundSource_acceleration.volume, 0.5f, 4 * Time.deltaTime);
						}
					}
					else if(bikerState != bikerState_break)
					{
						and_forwardBike = Mathf.Lerp(and_forwardBike, -1, 1.2f * Time.deltaTime);
						bikerState = bikerState_move;
						IsBrake = false;
					}
				}
				else if( and_touch.phase == TouchPhase.Ended && and_backwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_MB_backwardFingerId  && !and_backwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Canceled && and_touch.fingerId == and_MB_backwardFingerId )
				{
					and_MB_backwardFingerId = -1;
					and_forwardBike = 0;
					bikerState = bikerState_idle;
					backWheel.rigidbody.mass = 1;
					frontWheel.rigidbody.mass = 1;
					backWheel.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
					frontWheel.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;	
				}
				
				//////////////////////
				
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_turnBackwardButton.HitTest(and_touch.position) )
				{
					// The turn buttons set a fixed lean of ±1 while held and 0 when the touch ends
					// on the button, slides off it or is cancelled.
					and_MB_turnBackwardFingerId = and_touch.fingerId;
					motorAngle = 1;	
				}
				else if( and_touch.phase == TouchPhase.Ended && and_turnBackwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_MB_turnBackwardFingerId  && !and_turnBackwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Canceled && and_touch.fingerId == and_MB_turnBackwardFingerId )
				{
					// Both turn buttons share motorAngle, so releasing either one sets it to 0,
					// even while the other is still held.
					and_MB_turnBackwardFingerId = -1;
					motorAngle = 0;
				}
				
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_turnForwardButton.HitTest(and_touch.position) )
				{
					and_MB_turnForwardFingerId = and_touch.fingerId;
					motorAngle = -1;
				}
				else if( and_touch.phase == TouchPhase.Ended && and_turnForwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_MB_turnForwardFingerId  && !and_turnForwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Canceled && and_touch.fingerId == and_MB_turnForwardFingerId )
				{
					and_MB_turnForwardFingerId = -1;
					motorAngle = 0;
				}
				
				
				// MOBILE JUMP CONTROL //
				
				if( and_touch.phase == TouchPhase.Began &&
					and_jumpButton.HitTest(and_touch.position) )
				{
					// Unlike the keyboard jump, this has no check against an existing jump state.
					// The cast truncates, so a throttle of 0.9 gives dir 0, and only exactly ±1
					// adds the sideways push.
					if( backWheel.GetComponent<wheelIsGround>().IsGrounded || frontWheel.GetComponent<wheelIsGround>().IsGrounded)
					{
						bikerState = bikerState_jump;
						StartCoroutine(motorJump((int)and_forwardBike));
					}
					
				}
				
				// MOBILE PAUSE BUTTON //
				
				
				if( and_touch.phase == TouchPhase.Began && and_pauseButton.HitTest(and_touch.position) )
				{
					// Pausing sets the time scale to 0 and raises the menu flag, which skips this
					// method's touch handling from the next frame on.
					Time.timeScale = 0;
					motorControlHelperObj.GetComponent<motorControlHelper>().pauseMenuIsShow = true;
					Instantiate(Resources.Load("pauseMenu", typeof(GameObject)));
				}
				
				// This is called inside the touch loop, so with two touches it runs twice per
				// frame, and each call walks all touches again.
				mobileDrectionButtonOpacity();
			}
		}
	}
	
	private void mobileDrectionButtonOpacity()
	{
		
		// Opacity is updated only with fewer than three touches. Each held button fades toward
		// alpha 0.5 at 0.6 × deltaTime, about +0.004 on the first frame at 60 fps from the 0.098
		// rest.
		if( Input.touchCount < 3 )
		{
		
			foreach(Touch and_touch in Input.touches)
			{
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_forwardButton.HitTest(and_touch.position) )
				{
					and_forwardFingerId = and_touch.fingerId;
					float alpha = Mathf.Lerp(and_forwardButton.color.a, 0.5f, 6 * 0.1f * Time.deltaTime);
					and_forwardButton.color = new Color(and_forwardButton.color.r, and_forwardButton.color.g, and_forwardButton.color.b, alpha);
				}
				else if( and_touch.phase == TouchPhase.Ended && and_forwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_forwardFingerId  && !and_forwardButton.HitTest(and_touch.position) )
				{
					and_forwardButton.color = new Color(and_forwardButton.color.r, and_forwardButton.color.g, and_forwardButton.color.b, 
						mobileButtonStartAlpha);
				}
				
				/////////////////////////////
				
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_backwardButton.HitTest(and_touch.position) )
				{
					and_backwardFingerId = and_touch.fingerId;
					float alpha = Mathf.Lerp(and_backwardButton.color.a, 0.5f, 6 * 0.1f * Time.deltaTime);
					and_backwardButton.color = new Color(and_backwardButton.color.r, and_backwardButton.color.g, and_backwardButton.color.b, alpha);	
				}
				else if( and_touch.phase == TouchPhase.Ended && and_backwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_backwardFingerId  && !and_backwardButton.HitTest(and_touch.position) )
				{
					and_backwardButton.color = new Color(and_backwardButton.color.r, and_backwardButton.color.g, and_backwardButton.color.b, 
						mobileButtonStartAlpha);
				}
				
				//////////////////////
				
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_turnBackwardButton.HitTest(and_touch.position) )
				{
					and_turnBackwardFingerId = and_touch.fingerId;
					float alpha = Mathf.Lerp(and_turnBackwardButton.color.a, 0.5f, 6 * 0.1f * Time.deltaTime);
					and_turnBackwardButton.color = new Color(and_turnBackwardButton.color.r, and_turnBackwardButton.color.g, and_turnBackwardButton.color.b, alpha);
				}
				else if( and_touch.phase == TouchPhase.Ended && and_turnBackwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_turnBackwardFingerId  && !and_turnBackwardButton.HitTest(and_touch.position) )
				{
					and_turnBackwardButton.color = new Color(and_turnBackwardButton.color.r, and_turnBackwardButton.color.g, and_turnBackwardButton.color.b, 
						mobileButtonStartAlpha);
				}
				
				if( and_touch.phase != TouchPhase.Ended && and_touch.phase != TouchPhase.Canceled &&
					and_turnForwardButton.HitTest(and_touch.position) )
				{
					and_turnForwardFingerId = and_touch.fingerId;
					float alpha = Mathf.Lerp(and_turnForwardButton.color.a, 0.5f, 6 * 0.1f * Time.deltaTime);
					and_turnForwardButton.color = new Color(and_turnForwardButton.color.r, and_turnForwardButton.color.g, and_turnForwardButton.color.b, alpha);
				}
				else if( and_touch.phase == TouchPhase.Ended && and_turnForwardButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_turnForwardFingerId  && !and_turnForwardButton.HitTest(and_touch.position) )
				{
					and_turnForwardButton.color = new Color(and_turnForwardButton.color.r, and_turnForwardButton.color.g, and_turnForwardButton.color.b, 
						mobileButtonStartAlpha);
				}
				
				if( and_touch.phase == TouchPhase.Began &&
					and_jumpButton.HitTest(and_touch.position) )
				{
					and_jumpFingerId = and_touch.fingerId;
					// The jump button jumps straight to full opacity on press and snaps back to
					// the resting alpha on release.
					and_jumpButton.color = new Color(and_jumpButton.color.r, and_jumpButton.color.g, and_jumpButton.color.b,1);
				}
				else if( and_touch.phase == TouchPhase.Ended && and_jumpButton.HitTest(and_touch.position) ||
					and_touch.phase == TouchPhase.Moved && and_touch.fingerId == and_jumpFingerId  && !and_jumpButton.HitTest(and_touch.position) )
				{
					and_jumpButton.color = new Color(and_jumpButton.color.r, and_jumpButton.color.g, and_jumpButton.color.b, 
						mobileButtonStartAlpha);	
				}
			}
		}
	}


}
