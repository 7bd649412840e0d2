/*
 * Drives the start scene through Run's input steps and checks the results through PlayerPrefs,
 * scene objects, and the texts, shown object names and gizmo lines that Host records. Each test
 * begins with Run.Menu, which starts the game afresh and zeroes the static ad cooldown, so no test
 * leans on another's prefs or scene. Where a test needs prefs in place before the menu first reads
 * them, it calls Game.Start again, sets the prefs, and only then plays a frame.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The start menu: settings, the camera path, the level and bike choice, options and the loading screen.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Looked up on every use rather than stored, so it follows whichever Main Camera the current
	/// start has made.
	/// </summary>
	static startSceneCam Menu { get { return Run.Find ("Main Camera").GetComponent<startSceneCam> (); } }

	[Fact]
	public void FirstRunStoresMusicAndSoundAndShowsTheSavedBikeAndNoBest ()
	{
		// With nothing stored yet, the menu writes music and sound as 1, shows bike1 (motor index
		// 0), and shows dashes for the best score and time.
		Run.Menu ();
		Assert.Equal (1, PlayerPrefs.GetInt ("music"));
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.NotNull (Run.Find ("bike1"));
		Assert.Null (Run.Find ("bike2"));
		Assert.Contains ("Score: -", Host.Texts ());
		Assert.Contains ("Time: -", Host.Texts ());

		// Prefs set after Game.Start but before the first frame are what the menu reads: sound 0
		// silences the listener, and motor 1 swaps bike1 for bike2.
		Game.Start (false);
		PlayerPrefs.SetInt ("sound", 0);
		PlayerPrefs.SetInt ("motor", 1);
		Run.Play ("wait 1");
		Assert.Equal (0, AudioListener.volume);
		Assert.NotNull (Run.Find ("bike2"));
		Assert.Null (Run.Find ("bike1"));

		Game.Start (false);
		// A third entry is given to motors before the first frame, because with only two bikes the
		// test could not show index 2 being taken.
		Menu.motors = new[] { Menu.motors [0], Menu.motors [1], new GameObject ("bike3").transform };
		PlayerPrefs.SetInt ("motor", 2);
		Run.Play ("wait 1");
		Assert.NotNull (Run.Find ("bike3"));
		Assert.Null (Run.Find ("bike1"));
		Assert.Null (Run.Find ("bike2"));
		Assert.Equal (2, Run.Field<int> (Menu, "motorIndex"));
	}

	[Fact]
	public void Play1FliesTheCameraAlongThePathAndBackButtonBringsItBack ()
	{
		Run.Menu ();
		Transform cam = Camera.main.transform;
		// The trailing number of a step counts frames, as in Run.Until, so after 125 frames the
		// camera is partway along its path.
		Run.Play ("click play1", "wait 125");
		Assert.True (cam.position.x > 5 && cam.position.x < 15 && cam.position.z < -10.5f, "mid path: " + cam.position);
		Run.Play ("wait 140");
		Run.Near (new Vector3 (20, 0, -10), cam.position);
		Run.Near (Vector3.forward, cam.rotation * Vector3.forward, 0.25f);
		// The back button flies the camera all the way home, with the rotation restored exactly.
		Run.Play ("click backButton", "wait 260");
		Run.Near (new Vector3 (0, 0, -10), cam.position);
		Assert.Equal (Quaternion.identity, cam.rotation);
	}

	[Fact]
	public void LevelChoiceStepsAndClampsWithImageLockTintAndBest ()
	{
		Run.Menu ();
		// After the flight the choice starts at level 1, and levelBack there leaves it at level 1,
		// which is the lower clamp.
		Run.Play ("click play1", "wait 260", "click levelBack");
		Material panel = Run.Find ("levelPanel").renderer.material;
		Assert.Equal ("level1Image", panel.mainTexture.name);
		Assert.Equal (1f, panel.color.r);
		// Level 2's best values are set before stepping to it, because the panel reads them when
		// the choice changes.
		PlayerPrefs.SetInt ("highScorelevel2", 7);
		PlayerPrefs.SetFloat ("timelevel2", 12.5f);
		Run.Play ("click levelNext");
		Assert.Equal ("level2Image", panel.mainTexture.name);
		// Red below 1 is the tint for level 2 while level 1 has no best time yet.
		Assert.Equal (0.34375f, panel.color.r);
		Assert.Contains ("Score: 7", Host.Texts ());
		// The time is shown with two decimals, so 12.5 reads as 12.50.
		Assert.Contains ("Time: 12.50", Host.Texts ());
		PlayerPrefs.SetFloat ("timelevel1", 30);
		// Stepping away and back makes the panel reread the prefs, so the new best time for level
		// 1 clears level 2's tint.
		Run.Play ("click levelBack", "click levelNext");
		Assert.Equal (1f, panel.color.r);
		// Six more steps from level 2 would reach level 8, but the image stops at level 6, which
		// is the upper clamp.
		for (int i = 0; i < 6; i++)
			Run.Play ("click levelNext");
		Assert.Equal ("level6Image", panel.mainTexture.name);
	}

	[Fact]
	public void Play2LoadsTheChosenLevelOnlyOnceTheOneBeforeHasABestTime ()
	{
		Run.Menu ();
		// Level 2 is chosen while level 1 has no best time, so play2 does nothing: the scene stays
		// and the black loading screen never shows.
		Run.Play ("click play1", "wait 260", "click levelNext", "click play2", "wait 60");
		Assert.Equal ("startScene", Application.loadedLevelName);
		Assert.DoesNotContain ("blackScreen", Host.Shown ());
		PlayerPrefs.SetFloat ("timelevel1", 30);
		Run.Play ("click play2", "wait 60");
		Assert.Equal ("level2", Application.loadedLevelName);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void BikeChoiceShowsOneClampedBikeAndTheLevelSpawnsIt ()
	{
		Run.Menu ();
		// Two nextMotor clicks from index 0 stop at 1 with two bikes, and two beforeMotor clicks
		// stop at 0, which tests both ends.
		Run.Play ("click play1", "wait 260", "click nextMotor", "click nextMotor");
		Assert.Equal (1, PlayerPrefs.GetInt ("motor"));
		Assert.NotNull (Run.Find ("bike2"));
		Assert.Null (Run.Find ("bike1"));
		Run.Play ("click beforeMotor", "click beforeMotor");
		Assert.Equal (0, PlayerPrefs.GetInt ("motor"));
		Assert.NotNull (Run.Find ("bike1"));
		Run.Play ("click nextMotor", "click play2", "wait 60");
		// Motor index 1 gives a spawned player named motor2.
		Assert.Equal ("motor2", Run.Player.name);
	}

	[Fact]
	public void OptionsToggleMusicAndSoundResetKeepsThemAndOutsideTapCloses ()
	{
		Run.Menu ();
		// The options popup opens on a click, but its buttons are pressed here with two-frame
		// touches.
		Run.Play ("click options", "wait 1", "touch musicButton 2", "wait 1");
		GUITexture musicButton = Run.Find ("musicButton").GetComponent<GUITexture> ();
		Assert.Equal (0, PlayerPrefs.GetInt ("music"));
		Assert.Equal ("Off", musicButton.texture.name);
		Assert.Equal (0, Run.Find ("music").GetComponent<AudioSource> ().volume);
		// A second touch turns music back on, and the sound button silences the whole listener.
		Run.Play ("touch musicButton 2", "touch motorSoundButton 2");
		Assert.Equal ("On", musicButton.texture.name);
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
		Assert.Equal ("Off", Run.Find ("motorSoundButton").GetComponent<GUITexture> ().texture.name);
		Assert.Equal (0, AudioListener.volume);
		PlayerPrefs.SetInt ("highScorelevel1", 9);
		// Reset removes the best-score keys but leaves music at 1 and sound at 0 as they were set,
		// and it closes the popup.
		Run.Play ("touch resetScore 2");
		Assert.False (PlayerPrefs.HasKey ("highScorelevel1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("music"));
		Assert.True (PlayerPrefs.HasKey ("sound"));
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
		Assert.DoesNotContain ("optionPopup", Host.Shown ());
		// A touch on the popup itself keeps it open, while a touch at pixel 50,50, away from it,
		// closes it.
		Run.Play ("click options", "wait 1", "touch optionPopup 2");
		Assert.Contains ("optionPopup", Host.Shown ());
		Run.Play ("touch 50,50 2");
		Assert.DoesNotContain ("optionPopup", Host.Shown ());
	}

	[Fact]
	public void TheFourteenthTapOnDevShowsTheInfo ()
	{
		Run.Menu ();
		// Thirteen clicks leave the info hidden with a single space in its place; the fourteenth
		// click shows it and the fifteenth hides it again.
		for (int i = 0; i < 13; i++)
			Run.Play ("click dev_");
		Assert.DoesNotContain (startSceneInfo.info, Host.Texts ());
		Assert.Contains (" ", Host.Texts ());
		Run.Play ("click dev_");
		Assert.Contains (startSceneInfo.info, Host.Texts ());
		Run.Play ("click dev_");
		Assert.DoesNotContain (startSceneInfo.info, Host.Texts ());
	}

	[Fact]
	public void LoadingScreenShowsItsPercentThenTheScene ()
	{
		Run.Menu ();
		// At 49 frames after play2 the screen is black with 0% and the start scene is still
		// loaded; two frames later level1 has replaced it.
		Run.Play ("click play1", "wait 260", "click play2", "wait 49");
		Assert.Contains ("LOADING... 0%", Host.Texts ());
		Assert.Contains ("blackScreen", Host.Shown ());
		Assert.Equal ("startScene", Application.loadedLevelName);
		Run.Play ("wait 2");
		Assert.Equal ("level1", Application.loadedLevelName);
	}

	[Fact]
	public void MusicPlaysWhileOnAndIsSilentWhenOff ()
	{
		Run.Menu ();
		AudioSource source = Run.Find ("music").GetComponent<AudioSource> ();
		Assert.True (source.isPlaying);
		Assert.Equal (1, source.volume);
		// Because the music ignores the listener volume, the sound setting cannot silence it; only
		// the music pref sets its volume.
		Assert.True (source.ignoreListenerVolume);
		PlayerPrefs.SetInt ("music", 0);
		Run.Play ("wait 1");
		Assert.Equal (0, source.volume);
	}

	[Fact]
	public void PrivacyPolicyOpensItsPage ()
	{
		Run.Menu ();
		// Run.Output catches what tikla prints to the console, where the page request appears as
		// an OpenURL line.
		string printed = Run.Output (() => Run.Find ("privacyPolicy").GetComponent<url> ().tikla ());
		Assert.Contains ("OpenURL: http://gamestudio.example/PrivacyPolicy.html", printed);
	}

	[Fact]
	public void EditorDrawsTheMenuPathAndTheFinishLine ()
	{
		Run.Menu ();
		// The menu draws its path as one line per pair of neighbouring points, so three points
		// give two lines.
		Assert.Equal (new[] { "(0.00, 0.00, -10.00) -> (10.00, 2.00, -12.00)", "(10.00, 2.00, -12.00) -> (20.00, 0.00, -10.00)" }, Host.Lines ());
		Run.Play ("click play1", "wait 260", "click play2", "wait 60");
		// In the level, only the finish line is drawn, and in red.
		Assert.Equal (new[] { "(49.00, 1.00, 0.00) -> (51.00, 1.00, 0.00)" }, Host.Lines ());
		Assert.Equal (Color.red, Gizmos.color);
		// A phone start draws no lines at all.
		Run.Menu (true);
		Assert.Empty (Host.Lines ());
	}
}
