/*
 * Shows the options popup, scaled from a 678 by 424 layout. It toggles the music and sound
 * preferences between 0 and 1 and clears saved progress. A tap on the dark backdrop outside the
 * popup closes the menu.
 */
using UnityEngine;

public class optionMenu : MonoBehaviour
{
	public GUITexture blackScreen;
	public GUITexture optionPopup;
	public GUITexture resetScore;
	public GUITexture musicButton;
	public GUITexture motorSoundButton;
	public Texture2D On;
	public Texture2D Off;

	void Start ()
	{
		blackScreen.pixelInset = new Rect (-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
		resizeTexture (optionPopup);
		resizeTexture (resetScore);
		resizeTexture (musicButton);
		resizeTexture (motorSoundButton);

		// An unset key reads as 0, so it shows Off.
		if (PlayerPrefs.GetInt ("music") == 0) {
			musicButton.texture = Off;
		} else {
			musicButton.texture = On;
		}

		if (PlayerPrefs.GetInt ("sound") == 0) {
			motorSoundButton.texture = Off;
		} else {
			motorSoundButton.texture = On;
		}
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
				if (resetScore.HitTest (touch.position)) {
					// The audio settings are read before DeleteAll wipes every key, then written
					// back, so only they survive the reset.
					int howMuchMusic = PlayerPrefs.GetInt ("music");
					int howMuchSound = PlayerPrefs.GetInt ("sound");

					PlayerPrefs.DeleteAll ();

					PlayerPrefs.SetInt ("music", howMuchMusic);
					PlayerPrefs.Save ();

					PlayerPrefs.SetInt ("sound", howMuchSound);
					PlayerPrefs.Save ();
					
					// Destroying the menu closes it after the reset.
					Destroy (gameObject);
					break;
				} else if (musicButton.HitTest (touch.position)) {
					if (PlayerPrefs.GetInt ("music") == 0) {
						PlayerPrefs.SetInt ("music", 1);
						PlayerPrefs.Save ();
						musicButton.texture = On;
					} else {
						PlayerPrefs.SetInt ("music", 0);
						PlayerPrefs.Save ();
						musicButton.texture = Off;

					}
					break;
				} else if (motorSoundButton.HitTest (touch.position)) {
					if (PlayerPrefs.GetInt ("sound") == 0) {
						PlayerPrefs.SetInt ("sound", 1);
						PlayerPrefs.Save ();
						motorSoundButton.texture = On;
						// The sound setting works through the global listener volume, which the
						// music ignores.
						AudioListener.volume = 1;
					} else {
						PlayerPrefs.SetInt ("sound", 0);
						PlayerPrefs.Save ();
						motorSoundButton.texture = Off;
						AudioListener.volume = 0;

					}
					break;
				} else if (blackScreen.HitTest (touch.position) && !optionPopup.HitTest (touch.position)) {
					Destroy (gameObject);
				}
			}
		}
	}
}
