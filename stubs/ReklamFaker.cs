// Stand-in for the interstitial ad script on the level's "ReklamFaker" object: it prints and asks no ad service.
using UnityEngine;

public class ReklamFaker : MonoBehaviour
{
	public void prepare ()
	{
		Debug.Log ("ad prepared");
	}

	public void Show ()
	{
		Debug.Log ("ad shown");
	}
}
