/*
 * Runs the menu scene. It sets screen orientation and stored sound defaults, and moves the camera
 * along an iTween waypoint path toward the level panel or back. Taps or clicks on colliders tagged
 * 3DButton become actions chosen by collider name. It tracks the chosen level and bike, greys out
 * levels whose predecessor has no stored best time, and starts a level through a loadingScreen
 * prefab. It also shows the selected level's stored best score and time, and the bike choice is
 * written to PlayerPrefs under motor and read back in Start.
 */
using UnityEngine;

public class startSceneCam : MonoBehaviour {
	
	
	public Transform target1;
	public Transform target2;

	public Transform[] waypointArray;
	/// <summary>
	/// Position along waypointArray, from 0 to 1, passed to iTween.PutOnPath; CamAnim raises it and
	/// camAnimBack lowers it at percentsPerSecond.
	/// </summary>
	float currentPathPercent;
	Vector3 startPos;
	Quaternion startRot;
	public GameObject levelPanel;
	public Texture[] levelImages;
	int levelIndex;
	bool startAnim=false;
	public string[] levelNames;
	
	public Transform[] motors;
	/// <summary>
	/// Counts taps on the dev_ button; the 14th tap shows startSceneInfo.info and resets the count.
	/// </summary>
	int devCount;
	int motorIndex;
	public float percentsPerSecond=0.2f;
	string consoleText=string.Empty;
	public TextMesh scoreText;
	public  TextMesh timeText;
	// Use this for initialization
	void Start ()
	{
	// Saved so that camAnimBack can snap the camera back to exactly its starting pose.
	startPos=transform.position;
	startRot=transform.rotation;
	
		// Resets timeScale to 1 so the Time.deltaTime-driven animations here run even if an
		// earlier scene set it to 0.
		Time.timeScale=1;
	    Screen.autorotateToLandscapeLeft=true;
		Screen.autorotateToLandscapeRight=true;
		Screen.autorotateToPortrait=false;
		Screen.autorotateToPortraitUpsideDown=false;
		Screen.orientation=ScreenOrientation.AutoRotation;
		if(!PlayerPrefs.HasKey("music"))
		{
			PlayerPrefs.SetInt("music",1);
			PlayerPrefs.Save();
		}
		// A missing sound key is created as 1 without touching the listener volume; a stored 0
		// mutes all audio.
		if(!PlayerPrefs.HasKey("sound"))
		{
			PlayerPrefs.SetInt("sound",1);
			PlayerPrefs.Save();
		}
		else
		{
			if(PlayerPrefs.GetInt("sound")==0)
			AudioListener.volume=0;
			else
			AudioListener.volume=1;
			
		}
		
		// GetInt gives 0 for a missing key, so a first run shows bike 0; any other value shows
		// the stored bike.
		if(PlayerPrefs.GetInt("motor")==0)
		{
			showMotor(0);
			motorIndex=0;

		}
		else
		{
			motorIndex=PlayerPrefs.GetInt("motor");
			showMotor(motorIndex);
		}
		
		
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Exactly one of the two path steps runs each frame, so clearing startAnim reverses the
		// animation from wherever it stopped.
		if(startAnim)
		CamAnim();
		else
		camAnimBack();
		
		// Mouse picking runs only in the editor; builds use touches.
		if(Application.isEditor)
		selectWithMouse3d();
		else
		selectWithTouches();
		getLevelInformation();
		
		
		
		
		
		
	}
	void CamAnim()
	{
		// The camera turns toward target2 and moves along the path only while the path is
		// unfinished; at 1 it stays where it is.
		if(currentPathPercent<1)
		{
			Quaternion rot=Quaternion.LookRotation(target2.position-transform.position);
			transform.rotation=Quaternion.Slerp(transform.rotation,rot,Time.deltaTime*2);
		}
		if(currentPathPercent<1)
		{
		currentPathPercent+=percentsPerSecond*Time.deltaTime;
	
	iTween.PutOnPath(gameObject,waypointArray,currentPathPercent);
		}
	}
	void camAnimBack()
	{
		// Below 0.01 the interpolation stops, and the saved position and rotation are set
		// directly.
		if(currentPathPercent>0.01f)
		{
			currentPathPercent+=-percentsPerSecond*Time.deltaTime;
			if(currentPathPercent<0)
			currentPathPercent=0;
			
				iTween.PutOnPath(gameObject,waypointArray,currentPathPercent);
				transform.rotation=Quaternion.Slerp(transform.rotation,startRot,Time.deltaTime*4);
			
		
		}
		else
		{
			currentPathPercent=0;
			transform.position=startPos;
			transform.rotation=startRot;
		
		}
		
	}
	
	/// <summary>
	/// Draws the waypoint path in the Scene view.
	/// </summary>
	void OnDrawGizmos()
	{
		
		iTween.DrawPath(waypointArray);
	}
	
void selectWithMouse3d()
	{
		if(Input.GetMouseButtonDown(0))
		{
		
		RaycastHit hit;
		Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
	
	
	// The ray has no length limit, and only the nearest collider is tested against the names
	// below.
	if(Physics.Raycast(ray,out hit,Mathf.Infinity))
	{
		if(hit.collider.tag=="3DButton")
		{
			if(hit.collider.name=="play1")
			{
			startAnim=true;
			}
			else if(hit.collider.name=="play2")
			{
				// A level opens when it is the first one, or when the level before it has a stored
				// best time above 0; for levelIndex 2 that is the key "time" plus levelNames[1].
				if(levelIndex==0||(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])>0f))
				{
				GameObject loading=(GameObject)Instantiate(Resources.Load("loadingScreen",typeof(GameObject)));
				// Passes levelIndex + 1, so list entry 0 asks the loading screen for level 1.
				loading.GetComponent<loadingScreen>().loadLevel(levelIndex+1);
				}
			}
			
			else if(hit.collider.name=="levelNext")
			{
				levelIndex++;
				// Clamped at the last image, so pressing next at the end keeps the same level.
				if(levelIndex>=levelImages.GetLength(0))
				levelIndex=levelImages.GetLength(0)-1;
				
				levelPanel.renderer.material.mainTexture=levelImages[levelIndex];
				// The tint mirrors the play2 unlock test: grey when the level is locked, white
				// otherwise.
				if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])<=0f)
					levelPanel.renderer.material.color=new Color(0.34375f,0.34375f,0.34375f);
				else if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])>0f)
					levelPanel.renderer.material.color=new Color(1,1,1);
				else if(levelIndex==0)
					levelPanel.renderer.material.color=new Color(1,1,1);
				
				
			}
			else if(hit.collider.name=="levelBack")
			{
				levelIndex--;
				if(levelIndex<=0)
				levelIndex=0;
				
				levelPanel.renderer.material.mainTexture=levelImages[levelIndex];
				if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])<=0f)
					levelPanel.renderer.material.color=new Color(0.34375f,0.34375f,0.34375f);
				else if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])>0f)
				levelPanel.renderer.material.color=new Color(1,1,1);
				else if(levelIndex==0)
					levelPanel.renderer.material.color=new Color(1,1,1);
			}
			else if(hit.collider.name=="options")
			{
				Instantiate(Resources.Load("optionMenu",typeof(GameObject)));
			}
			
			
			else if(hit.collider.name=="dev_")
			{
				devCount++;
				if(devCount>=14)
				{
					devCount=0;
					consoleText=startSceneInfo.info;
				}
				else
				{
					consoleText=" ";
				
				}
				
			}
			else if(hit.collider.name=="nextMotor")
			{
			motorIndex++;
			if(motorIndex>=motors.GetLength(0))
			motorIndex=motors.GetLength(0)-1;
			showMotor(motorIndex);
			}
			
			else if(hit.collider.name=="beforeMotor")
			{
			motorIndex--;
			if(motorIndex<=0)
			motorIndex=0;
			showMotor(motorIndex);
			}
			else if(hit.collider.name=="backButton")
			{
			startAnim=false;
			}
			

		}
	}
}
	
	
	
}
	/// <summary>
	/// Activates only the bike at index and hides all others; the choice is saved to PlayerPrefs at
	/// once, so it survives a restart.
	/// </summary>
	void showMotor(int index)
	{
		for(int i=0;i<motors.GetLength(0);i++)
		{
			
			if(i!=index)
			{
				motors[i].gameObject.SetActive(false);
			}
			else
			{
				motors[i].gameObject.SetActive(true);
			PlayerPrefs.SetInt("motor",index);
			PlayerPrefs.Save();
			}
			
			
		}
		
		
		
	}
	
	
	
	
	
	
	/// <summary>
	/// Same button handling as the mouse path, run for every touch that began this frame, so two
	/// simultaneous taps act in order.
	/// </summary>
	void selectWithTouches()
	{
		foreach (Touch touch in Input.touches)
		{
			if(touch.phase==TouchPhase.Began)
			{
				RaycastHit hit;
				Ray ray=Camera.main.ScreenPointToRay(touch.position);
	
	
	if(Physics.Raycast(ray,out hit,Mathf.Infinity))
	{
		if(hit.collider.tag=="3DButton")
		{
			if(hit.collider.name=="play1")
			{
			startAnim=true;
			}
			else if(hit.collider.name=="play2")
			{
				
				if(levelIndex==0||(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])>0f))
				{
				GameObject loading=(GameObject)Instantiate(Resources.Load("loadingScreen",typeof(GameObject)));
				loading.GetComponent<loadingScreen>().loadLevel(levelIndex+1);
				}
				
			}
			else if(hit.collider.name=="levelNext")
			{
				levelIndex++;
				if(levelIndex>=levelImages.GetLength(0))
				levelIndex=levelImages.GetLength(0)-1;
				
				levelPanel.renderer.material.mainTexture=levelImages[levelIndex];
				if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])<=0f)
					levelPanel.renderer.material.color=new Color(0.34375f,0.34375f,0.34375f);
				else if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])>0f)
					levelPanel.renderer.material.color=new Color(1,1,1);
				else if(levelIndex==0)
					levelPanel.renderer.material.color=new Color(1,1,1);
			}
			else if(hit.collider.name=="levelBack")
			{
				levelIndex--;
				if(levelIndex<=0)
				levelIndex=0;
				
				levelPanel.renderer.material.mainTexture=levelImages[levelIndex];
				if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])<=0f)
					levelPanel.renderer.material.color=new Color(0.34375f,0.34375f,0.34375f);
				else if(levelIndex>0&&PlayerPrefs.GetFloat("time"+levelNames[levelIndex-1])>0f)
				levelPanel.renderer.material.color=new Color(1,1,1);
				else if(levelIndex==0)
					levelPanel.renderer.material.color=new Color(1,1,1);
			}
			else if(hit.collider.name=="options")
			{
				Instantiate(Resources.Load("optionMenu",typeof(GameObject)));
			}
			
			else if(hit.collider.name=="dev_")
			{
				devCount++;
				if(devCount>=14)
				{
					devCount=0;
					consoleText=startSceneInfo.info;
				}
				else
				{
					consoleText=" ";
				
				}
				
			}
			else if(hit.collider.name=="nextMotor")
			{
			motorIndex++;
			if(motorIndex>=motors.GetLength(0))
			motorIndex=motors.GetLength(0)-1;
			showMotor(motorIndex);
			}
			
			else if(hit.collider.name=="beforeMotor")
			{
			motorIndex--;
			if(motorIndex<=0)
			motorIndex=0;
			showMotor(motorIndex);
			}
			else if(hit.collider.name=="backButton")
			{
			startAnim=false;
			}
			

		}
	}
}
			
	
			
			
		}
	}
	void getLevelInformation()
		{
		
			// GetInt and GetFloat give 0 for missing keys, so an unplayed level shows a dash.
			int highScore=PlayerPrefs.GetInt("highScore"+levelNames[levelIndex]);
			if(highScore==0)
			scoreText.text="Score: -";
			else
			scoreText.text="Score: "+highScore;
			
			// A stored time prints with at least two digits before the point and exactly two
			// after, so 5.3 shows as 05.30.
			float bestTime=PlayerPrefs.GetFloat("time"+levelNames[levelIndex]);
			if(bestTime==0)
			timeText.text="Time: -";
			else
			timeText.text="Time: "+bestTime.ToString("00.00");
		
		
		}
	void OnGUI()
		{
		// Shows consoleText in a 100 by 50 pixel area at the bottom left; it is empty at first,
		// holds a space after dev_ taps, and holds the info text after the 14th tap.
		GUI.Label(new Rect(0,Screen.height-50,100,50),consoleText);
			
		}
	
}
