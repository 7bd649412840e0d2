/*
 * Holds a static text string that startSceneCam shows after fourteen dev_ taps.
 */
using UnityEngine;

public class startSceneInfo : MonoBehaviour {
	public static string info="Developer \nSam Carter";

}
