/*
 * Shows the level-finish popup, scaled from a 678 by 424 layout to the screen. A touch on next,
 * reset or main menu restores normal time and hands a level index to a new loading screen.
 */
using UnityEngine;

public class levelFinishMenu : MonoBehaviour
{
	public GUITexture blackScreen;
	public GUITexture finishLevelPopup;

	public GUITexture mainMenuButton;
	public GUITexture resetLevelButton;
	public GUITexture nextLevelButton;

	public int totalLevelCount = 7;
	private motorControlHelper motorControlHelperScript;

	void Start ()
	{
		blackScreen.pixelInset = new Rect (-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
		resizeTexture (finishLevelPopup);
		resizeTexture (mainMenuButton);
		resizeTexture (resetLevelButton);
		resizeTexture (nextLevelButton);
		motorControlHelperScript = GameObject.Find ("motorControlHelperObj").GetComponent<motorControlHelper> ();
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
				if (nextLevelButton.HitTest (touch.position)) {

					Time.timeScale = 1;
					int levelIndex =  Application.loadedLevel + 1;
					// Levels wrap to the first, so level 6 of 7 leads to 7, then 0.
					if (levelIndex >= totalLevelCount)
						levelIndex = 0;
										
					GameObject go = (GameObject) Instantiate (Resources.Load ("loadingScreen", typeof(GameObject)));

					go.GetComponent<loadingScreen> ().loadLevel (levelIndex);
				
					// Leaving the loop stops other touches this frame from starting a second load.
					break;
				}else if (resetLevelButton.HitTest (touch.position)) {
					Time.timeScale = 1;

					GameObject go = (GameObject) Instantiate (Resources.Load ("loadingScreen", typeof(GameObject)));

					go.GetComponent<loadingScreen> ().loadLevel (Application.loadedLevel);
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
