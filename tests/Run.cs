using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with its own input steps, from a fresh start each time.
/// </summary>
static class Run
{
	public static void Menu (bool phone = false)
	{
		Game.Start (phone);
		// The ad cooldown is static, so it lives as long as the process does.
		typeof(motorControlHelper).GetField ("adTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, 0f);
		Play ("wait 1");
	}

	/// <summary>
	/// From the menu into the chosen level, through the camera path and the loading screen.
	/// </summary>
	public static void Level (bool phone = false)
	{
		Menu (phone);
		Play (phone ? "touch play1 2" : "click play1", "wait 260", phone ? "touch play2 2" : "click play2", "wait 60");
	}

	public static void Play (params string[] lines)
	{
		foreach (string line in lines)
			Game.Play (line);
	}

	/// <summary>
	/// One frame at a time until the condition holds, at most the given number of frames.
	/// </summary>
	public static void Until (string step, System.Func<bool> done, int most = 1000)
	{
		for (int i = 0; i < most && !done (); i++)
			Game.Play (step);
		Assert.True (done ());
	}

	public static void Finish ()
	{
		Until ("axis Vertical 1 1", () => Helper.levelIsFinished);
	}

	/// <summary>
	/// Backward from the start into the bomb.
	/// </summary>
	public static void Crash ()
	{
		Until ("axis Vertical -1 1", () => Player.playerIsDead);
	}

	public static GameObject Find (string name)
	{
		return GameObject.Find (name);
	}

	public static motorControl Player { get { return GameObject.FindGameObjectWithTag ("Player").GetComponent<motorControl> (); } }
	public static motorControlHelper Helper { get { return Find ("motorControlHelperObj").GetComponent<motorControlHelper> (); } }

	public static T Field<T> (object target, string name)
	{
		return (T)target.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue (target);
	}

	/// <summary>
	/// What the action printed.
	/// </summary>
	public static string Output (System.Action action)
	{
		System.IO.TextWriter before = System.Console.Out;
		System.IO.StringWriter printed = new System.IO.StringWriter ();
		System.Console.SetOut (printed);
		try {
			action ();
		} finally {
			System.Console.SetOut (before);
		}
		return printed.ToString ();
	}

	public static void Near (Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		Assert.True ((expected - actual).magnitude <= within, "expected " + expected + ", was " + actual);
	}
}
