/*
 * Xunit tests that drive a level through the Run and Host helpers: each test loads a level with
 * Run.Level, feeds scripted commands such as wait, touch, axis and key to Run.Play or Run.Until,
 * then checks the scene, Time.timeScale, PlayerPrefs, what Host.Shown and Host.Texts report, and
 * console text caught by Run.Output. Each "wait 1" is one 0.02 s step of the stubs' clock, so
 * counts of steps convert to seconds. Catching console text is how the ad stub, which only prints,
 * is observed.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A level's course: crash and respawn, the finish and the popups, ads and the hazards.
/// </summary>
public class LevelTests
{
	[Fact]
	public void TheBombKillsTheRiderWhoRespawnsInARebuiltLevel ()
	{
		Run.Level ();
		motorControl player = Run.Player;
		Transform level = Run.Helper.thisLevel;
		Run.Crash ();
		// The ragdoll has come loose from the rider's hierarchy.
		Assert.Null (player.ragdollRoot.parent.parent);
		Assert.Same (player.ragdollRoot, Camera.main.GetComponent<smootFollow2D> ().target);
		// Slow motion: the stub's deltaTime becomes 0.02 × 0.2 = 0.004 s a frame.
		Assert.Equal (0.2f, Time.timeScale);
		Assert.Equal (0, Run.Helper.score);
		Assert.Contains ("adImage", Host.Shown ());
		Run.Play ("wait 300");
		Assert.NotSame (player, Run.Player);
		Assert.False (Run.Player.playerIsDead);
		Run.Near (new Vector3 (0, 1, 0), Run.Player.transform.position);
		// level == null holds because the old level object was destroyed, and destroyed objects
		// compare equal to null.
		Assert.True (level == null && Run.Helper.thisLevel != null);
		Assert.Equal (1, Time.timeScale);
		Run.Helper.score = 5;
		Run.Crash ();
		// A crash costs one point: 5 becomes 4.
		Assert.Equal (4, Run.Helper.score);
	}

	[Fact]
	public void FinishSavesTheBestAndShowsTheMenuThreeSecondsLater ()
	{
		Run.Level ();
		Run.Finish ();
		Assert.Equal (10, PlayerPrefs.GetInt ("highScorelevel1"));
		float best = PlayerPrefs.GetFloat ("timelevel1");
		Assert.Contains ("adImage", Host.Shown ());
		// 140 and then 12 more frames are 2.8 s and 3.04 s at 0.02 s each, bracketing the three
		// seconds in the name.
		Run.Play ("wait 140");
		Assert.DoesNotContain ("nextLevelButton", Host.Shown ());
		Assert.True (Run.Player.rigidbody.velocity.magnitude < 1);
		float time = Run.Helper.milisec;
		Assert.InRange (time - best, 0, 0.15f);
		Run.Play ("wait 12");
		Assert.Contains ("nextLevelButton", Host.Shown ());
		// The clock no longer moves once the menu is up.
		Assert.Equal (time, Run.Helper.milisec);
	}

	[Fact]
	public void FinishMenuLoadsTheNextLevelRestartsOrGoesToTheMenu ()
	{
		Run.Level ();
		Run.Finish ();
		Run.Play ("wait 155", "touch nextLevelButton 2");
		// The stub's AsyncOperation reports 0 progress until the frame after the load starts.
		Assert.Contains ("LOADING... 0%", Host.Texts ());
		Run.Play ("wait 60");
		Assert.Equal ("level2", Application.loadedLevelName);
		Run.Finish ();
		Run.Play ("wait 155", "touch resetLevelButton 2", "wait 60");
		Assert.Equal ("level2", Application.loadedLevelName);
		Assert.False (Run.Helper.levelIsFinished);
		Run.Finish ();
		Run.Play ("wait 155", "touch mainMenuButton 2", "wait 60");
		Assert.Equal ("startScene", Application.loadedLevelName);
	}

	[Fact]
	public void PauseMenuContinuesRespawningTheDeadRestartsAndGoesToTheMenu ()
	{
		Run.Level (true);
		Run.Play ("touch pauseButton 2");
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("pauseMenuPopup", Host.Shown ());
		Run.Play ("touch continueButton 2");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Run.Helper.pauseMenuIsShow);
		Assert.DoesNotContain ("pauseMenuPopup", Host.Shown ());
		Run.Play ("touch backwardButton 110");
		motorControl dead = Run.Player;
		Assert.True (dead.playerIsDead);
		Run.Play ("wait 300");
		Assert.Contains ("continueButton", Host.Shown ());
		// Unlike the bomb crash, this death is not undone by waiting 300 frames; the continue
		// button brings the new rider.
		Assert.Same (dead, Run.Player);
		Run.Play ("touch continueButton 2", "wait 60");
		Assert.NotSame (dead, Run.Player);
		Assert.False (Run.Player.playerIsDead);
		Run.Play ("touch pauseButton 2", "touch resetButton 2", "wait 60");
		Assert.Equal ("level1", Application.loadedLevelName);
		Assert.True (Run.Helper.milisec < 1);
		Run.Play ("touch pauseButton 2", "touch mainMenuButton 2", "wait 60");
		Assert.Equal ("startScene", Application.loadedLevelName);
	}

	[Fact]
	public void AnAdShowsItsChildrenThenShowsAndPreparesAndXShowsOneAtOnce ()
	{
		Run.Level ();
		Assert.Contains ("ad shown", Run.Output (() => Run.Play ("key X 1")));
		Run.Finish ();
		Assert.Contains ("adImage", Host.Shown ());
		Assert.Contains ("adClose", Host.Shown ());
		// The ad stub prints between 48 and 52 frames after the finish, that is between 0.96 s and
		// 1.04 s.
		Assert.DoesNotContain ("ad shown", Run.Output (() => Run.Play ("wait 48")));
		Assert.Contains ("ad shown", Run.Output (() => Run.Play ("wait 4")));
		Assert.Contains ("ad prepared", Run.Output (() => Run.Play ("wait 150")));
		Assert.DoesNotContain ("adImage", Host.Shown ());
	}

	[Fact]
	public void TheTrapReleasesTheBombWhichKillsAndPushesThePlayer ()
	{
		Run.Level ();
		Rigidbody bombBody = Run.Find ("bomb").rigidbody;
		Assert.True (bombBody.isKinematic);
		// Holds Vertical at -1 one frame at a time until the trap lets the bomb body stop being
		// kinematic.
		Run.Until ("axis Vertical -1 1", () => !bombBody.isKinematic);
		Assert.False (Run.Player.playerIsDead);
		Run.Crash ();
		Assert.True (Run.Player.rigidbody.velocity.x > -10, "not pushed: " + Run.Player.rigidbody.velocity);
		Assert.Null (Run.Find ("fire"));
		Assert.Null (Run.Find ("explosion").transform.parent);
	}

	[Fact]
	public void TheFirstPlayerContactMakesTheBridgePhysical ()
	{
		Run.Level ();
		Rigidbody bridge = Run.Find ("bridge").rigidbody;
		Assert.True (bridge.isKinematic);
		Run.Until ("axis Vertical 1 1", () => !bridge.isKinematic);
		Assert.InRange (Run.Player.transform.position.x, 22, 25.5f);
		// The cleared target is how the test checks that only the first contact acts.
		Assert.Null (Run.Find ("bridgeTrigger").GetComponent<breakBridge> ().target);
	}

	[Fact]
	public void ElevatorHammerPlatformAndSwingingObjectMove ()
	{
		Run.Level ();
		// A second swinging object overlapping the first, so each wheel touches both at once.
		Object.Instantiate (Run.Find ("swinging"), new Vector3 (32.5f, 0.4f, 0), Quaternion.identity);
		Transform lift = Run.Find ("elevator").transform, hammer = Run.Find ("sideHummer").transform, platform = Run.Find ("motorPlatform").transform;
		Rigidbody wheel = Run.Player.backWheel.rigidbody;
		float highest = 0, nearest = 3, heaviest = 0, start = platform.rotation.eulerAngles.y;
		int back = -1, forth = -1;
		for (int i = 0; i < 400; i++) {
			float z = hammer.position.z;
			Run.Play (i < 150 ? "axis Vertical 1 1" : "wait 1");
			highest = System.Math.Max (highest, lift.position.y);
			nearest = System.Math.Min (nearest, hammer.position.z);
			heaviest = System.Math.Max (heaviest, wheel.mass);
			// back is the first step at which the hammer reaches z 3.1; forth is the first step
			// after that in which z falls.
			if (back < 0 && hammer.position.z >= 3.1f)
				back = i;
			else if (back >= 0 && forth < 0 && hammer.position.z < z)
				forth = i;
		}
		Assert.Equal (3f, highest);
		Assert.True (lift.position.y < 3f);
		Assert.True (nearest < 0.2f);
		// Steps times 0.02 s: for example back 100 and forth 200 give 2 s, inside 1 to 3.1 s.
		Assert.InRange ((forth - back) * 0.02f, 1f, 3.1f);
		Assert.Equal (10, heaviest);
		Assert.Equal (1, wheel.mass);
		// Adding 360 before % 360 keeps the turn positive: from 10 to 210 degrees of yaw gives (10
		// - 210 + 360) % 360 = 160, checked to one decimal place.
		Assert.Equal (160, (start - platform.rotation.eulerAngles.y + 360) % 360, 1);
	}

	[Fact]
	public void TheCameraZoneTakesTheCameraWhileThePlayerIsInside ()
	{
		Run.Level ();
		smootFollow2D follow = Camera.main.GetComponent<smootFollow2D> ();
		Run.Until ("axis Vertical 1 1", () => follow.camAnimDetected);
		// The zone takes the camera when the rider is between x 12 and 14 and lets go between x 19
		// and 21.
		Assert.InRange (Run.Player.transform.position.x, 12, 14);
		Assert.Same (Run.Find ("camMarker").transform, follow.camAnimBoxCam);
		Run.Play ("wait 10");
		Assert.Equal (2, follow.positionDamping);
		Assert.True (Camera.main.transform.position.y > 2);
		Run.Until ("wait 1", () => !follow.camAnimDetected);
		Assert.InRange (Run.Player.transform.position.x, 19, 21);
	}
}
