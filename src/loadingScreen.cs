/*
 * Covers the screen and loads a scene asynchronously, showing progress as a percentage.
 */
using UnityEngine;
using System.Collections;

public class loadingScreen : MonoBehaviour
{
	public GUIText loadingText;
	public GUITexture blackScreen;
	private float loadProgress;

	void Start ()
	{
		loadingText.fontSize = (int)(30f * Screen.height / 424f);
	}
	
	public void loadLevel (int levelIndex)
	{
		blackScreen.enabled = true;
		blackScreen.pixelInset = new Rect (-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
		loadingText.text = "LOADING...";

		StartCoroutine (LoadLevelAsync (levelIndex));
	}

	IEnumerator lateLoadLevel (int levelIndex)
	{
		yield return new WaitForSeconds (1);
		Application.LoadLevel (levelIndex);
	}

	IEnumerator LoadLevelAsync (int levelIndex)
	{
		// loadProgress is still 0 at first, so this shows 0%; "#0" rounds, so 0.456 shows as 46%.
		loadingText.text = "LOADING... " + (loadProgress * 100).ToString ("#0") + "%";

		yield return new WaitForSeconds (1);
		AsyncOperation status = Application.LoadLevelAsync (levelIndex);

		// With activation held, Unity stops progress at 0.9, hence the break there instead of
		// waiting for isDone.
		status.allowSceneActivation = false;

		while (!status.isDone) {
			loadProgress = status.progress;

			loadingText.text = "LOADING... " + (loadProgress * 100).ToString ("#0") + "%";

			if (loadProgress >= 0.9f) {
				break;
			}

			yield return null;
		}

		loadingText.text = "LOADING... 100%";

		// Only now does the new scene replace the current one.
		status.allowSceneActivation = true;

		yield return status;
	}
}
