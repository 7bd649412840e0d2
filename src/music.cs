/*
 * Plays the attached audio while the music preference is non-zero and silences it otherwise.
 */
using UnityEngine;

public class music : MonoBehaviour
{

	void Start ()
	{
		// The sound toggle's listener volume then leaves the music alone.
		audio.ignoreListenerVolume = true;
	}
	
	void Update ()
	{
		if (PlayerPrefs.GetInt ("music") == 0) {
			audio.volume = 0f;
		} else {
			audio.volume = 1f;

			if (!audio.isPlaying){
				audio.Play();
			}
		}
	}
}
