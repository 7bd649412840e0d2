/*
 * Runs a level: counts play time, draws the score and time, spawns the bike chosen in PlayerPrefs,
 * and runs a timed ad sequence on the object named ReklamFaker. After death, once respawn() has
 * named the bike, Update waits for the ragdoll to settle, or ten seconds, then respawnHelper
 * replaces the bike and a fresh copy of the level. Pause and finish flags stop the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class motorControlHelper : MonoBehaviour
{
	//score
	public int score = 0;
	/// <summary>
	/// Both flags stop the timer; pauseMenuIsShow also dims the score and time.
	/// </summary>
	public bool pauseMenuIsShow = false;
	public bool levelIsFinished = false;
	public Font _font;
	private GUIStyle guiStyle;

	//respawn
	public Vector3 spawnPoint;
	public float bikeStartZPos = float.PositiveInfinity;//obsolate, check point not used anymore
	public Transform firstCheckPoint;
	public Transform thisLevel;
	/// <summary>
	/// Each respawn destroys thisLevel and replaces it with a new copy of this prefab, resetting
	/// the level's objects.
	/// </summary>
	public Transform thisLevelPrefab;

	/// <summary>
	/// Grows only while the player is dead.
	/// </summary>
	private float respawntTime = 0;

	void Awake ()
	{
		bikeStartZPos = float.PositiveInfinity;
		// timeScale is global and outlasts scene loads, so each level starts at normal speed.
		Time.timeScale = 1;
	}

	/// <summary>
	/// Set only by respawn(); until then Update skips all respawn checks.
	/// </summary>
	private Transform motor;
	private Transform biker;
	private bool isCalledRespawn = false;

	private float counter = 0;
	/// <summary>
	/// Copy of counter refreshed by chronometre; the display reads this, not counter.
	/// </summary>
	public float milisec = 0;

	void Start ()
	{
		StartCoroutine (chronometre ());

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		// Spawns one unit above the first checkpoint's bottom: centre y 5 with y scale 2 gives 5 -
		// 1 + 1 = 5.
		spawnPoint = new Vector3 (firstCheckPoint.position.x, firstCheckPoint.position.y - firstCheckPoint.localScale.y/2 + 1, firstCheckPoint.position.z);

		// A missing key reads as 0, giving the first bike; values other than 0 or 1 spawn none.
		if (PlayerPrefs.GetInt("motor") == 0) {
			Instantiate (Resources.Load ("motor", typeof(GameObject)), spawnPoint, Quaternion.identity);
		} else if (PlayerPrefs.GetInt("motor") == 1) {
			Instantiate (Resources.Load ("motor2", typeof(GameObject)), spawnPoint, Quaternion.identity);
		}
	}
	
	void Update ()
	{
		if (Input.GetKeyDown ("x")) {
			GameObject.Find("ReklamFaker").SendMessage("Show");
		}

		// adTime is the ad cooldown, counting down to 0 and held there.
		if (adTime <= 0) {
			adTime = 0;
		} else {
			adTime -= Time.deltaTime;
		}

		if (!levelIsFinished && !pauseMenuIsShow)
			counter += Time.deltaTime;

		if (motor) {
			if (motor.GetComponent<motorControl> ().playerIsDead) {
				respawntTime += Time.deltaTime;
			}

			// && binds tighter than ||, so ten seconds dead respawns even while the ragdoll moves.
			if (motor.GetComponent<motorControl> ().playerIsDead && biker.rigidbody.velocity.sqrMagnitude < 1 && !isCalledRespawn || respawntTime > 10) {
				respawntTime = 0;
				isCalledRespawn = true;
				StartCoroutine (respawnHelper (motor));
			}
		}
	}

	/// <summary>
	/// Static, so the cooldown is shared and kept across scene loads.
	/// </summary>
	static float adTime = 0;

	/// <summary>
	/// Starts an ad only when the cooldown has run out.
	/// </summary>
	public void showAd(){
		if (adTime <= 0) {
			// Held while the ad runs, so a second call before it ends starts no second one.
			adTime = 60;
			StartCoroutine(showAdHelper());
		}
	}

	/// <summary>
	/// Shows the first two children of ReklamFaker, sends Show after 1 second and hides them 3
	/// seconds later, then sends prepare and sets a new 60-second cooldown.
	/// </summary>
	IEnumerator showAdHelper(){

		GameObject.Find("ReklamFaker").transform.GetChild(0).gameObject.SetActive(true);
		GameObject.Find("ReklamFaker").transform.GetChild(1).gameObject.SetActive(true);

		yield return new WaitForSeconds(1);
		GameObject.Find("ReklamFaker").SendMessage("Show");
		yield return new WaitForSeconds(3);

		GameObject.Find("ReklamFaker").transform.GetChild(0).gameObject.SetActive(false);
		GameObject.Find("ReklamFaker").transform.GetChild(1).gameObject.SetActive(false);

		GameObject.Find("ReklamFaker").SendMessage("prepare");

		adTime = 60;

		yield return null;
	}

	/// <summary>
	/// Only records the bike and its ragdoll; Update starts the respawn later.
	/// </summary>
	public void respawn (Transform caller)
	{
		motor = caller;
		biker = caller.GetComponent<motorControl> ().ragdollRoot;

	}

	/// <summary>
	/// After a one-second wait, restores normal time and physics step, destroys the ragdoll, the
	/// bike and the level, then creates a fresh level and bike at spawnPoint. motor then refers to
	/// a destroyed object, so Update ignores it until respawn() is called again.
	/// </summary>
	IEnumerator respawnHelper (Transform caller)
	{
		yield return new WaitForSeconds (1);
		Camera.main.GetComponent<smootFollow2D> ().camAnimDetected = false;

		#region respawn
			
			Time.timeScale = 1;
			// At timeScale 1 this is the 0.02-second physics step.
			Time.fixedDeltaTime = Time.timeScale * .02f;
			
			
			Destroy (caller.GetComponent<motorControl> ().ragdollRoot.parent.gameObject);
			Destroy (caller.gameObject);
			
			Destroy (thisLevel.gameObject);
			
		thisLevel =  Instantiate(thisLevelPrefab) as Transform;
		if (PlayerPrefs.GetInt("motor") == 0) {
			Instantiate (Resources.Load ("motor", typeof(GameObject)), spawnPoint, Quaternion.identity);
		} else if (PlayerPrefs.GetInt("motor") == 1) {
			Instantiate (Resources.Load ("motor2", typeof(GameObject)), spawnPoint, Quaternion.identity);
		}
		#endregion

		isCalledRespawn = false;
	}

	/// <summary>
	/// Copies the timer to milisec every five frames' worth of seconds, about 0.08 at 60 frames per
	/// second.
	/// </summary>
	IEnumerator chronometre()
	{
		while (true) {
			milisec = counter;
			yield return new WaitForSeconds(Time.deltaTime * 5);
		}
	}

	/// <summary>
	/// Built lazily because GUI.skin is only usable inside OnGUI; font size scales from 424 pixels,
	/// so a height of 848 gives 50.
	/// </summary>
	void InitStyle ()
	{
		if (guiStyle != null)
			return;
		
		guiStyle = new GUIStyle (GUI.skin.label);
		guiStyle.normal.background = null;
		guiStyle.font = _font;
		guiStyle.fontSize = (int)(25f * Screen.height / 424f);
	}

	Rect scoreBoardRect;
	Rect timeRect;
	GUI scoreBoard_;
	void OnGUI ()
	{	
		InitStyle ();

		// "00.00" pads and rounds, so 7.456 shows as 07.46.
		string time = milisec.ToString("00.00");

		GUI.depth = 0;

		Vector2 size = guiStyle.CalcSize (new GUIContent ("Score: " + score.ToString ()));
		scoreBoardRect = new Rect (0, 0, size.x, size.y);
		Vector2 size2 = guiStyle.CalcSize (new GUIContent ("Time: " + time));
		timeRect = new Rect (size.x+30, 0, size2.x, size2.y);


		if (pauseMenuIsShow) {
			// While paused the fill is white at an alpha of 50/256, about 0.2.
			DrawOutline (scoreBoardRect, "Score: " + score.ToString (), guiStyle, Color.black, new Color(1,1,1,50f/256));
			DrawOutline (timeRect, "Time: " + time, guiStyle, Color.black, new Color(1,1,1,50f/256));
		} else {
			DrawOutline (scoreBoardRect, "Score: " + score.ToString (), guiStyle, Color.black, Color.white);
			DrawOutline (timeRect, "Time: " + time, guiStyle, Color.black, Color.white);
		}
	}

	/// <summary>
	/// Draws the text one pixel left, right, up and down in the outline colour, then centred in the
	/// fill colour. Rect is a struct, so the caller's rect is unchanged, but the style's text
	/// colour is left set to the fill colour.
	/// </summary>
	void DrawOutline (Rect pos, string text, GUIStyle style, Color outColor, Color inColor)
	{
		style.normal.textColor = outColor;

		pos.x--;
		GUI.Label (pos, text, style);
		pos.x += 2;
		GUI.Label (pos, text, style);
		pos.x--;
		pos.y--;
		GUI.Label (pos, text, style);
		pos.y += 2;
		GUI.Label (pos, text, style);
		pos.y--;

		style.normal.textColor = inColor;
		GUI.Label (pos, text, style);
	}

	/// <summary>
	/// Adds the points to the score, clamped at 0 (20 plus -30 gives 0), then floats a coloured
	/// label up to near the top of the screen and destroys it. A high point holds at the top one
	/// extra second.
	/// </summary>
	IEnumerator createScoreLabel (int point, bool isHighPoint)
	{
		score += point;
		if (score < 0) { score = 0; }

		GameObject go = new GameObject ("score");

		go.transform.position = new Vector3 (0, 0, -350);

		GUIText scoreLabel = go.AddComponent<GUIText> ();
		scoreLabel.text = point.ToString ();
		scoreLabel.font = _font;
		scoreLabel.fontStyle = FontStyle.Bold;
		scoreLabel.fontSize = guiStyle.fontSize;

		if (isHighPoint) {
			// High points start near the horizontal centre, others 10 layout pixels from the left
			// edge.
			scoreLabel.pixelOffset = new Vector2 ((Screen.width / 2f) - 10, (Screen.height / 2f) + (100 * (Screen.height / 424f)));
			scoreLabel.fontSize += (int)(20 * (Screen.height / 424f));
		} else {
			scoreLabel.pixelOffset = new Vector2 (10 * (Screen.width / 678f), (Screen.height / 2f) + (100 * (Screen.height / 424f)));
			scoreLabel.fontSize += (int)(10 * (Screen.height / 424f));
		}

		if (point < 0) {
			scoreLabel.color = Color.red;
		} else if (point > 0) {
			scoreLabel.color = new Color(45f/256, 218f/256, 38f/256);
		}

		var moveSpeed = 1f * (Screen.height / 424f);
		while (scoreLabel.pixelOffset.y < Screen.height - guiStyle.fontSize) {
			scoreLabel.pixelOffset += new Vector2 (0, moveSpeed);
			// The step scales with timeScale, so the label moves more slowly in real time when
			// time is slowed.
			yield return new WaitForSeconds (0.02f * Time.timeScale);
		}

		if (isHighPoint) {

			yield return new WaitForSeconds(1);
		}

		Destroy (go);

		yield return null;
	}

	/// <summary>
	/// The label reads guiStyle, which exists only after the first OnGUI call.
	/// </summary>
	public void addScore (int point, bool isHighPoint)
	{
		if (score < 0) { score = 0; }
		StartCoroutine (createScoreLabel (point, isHighPoint));
	}
}
