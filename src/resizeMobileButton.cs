/*
 * Adapts six on-screen GUITexture buttons to the running screen once, at startup. Each button is
 * pushed back in z, and its pixel inset is scaled from a 678 by 424 layout to the current
 * resolution. Five of the buttons also get a grey tint whose alpha is held in
 * mobileButtonStartAlpha. Nothing runs after Start, so a later resolution change is not followed.
 */
using UnityEngine;

public class resizeMobileButton : MonoBehaviour {
	public GUITexture forwardButton;
	public GUITexture backwardButton;
	public GUITexture turnRightButton;
	public GUITexture turnLeftButton;
	public GUITexture PauseButton;
	public GUITexture jumpButton;
	/// <summary>
	/// Alpha given to the tinted buttons in Start; their red, green and blue parts stay at 0.5.
	/// </summary>
	float mobileButtonStartAlpha=0.09765625f;
	// Use this for initialization
	void Start () {
		// Only z changes here; for a GUITexture, z sets the drawing order among GUI elements, not
		// where it appears on screen.
		backwardButton.transform.position+=new Vector3(0,0,-350);
		forwardButton.transform.position+=new Vector3(0,0,-350);
		turnLeftButton.transform.position+=new Vector3(0,0,-350);
		turnRightButton.transform.position+=new Vector3(0,0,-350);
		PauseButton.transform.position+=new Vector3(0,0,-350);
		jumpButton.transform.position+=new Vector3(0,0,-350);
		// x and width scale by Screen.width/678, and y and height by Screen.height/424; on a 1356
		// by 848 screen an inset of (10, 20, 50, 40) becomes (20, 40, 100, 80).
		backwardButton.pixelInset=new Rect(backwardButton.pixelInset.x/678*Screen.width,backwardButton.pixelInset.y/424*Screen.height,backwardButton.pixelInset.width/678*Screen.width,backwardButton.pixelInset.height/424*Screen.height);
		forwardButton.pixelInset=new Rect(forwardButton.pixelInset.x/678*Screen.width,forwardButton.pixelInset.y/424*Screen.height,forwardButton.pixelInset.width/678*Screen.width,forwardButton.pixelInset.height/424*Screen.height);
		turnLeftButton.pixelInset=new Rect(turnLeftButton.pixelInset.x/678*Screen.width,turnLeftButton.pixelInset.y/424*Screen.height,turnLeftButton.pixelInset.width/678*Screen.width,turnLeftButton.pixelInset.height/424*Screen.height);
		turnRightButton.pixelInset=new Rect(turnRightButton.pixelInset.x/678*Screen.width,turnRightButton.pixelInset.y/424*Screen.height,turnRightButton.pixelInset.width/678*Screen.width,turnRightButton.pixelInset.height/424*Screen.height);
		PauseButton.pixelInset=new Rect(PauseButton.pixelInset.x/678*Screen.width,PauseButton.pixelInset.y/424*Screen.height,PauseButton.pixelInset.width/678*Screen.width,PauseButton.pixelInset.height/424*Screen.height);
		jumpButton.pixelInset=new Rect(jumpButton.pixelInset.x/678*Screen.width,jumpButton.pixelInset.y/424*Screen.height,jumpButton.pixelInset.width/678*Screen.width,jumpButton.pixelInset.height/424*Screen.height);
		// A GUITexture color of 0.5 grey leaves the texture's own colors unchanged, so only the
		// alpha has a visible effect.
		forwardButton.color=new Color(0.5f,0.5f,0.5f,mobileButtonStartAlpha);
		backwardButton.color=new Color(0.5f,0.5f,0.5f,mobileButtonStartAlpha);
		turnRightButton.color=new Color(0.5f,0.5f,0.5f,mobileButtonStartAlpha);
		turnLeftButton.color=new Color(0.5f,0.5f,0.5f,mobileButtonStartAlpha);
		jumpButton.color=new Color(0.5f,0.5f,0.5f,mobileButtonStartAlpha);
		
		
		
		
		
		
		

	}
	

}
