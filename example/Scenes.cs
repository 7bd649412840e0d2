// The host's part of the game: the objects that its scenes and prefabs would hold, with blank placeholder art.
using UnityEngine;

public static partial class Game
{
	/// <summary>
	/// The font is set in Start before the prefabs are built. The loading screen prefab and each
	/// level's helper take it from here.
	/// </summary>
	static Font font;

	/// <summary>
	/// Registers the build's scenes and prefabs and loads the start menu; a phone is Android, not the editor.
	/// </summary>
	public static void Start (bool phone)
	{
		// Reset comes first, so calling Start again begins from an empty host with no leftover
		// objects, input or saved prefs.
		Host.Reset ();
		Application.isEditor = !phone;
		Application.platform = phone ? RuntimePlatform.Android : RuntimePlatform.LinuxEditor;
		font = new Font { name = "font" };
		// Objects made inside Host.Prefab are assets and do not join the scene; they appear only
		// through later copies.
		Host.Prefab ("motor", () => motor ("motor"));
		Host.Prefab ("motor2", () => motor ("motor2"));
		Host.Prefab ("loadingScreen", loadingScreenPrefab);
		Host.Prefab ("pauseMenu", pauseMenuPrefab);
		Host.Prefab ("levelFinishMenu", levelFinishMenuPrefab);
		Host.Prefab ("optionMenu", optionMenuPrefab);
		// The level prefab is built once and captured by all six level scenes, so every level
		// plays the same layout.
		GameObject levelPrefab = Host.Prefab ("level", levelLayout);
		Host.Scene (0, "startScene", startScene);
		// Scene indices 1 to 6 are named level1 to level6, the same strings that startScene puts
		// in levelNames.
		for (int i = 1; i <= 6; i++)
			Host.Scene (i, "level" + i, () => level (levelPrefab));
		// Load builds the start scene at once, but its scripts' Start methods run only on the
		// first Host.Frame.
		Host.Load (0);
	}

	/// <summary>
	/// The position is set after parenting, so x, y and z are world coordinates and not offsets
	/// from the parent.
	/// </summary>
	static GameObject obj (string name, GameObject parent, float x, float y, float z, string tag = "Untagged")
	{
		GameObject g = new GameObject (name) { tag = tag };
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.position = new Vector3 (x, y, z);
		return g;
	}

	/// <summary>
	/// The scale is local and the collider takes the box's size from it. trigger makes the collider
	/// a trigger volume rather than a solid.
	/// </summary>
	static GameObject box (string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz, string tag = "Untagged", bool trigger = false)
	{
		GameObject g = obj (name, parent, x, y, z, tag);
		g.transform.localScale = new Vector3 (sx, sy, sz);
		g.AddComponent<Collider> ().isTrigger = trigger;
		return g;
	}

	static Rigidbody body (GameObject g, bool kinematic = false)
	{
		Rigidbody r = g.AddComponent<Rigidbody> ();
		r.isKinematic = kinematic;
		return r;
	}

	static Texture2D blank (string name)
	{
		return new Texture2D { name = name };
	}

	/// <summary>
	/// A GUITexture at the screen's centre, with its inset for a 678x424 screen.
	/// </summary>
	static GUITexture tex (string name, GameObject parent, float x, float y, float width, float height)
	{
		GUITexture t = obj (name, parent, 0.5f, 0.5f, 0).AddComponent<GUITexture> ();
		t.pixelInset = new Rect (x, y, width, height);
		t.texture = blank (name);
		return t;
	}

	static void musicPlayer ()
	{
		GameObject g = obj ("music", null, 0, 0, 0);
		g.AddComponent<AudioSource> ().loop = true;
		g.AddComponent<music> ();
	}

	static void startScene ()
	{
		// The camera is tagged "MainCamera" so that Camera.main and Host.ScreenPoint find it.
		GameObject cam = obj ("Main Camera", null, 0, 0, -10, "MainCamera");
		cam.AddComponent<Camera> ();
		startSceneCam menu = cam.AddComponent<startSceneCam> ();
		menu.target1 = obj ("target1", null, 0, 0, 0).transform;
		menu.target2 = obj ("target2", null, 20, 0, 0).transform;
		// The path runs from the start pose at (0,0,-10), over a raised middle point, to
		// (20,0,-10), which faces the level panel and bike objects at x 20.
		menu.waypointArray = new[] { obj ("waypoint1", null, 0, 0, -10).transform, obj ("waypoint2", null, 10, 2, -12).transform, obj ("waypoint3", null, 20, 0, -10).transform };
		menu.levelPanel = obj ("levelPanel", null, 20, 1, 2);
		menu.levelPanel.AddComponent<Renderer> ();
		menu.levelImages = new Texture[6];
		menu.levelNames = new string[6];
		for (int i = 0; i < 6; i++) {
			menu.levelImages [i] = blank ("level" + (i + 1) + "Image");
			menu.levelNames [i] = "level" + (i + 1);
		}
		menu.motors = new[] { obj ("bike1", null, 20, -2, 1).transform, obj ("bike2", null, 20, -2, 1).transform };
		menu.scoreText = obj ("scoreText", null, 22, 2, 1).AddComponent<TextMesh> ();
		menu.timeText = obj ("timeText", null, 22, 1.5f, 1).AddComponent<TextMesh> ();
		// play1, options and dev_ face the start pose; the others face the path's end.
		box ("play1", null, 0, -4, 0, 1, 1, 1, "3DButton");
		box ("options", null, -6, -4, 0, 1, 1, 1, "3DButton");
		box ("dev_", null, 6, -4, 0, 1, 1, 1, "3DButton");
		box ("play2", null, 20, -4, 0, 1, 1, 1, "3DButton");
		box ("levelNext", null, 24, 0, 0, 1, 1, 1, "3DButton");
		box ("levelBack", null, 16, 0, 0, 1, 1, 1, "3DButton");
		box ("nextMotor", null, 24, -3, 0, 1, 1, 1, "3DButton");
		box ("beforeMotor", null, 16, -3, 0, 1, 1, 1, "3DButton");
		box ("backButton", null, 14, 4, 0, 1, 1, 1, "3DButton");
		musicPlayer ();
		// The object at the origin only carries the url script and has no collider.
		obj ("privacyPolicy", null, 0, 0, 0).AddComponent<url> ();
	}

	static void level (GameObject levelPrefab)
	{
		// The helper is created first and then given the copy of the level.
		motorControlHelper helper = obj ("motorControlHelperObj", null, 0, 0, 0).AddComponent<motorControlHelper> ();
		// This copy is made after Host.Prefab has finished, so it joins the scene and its scripts
		// get Awake. The helper keeps both the copy and the prefab's transform.
		GameObject copy = (GameObject)Object.Instantiate (levelPrefab);
		// FindChild finds "checkPoint1" because levelLayout makes it a direct child of the level's
		// root.
		helper.firstCheckPoint = copy.transform.FindChild ("checkPoint1");
		helper.thisLevel = copy.transform;
		helper.thisLevelPrefab = levelPrefab.transform;
		helper._font = font;
		GameObject cam = obj ("Main Camera", null, 0, 1.5f, -14, "MainCamera");
		cam.AddComponent<Camera> ();
		cam.AddComponent<smootFollow2D> ();
		resizeMobileButton buttons = obj ("mobileButtons", null, 0, 0, 0).AddComponent<resizeMobileButton> ();
		// On a 678x424 screen, HitTest places this button at x 339+260 = 599 to 669 and y 212-200
		// = 12 to 82, the lower right corner.
		buttons.forwardButton = tex ("forwardButton", null, 260, -200, 70, 70);
		buttons.backwardButton = tex ("backwardButton", null, 180, -200, 70, 70);
		buttons.turnLeftButton = tex ("turnLeftButton", null, -330, -200, 70, 70);
		buttons.turnRightButton = tex ("turnRightButton", null, -250, -200, 70, 70);
		// The pause button sits at the top right, from x 629 to 669 and y 372 to 412.
		buttons.PauseButton = tex ("pauseButton", null, 290, 160, 40, 40);
		buttons.jumpButton = tex ("jumpButton", null, 260, -120, 70, 70);
		GameObject ad = obj ("ReklamFaker", null, 0, 0, 0);
		ad.AddComponent<ReklamFaker> ();
		// The ad image inset of -339,-212 with size 678x424 covers the whole screen from its
		// centre. The image and its close button start inactive.
		tex ("adImage", ad, -339, -212, 678, 424).gameObject.SetActive (false);
		tex ("adClose", ad, 300, 170, 30, 30).gameObject.SetActive (false);
		musicPlayer ();
	}

	/// <summary>
	/// The level, along x: forward from the first checkpoint come the point, the camera zone, the
	/// bridge, the swinging object, the second checkpoint and the finish; behind it the bomb trap.
	/// The other hazards stand aside, off the path.
	/// </summary>
	static GameObject levelLayout ()
	{
		GameObject root = obj ("level", null, 0, 0, 0);
		// The ground is 140 wide and centred at 30, so it spans x -40 to 100 with its top at y 0.
		// That range covers the bomb behind the start and every hazard up to x 80.
		box ("ground", root, 30, -1, 0, 140, 2, 4, "environment");
		box ("checkPoint1", root, 0, 2, 0, 1, 4, 4, "checkPoint", true);
		box ("point", root, 8, 1, 0, 1, 1, 1, "point", true).AddComponent<point> ();
		// The zone spans x 13 to 19 as a trigger, so the camera settings apply only while the
		// Player's collider is inside it.
		GameObject zone = box ("cameraZone", root, 16, 2, 0, 6, 4, 4, "Untagged", true);
		cameraAnimOption option = zone.AddComponent<cameraAnimOption> ();
		option.PositionDamping = 2;
		option.pinY = true;
		option.lookTarget = true;
		// The marker must stay the zone's first child, since cameraAnimOption takes GetChild(0) as
		// the camera's pinned position.
		obj ("camMarker", zone, 16, 6, -12);
		GameObject bridge = box ("bridge", root, 28, -0.5f, 0, 4, 1, 4, "environment");
		// The bridge is kinematic, so physics does not move it on its own.
		body (bridge, true);
		// The trigger stands at x 23 to 25, just before the bridge at 26 to 30.
		box ("bridgeTrigger", root, 24, 1, 0, 2, 2, 4, "Untagged", true).AddComponent<breakBridge> ().target = bridge.transform;
		box ("swinging", root, 32, 0.4f, 0, 1, 0.5f, 4).AddComponent<swingingObjectPenetrationFix> ();
		box ("checkPoint2", root, 40, 2, 0, 1, 4, 4, "checkPoint", true);
		box ("finish", root, 50, 1, 0, 2, 2, 4, "finish", true).AddComponent<drawGizmoBound> ();
		// The elevator, hammer and platform stand at z 3 or 8, off the z 0 plane that the motor is
		// locked to.
		GameObject lift = obj ("elevator", root, 60, 0, 8);
		lift.AddComponent<elevator> ();
		obj ("upLimit", lift, 60, 3, 8);
		obj ("downLimit", lift, 60, 0, 8);
		sideHummer hammer = obj ("sideHummer", root, 70, 1, 3).AddComponent<sideHummer> ();
		// firstPos and lastPos are children of the root, not of the hammer, so they stay put while
		// the hammer moves between them.
		hammer.firstPos = obj ("firstPos", root, 70, 1, 3).transform;
		hammer.lastPos = obj ("lastPos", root, 70, 1, 0).transform;
		obj ("motorPlatform", root, 80, 0, 8).AddComponent<motorPlatform> ();
		// No gravity brings a hanging bomb down, so it waits on the path, kinematic.
		GameObject bombObj = obj ("bomb", root, -16, 1, 0);
		body (bombObj, true);
		bomb b = bombObj.AddComponent<bomb> ();
		// The range box is 8 wide around the bomb, and the narrower bombTrigger box sits at the
		// same centre. Both are children of the bomb, so they move with it.
		box ("bombRange", bombObj, -16, 1, 0, 8, 3, 4, "Untagged", true);
		box ("bombTrigger", bombObj, -16, 1, 0, 1, 3, 4, "Untagged", true).AddComponent<bombTrigger> ();
		b.fire = obj ("fire", bombObj, -16, 1.5f, 0);
		b.explosion = obj ("explosion", bombObj, -16, 1, 0);
		// The explosion starts inactive; the fire object stays active.
		b.explosion.SetActive (false);
		// The trap at x -8 lies between the first checkpoint at 0 and the bomb at -16, and it
		// holds a reference to the bomb.
		box ("bombTrap", root, -8, 1, 0, 2, 2, 4, "Untagged", true).AddComponent<bombTrap> ().bomb = bombObj;
		return root;
	}

	static GameObject motor (string name)
	{
		// The "Player" tag is what cameraAnimOption and Report look for.
		GameObject m = box (name, null, 0, 0, 0, 1, 1, 1, "Player");
		Rigidbody r = body (m);
		r.mass = 100;
		// These constraints keep the bike on the z 0 plane, turning only about z, which is the
		// angle that Report prints.
		r.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		motorControl c = m.AddComponent<motorControl> ();
		c.bodyFixJoint = obj ("bodyFixJoint", m, 0, 0.5f, 0).transform;
		// The rider carries its own tag, "biker", so it is not found as the Player.
		GameObject rider = obj ("rider", m, 0, 0.8f, 0, "biker");
		GameObject pelvis = obj ("pelvis", rider, 0, 0.8f, 0);
		body (pelvis);
		c.ragdollRoot = pelvis.transform;
		body (obj ("arm", pelvis, 0.3f, 1.3f, 0)).gameObject.AddComponent<HingeJoint> ();
		body (obj ("leg", pelvis, 0.2f, 0.3f, 0)).gameObject.AddComponent<SpringJoint> ();
		c.massCenter = obj ("massCenter", m, 0, -0.2f, 0).transform;
		c.cameraTarget = obj ("cameraTarget", m, 0, 0.5f, 0).transform;
		// The wheels sit 0.8 behind and 0.9 ahead of the body's centre, 0.6 below it, each a 0.9
		// box with its own rigidbody.
		c.backWheel = wheel ("backWheel", m, -0.8f);
		c.frontWheel = wheel ("frontWheel", m, 0.9f);
		c.jumpHelper = body (obj ("jumpHelper", m, 0, 0, 0)).transform;
		c.smoke = obj ("smoke", m, -1, -0.4f, 0).AddComponent<ParticleEmitter> ();
		c.sound_idle = new AudioClip { name = "idle" };
		c.sound_acceleration = new AudioClip { name = "acceleration" };
		// The back suspension gets the back wheel and the front suspension the front wheel, both
		// taken from the motorControl set up just above.
		obj ("backSuspension", m, -0.4f, -0.3f, 0).AddComponent<backSusMoveFix> ().backwheel = c.backWheel;
		obj ("frontSuspension", m, 0.6f, -0.2f, 0).AddComponent<frontSuspensionPos> ().frontWheel = c.frontWheel;
		return m;
	}

	static Transform wheel (string name, GameObject motor, float x)
	{
		GameObject w = box (name, motor, x, -0.6f, 0, 0.9f, 0.9f, 0.9f, "wheel");
		body (w).constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		w.AddComponent<wheelIsGround> ();
		return w.transform;
	}

	static GameObject loadingScreenPrefab ()
	{
		GameObject g = obj ("loadingScreen", null, 0, 0, 0);
		loadingScreen s = g.AddComponent<loadingScreen> ();
		// The black screen has a zero-sized inset and starts disabled, so Shown leaves it out
		// until a script enables it.
		s.blackScreen = tex ("blackScreen", g, 0, 0, 0, 0);
		s.blackScreen.enabled = false;
		s.loadingText = obj ("loadingText", g, 0.5f, 0.5f, 0).AddComponent<GUIText> ();
		s.loadingText.font = font;
		return g;
	}

	static GameObject pauseMenuPrefab ()
	{
		GameObject g = obj ("pauseMenu", null, 0, 0, 0);
		pauseMenu p = g.AddComponent<pauseMenu> ();
		p.blackScreen = tex ("blackScreen", g, 0, 0, 0, 0);
		// The popup is 300x240, centred. Its three 100x40 buttons are centred horizontally at -50
		// and stacked at y 40, -20 and -80.
		p.pauseMenuPopup = tex ("pauseMenuPopup", g, -150, -120, 300, 240);
		p.continueButton = tex ("continueButton", g, -50, 40, 100, 40);
		p.resetButton = tex ("resetButton", g, -50, -20, 100, 40);
		p.mainMenuButton = tex ("mainMenuButton", g, -50, -80, 100, 40);
		return g;
	}

	static GameObject levelFinishMenuPrefab ()
	{
		GameObject g = obj ("levelFinishMenu", null, 0, 0, 0);
		levelFinishMenu f = g.AddComponent<levelFinishMenu> ();
		f.blackScreen = tex ("blackScreen", g, 0, 0, 0, 0);
		f.finishLevelPopup = tex ("finishLevelPopup", g, -150, -120, 300, 240);
		f.nextLevelButton = tex ("nextLevelButton", g, -50, 40, 100, 40);
		f.resetLevelButton = tex ("resetLevelButton", g, -50, -20, 100, 40);
		f.mainMenuButton = tex ("mainMenuButton", g, -50, -80, 100, 40);
		return g;
	}

	static GameObject optionMenuPrefab ()
	{
		GameObject g = obj ("optionMenu", null, 0, 0, 0);
		optionMenu o = g.AddComponent<optionMenu> ();
		o.blackScreen = tex ("blackScreen", g, 0, 0, 0, 0);
		o.optionPopup = tex ("optionPopup", g, -150, -120, 300, 240);
		// The music and motor sound toggles sit side by side, at x -110 and 10.
		o.musicButton = tex ("musicButton", g, -110, 40, 100, 40);
		o.motorSoundButton = tex ("motorSoundButton", g, 10, 40, 100, 40);
		o.resetScore = tex ("resetScore", g, -50, -80, 100, 40);
		o.On = blank ("On");
		o.Off = blank ("Off");
		return g;
	}
}
