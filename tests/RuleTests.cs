/*
 * Checks rules that span timers and scene loads: the ad cooldown, keeping the best score and time,
 * the respawn of a rider who does not settle, and the last level's next button, each reached
 * through Run's Finish and Crash.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game rests on, where the other tests do not reach them.
/// </summary>
public class RuleTests
{
	[Fact]
	public void TheAdCooldownOfSixtySecondsCarriesAcrossASceneLoad ()
	{
		Run.Level ();
		Run.Finish ();
		// The level reloads after the finish, but the static cooldown carries over, so a crash
		// soon after shows no ad; after 3300 more frames a crash shows one.
		Run.Play ("wait 210", "touch resetLevelButton 2", "wait 60");
		Run.Crash ();
		Assert.DoesNotContain ("adImage", Host.Shown ());
		Run.Play ("wait 300", "wait 3000");
		Run.Crash ();
		Assert.Contains ("adImage", Host.Shown ());
	}

	[Fact]
	public void TheBestScoreIsKeptUnlessHigherAndTheBestTimeUnlessLower ()
	{
		Run.Level ();
		PlayerPrefs.SetInt ("highScorelevel1", 50);
		PlayerPrefs.SetFloat ("timelevel1", 1);
		Run.Finish ();
		// A stored score of 50 and a stored time of 1 beat this run and are kept; then 5 and 100
		// are replaced by 10 and a time between 3 and 5.
		Assert.Equal (50, PlayerPrefs.GetInt ("highScorelevel1"));
		Assert.Equal (1, PlayerPrefs.GetFloat ("timelevel1"));
		PlayerPrefs.SetInt ("highScorelevel1", 5);
		PlayerPrefs.SetFloat ("timelevel1", 100);
		Run.Play ("wait 155", "touch resetLevelButton 2", "wait 60");
		Run.Finish ();
		Assert.Equal (10, PlayerPrefs.GetInt ("highScorelevel1"));
		Assert.InRange (PlayerPrefs.GetFloat ("timelevel1"), 3, 5);
	}

	[Fact]
	public void ARiderWhoDoesNotSettleRespawnsAfterTenSeconds ()
	{
		Run.Level ();
		motorControl player = Run.Player;
		Run.Crash ();
		// Pushing the ragdoll keeps it from settling: the player is still the same after 650
		// frames and has been replaced after 170 more.
		player.ragdollRoot.rigidbody.velocity = new Vector3 (3, 0, 0);
		Run.Play ("wait 650");
		Assert.Same (player, Run.Player);
		Run.Play ("wait 170");
		Assert.NotSame (player, Run.Player);
	}

	[Fact]
	public void TheFinishMenuGoesFromTheLastLevelToTheMenu ()
	{
		Run.Menu ();
		for (int i = 1; i <= 5; i++)
			PlayerPrefs.SetFloat ("timelevel" + i, 30);
		Run.Play ("click play1", "wait 260", "click levelNext", "click levelNext", "click levelNext", "click levelNext", "click levelNext", "click play2", "wait 60");
		Assert.Equal ("level6", Application.loadedLevelName);
		Run.Finish ();
		// From the last level, nextLevelButton returns to the start scene.
		Run.Play ("wait 155", "touch nextLevelButton 2", "wait 60");
		Assert.Equal ("startScene", Application.loadedLevelName);
	}
}
