/*
 * Shows the pause popup, scaled from a 678 by 424 layout. Continue resumes play, asking the level
 * manager to respawn a dead player first. Reset reloads the current level and main menu loads
 * level 0, both through a new loading screen.
 */
using UnityEngine;

public class pauseMenu : MonoBehaviour
{
	public GUITexture blackScreen;
	public GUITexture pauseMenuPopup;
	public GUITexture continueButton;
	public GUITexture resetButton;
	public GUITexture mainMenuButton;

	private motorControlHelper motorControlHelperScript;
	public motorControl motorControlScript;

	void Start ()
	{
		blackScreen.pixelInset = new Rect (-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
		resizeTexture (pauseMenuPopup);
		resizeTexture (continueButton);
		resizeTexture (resetButton);
		resizeTexture (mainMenuButton);
		motorControlHelperScript = GameObject.Find ("motorControlHelperObj").GetComponent<motorControlHelper> ();
		// The bike is looked up by the Player tag at start, replacing any value set in the
		// inspector.
		motorControlScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<motorControl> ();
	}

	private void resizeTexture (GUITexture texture)
	{
		// On a 1356-wide screen an inset x of 100 becomes 200.
		texture.pixelInset = new Rect (texture.pixelInset.x / 678 * Screen.width, texture.pixelInset.y / 424 * Screen.height, texture.pixelInset.width / 678 * Screen.width, texture.pixelInset.height / 424 * Screen.height);
	}

	void Update ()
	{
		touch ();
	}

	private void touch ()
	{
		foreach (var touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				if (continueButton.HitTest (touch.position)) {
					
					if (motorControlScript.playerIsDead) {
						// Naming the dead bike is what lets the helper's Update begin the respawn.
						motorControlHelperScript.respawn (motorControlScript.transform);
					}
					
					Time.timeScale = 1;
					// Clearing the flag restarts the level timer and restores the full-brightness
					// score display.
					motorControlHelperScript.pauseMenuIsShow = false;

					Destroy (gameObject);
					break;
				} else if (resetButton.HitTest (touch.position)) {
					Time.timeScale = 1;

					GameObject go = (GameObject)Instantiate (Resources.Load ("loadingScreen", typeof(GameObject)));
						go.GetComponent<loadingScreen> ().loadLevel (Application.loadedLevel);
						// The reset branch clears the pause flag before the reload; the main-menu
						// branch leaves it set.
						motorControlHelperScript.pauseMenuIsShow = false;
					break;
				} else if (mainMenuButton.HitTest (touch.position)) {
					Time.timeScale = 1;

					GameObject go = (GameObject) Instantiate (Resources.Load ("loadingScreen", typeof(GameObject)));
				
						go.GetComponent<loadingScreen> ().loadLevel (0);
					break;
				}

			}
		}
	}
}
