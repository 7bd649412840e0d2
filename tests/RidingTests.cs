/*
 * Rides the bike in a level reached through Run.Level, which first passes the menu flight and the
 * loading screen. The checks read the player's rigidbodies, its private fields through Run.Field's
 * reflection, and the helper object's score, time and spawn point. Keyboard tests use axis and key
 * steps. Touch tests start with phone set to true and press the on-screen buttons with touch
 * steps, or in Release put touches straight into Host.touches one frame at a time.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A level's start and the bike: keyboard and touch riding, checkpoints and points, its parts.
/// </summary>
public class RidingTests
{
	/// <summary>
	/// The alpha the touch buttons rest at when not held; a held button is brighter and falls back
	/// to this value on release.
	/// </summary>
	const float dim = 100f / 1024;

	[Fact]
	public void LevelStartSpawnsTheBikeWithFollowingCameraHudAndDimScaledButtons ()
	{
		Run.Level (true);
		motorControl player = Run.Player;
		// The default motor index 0 spawns a player named plainly motor, at the start point.
		Assert.Equal ("motor", player.name);
		Run.Near (new Vector3 (0, 1, 0), player.transform.position);
		Assert.Contains ("Score: 0", Host.Texts ());
		Assert.Contains (Host.Texts (), t => t.StartsWith ("Time: 00."));
		GUITexture forward = Run.Find ("forwardButton").GetComponent<GUITexture> ();
		Assert.Equal (new Rect (260f / 678 * 1280, -200f / 424 * 800, 70f / 678 * 1280, 70f / 424 * 800), forward.pixelInset);
		Assert.Equal (dim, forward.color.a);
		// Eighty frames of throttle move the bike far enough for the follow camera to show it: the
		// camera's x must pass half the player's x.
		Run.Play ("touch forwardButton 80");
		Assert.Same (player.transform, Camera.main.GetComponent<smootFollow2D> ().target);
		Assert.True (Camera.main.transform.position.x > 0.5f * player.transform.position.x, "camera " + Camera.main.transform.position);
		// While paused, the helper's milisec stays fixed through 50 frames.
		Run.Play ("touch pauseButton 2");
		float paused = Run.Helper.milisec;
		Run.Play ("wait 50");
		Assert.Equal (paused, Run.Helper.milisec);
	}

	[Fact]
	public void VerticalThrottlesUnderTheSpeedCapWithEngineSoundAndSmoke ()
	{
		Run.Level ();
		motorControl player = Run.Player;
		Run.Play ("axis Vertical 1 10");
		Rigidbody body = player.rigidbody;
		// The engine sources are private, so they are read by reflection.
		AudioSource engine = Run.Field<AudioSource> (player, "soundSource_acceleration");
		Assert.True (body.velocity.x > 3);
		Assert.True (engine.isPlaying && engine.pitch > 1 && engine.volume > 0.5f);
		Assert.False (Run.Field<AudioSource> (player, "soundSource_idle").isPlaying);
		// The smoke emission equals half the squared speed to three places; at a speed of 4, that
		// is 8.
		Assert.Equal (0.5f * body.velocity.sqrMagnitude, player.smoke.maxEmission, 3);
		// Sixty more frames of full throttle still leave the speed under 15.
		Run.Play ("axis Vertical 1 60");
		Assert.True (body.velocity.magnitude < 15, "over the cap: " + body.velocity);
	}

	[Fact]
	public void HorizontalLeansWithAWheelHingeAtAStandstillThatGoesOnRelease ()
	{
		Run.Level ();
		motorControl player = Run.Player;
		// Leaning left at a standstill adds a hinge with its anchor at -0.82 on x and tilts the
		// bike between 5 and 90 degrees.
		Run.Play ("axis Horizontal -1 10");
		Assert.Equal (-0.82f, player.GetComponent<HingeJoint> ().anchor.x);
		float turned = player.transform.rotation.eulerAngles.z;
		Assert.True (turned > 5 && turned < 90, "turned " + turned);
		// One frame without input removes the hinge.
		Run.Play ("wait 1");
		Assert.Null (player.GetComponent<HingeJoint> ());
	}

	[Fact]
	public void SpaceJumpsTheWayTheThrottleLastWent ()
	{
		Run.Level ();
		Rigidbody helper = Run.Player.jumpHelper.rigidbody;
		// Forward throttle followed by a jump gives the jump helper a sideways push of 100 with
		// 600 upward, while reverse throttle gives the upward push alone.
		Run.Play ("axis Vertical 1 2; key Space 1");
		Assert.Equal (new Vector3 (100, 600, 0), helper.velocity);
		Run.Play ("axis Vertical -1 2; key Space 1");
		Assert.Equal (new Vector3 (0, 600, 0), helper.velocity);
	}

	[Fact]
	public void LeftShiftLocksTheGroundedWheelsAndStopsThrottleUntilReleased ()
	{
		Run.Level ();
		motorControl player = Run.Player;
		// Holding LeftShift makes the wheels heavy (mass 200) and freezes their rotation, so even
		// with throttle the bike stays below 1 along x.
		Run.Play ("key LeftShift 5; axis Vertical 1 5");
		Assert.Equal (200, player.backWheel.rigidbody.mass);
		Assert.Equal (200, player.frontWheel.rigidbody.mass);
		Assert.Equal (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, player.backWheel.rigidbody.constraints);
		Assert.True (player.rigidbody.velocity.x < 1);
		// One frame after release, the mass is 1 again and the front wheel may turn about z once
		// more.
		Run.Play ("wait 1");
		Assert.Equal (1, player.backWheel.rigidbody.mass);
		Assert.Equal (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, player.frontWheel.rigidbody.constraints);
	}

	[Fact]
	public void TouchButtonsThrottleBrakeLeanJumpAndBrightenWhileHeld ()
	{
		Run.Level (true);
		motorControl player = Run.Player;
		GUITexture forward = Run.Find ("forwardButton").GetComponent<GUITexture> ();
		// One frame held brightens the forward button above the resting alpha; after a longer
		// press ends, the alpha is back at dim.
		Run.Play ("touch forwardButton 1");
		Assert.True (forward.color.a > dim);
		Run.Play ("touch forwardButton 60");
		Assert.True (player.rigidbody.velocity.x > 1);
		Assert.Equal (dim, forward.color.a);
		// The backward button locks the back wheel while it is held, and the lock goes away after
		// the press.
		Run.Play ("touch backwardButton 1");
		Assert.Equal (200, player.backWheel.rigidbody.mass);
		Run.Play ("touch backwardButton 2");
		Assert.Equal (1, player.backWheel.rigidbody.mass);
		Run.Play ("touch turnLeftButton 10");
		float turned = player.transform.rotation.eulerAngles.z;
		Assert.True (turned > 5 && turned < 90, "turned " + turned);
		// The jump button gives the same upward 600 as Space and shows at full alpha.
		Run.Play ("touch jumpButton 1");
		Assert.Equal (600, player.jumpHelper.rigidbody.velocity.y);
		Assert.Equal (1, Run.Find ("jumpButton").GetComponent<GUITexture> ().color.a);

		// A finger that slides off a button, or whose touch is cancelled, lets go of it.
		Vector2 away = new Vector2 (640, 400);
		// The finger slides to the middle of the screen, off the button, which zeroes the lean
		// angle as a release would.
		Release ("turnRightButton", away, TouchPhase.Moved);
		Assert.Equal (0, Run.Field<float> (player, "motorAngle"));
		Release ("turnLeftButton", Host.ScreenPoint (Run.Find ("turnLeftButton")), TouchPhase.Canceled);
		Assert.Equal (0, Run.Field<float> (player, "motorAngle"));
		Release ("forwardButton", Host.ScreenPoint (Run.Find ("forwardButton")), TouchPhase.Canceled);
		Assert.Equal (0, Run.Field<float> (player, "and_forwardBike"));
	}

	/// <summary>
	/// One finger pressing the button for two frames, then the last phase at the given point.
	/// </summary>
	static void Release (string button, Vector2 last, TouchPhase phase)
	{
		Vector2 on = Host.ScreenPoint (Run.Find (button));
		// Each frame holds exactly this one touch, so no earlier finger stays on a button.
		foreach (Touch t in new[] { new Touch { position = on, phase = TouchPhase.Began }, new Touch { position = on, phase = TouchPhase.Stationary }, new Touch { position = last, phase = phase } }) {
			Host.touches.Clear ();
			Host.touches.Add (t);
			Host.Frame ();
		}
		// Cleared again afterwards so later steps start with no finger down.
		Host.touches.Clear ();
	}

	[Fact]
	public void CheckpointSetsTheRespawnPointAndAPointScoresOnce ()
	{
		Run.Level ();
		Run.Play ("axis Vertical 1 40");
		// Forty frames of throttle reach the point pickup: the score becomes 10, the point object
		// is gone, and the label turns green.
		Assert.Equal (10, Run.Helper.score);
		Assert.Null (Run.Find ("point"));
		GUIText label = Run.Find ("score").GetComponent<GUIText> ();
		Assert.Equal ("10", label.text);
		Assert.Equal (new Color (45f / 256, 218f / 256, 38f / 256), label.color);
		// The point leaves the respawn point at the start; after 110 more frames the checkpoint at
		// x 40 moves it there, and the score stays 10 because the point cannot be taken twice.
		Run.Near (new Vector3 (0, 1, 0), Run.Helper.spawnPoint);
		Run.Play ("wait 110");
		Assert.Equal (10, Run.Helper.score);
		Run.Near (new Vector3 (40, 1, 0), Run.Helper.spawnPoint);
	}

	[Fact]
	public void WheelsKnowTheGroundAndTheSuspensionFollowsThem ()
	{
		Run.Level ();
		motorControl player = Run.Player;
		Assert.True (player.backWheel.GetComponent<wheelIsGround> ().IsGrounded);
		Assert.True (player.frontWheel.GetComponent<wheelIsGround> ().IsGrounded);
		// Raising the back wheel by 0.5 and pushing the front wheel 0.3 on z lead, after two
		// frames, to a back suspension tilted to 315 degrees and a front suspension that moves to
		// z 0.3.
		player.backWheel.localPosition += new Vector3 (0, 0.5f, 0);
		player.frontWheel.localPosition += new Vector3 (0, 0, 0.3f);
		Run.Play ("wait 2");
		Assert.Equal (315, player.transform.FindChild ("backSuspension").localEulerAngles.x, 1);
		Run.Near (new Vector3 (0.6f, -0.2f, 0.3f), player.transform.FindChild ("frontSuspension").localPosition);
		// Lifting the bike 5 units clears the ground, so the back wheel reports that it is not
		// grounded.
		player.transform.position += new Vector3 (0, 5, 0);
		Run.Play ("wait 2");
		Assert.False (player.backWheel.GetComponent<wheelIsGround> ().IsGrounded);
	}
}
