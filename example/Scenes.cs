/*
 * Builds every scene and prefab in code and hands the builders to the engine. register adds two
 * scene-building delegates and 22 named resource builders: the plane plus levels 1 to 21. menu
 * builds scene 1's object tree and wires each script's fields to the objects it reads. gui lays
 * each texture out on a grid through the shared cell counter, which menu resets, so a reload gives
 * the same boxes. plane and level build the prefabs, and level derives its ring count, heights and
 * landing ring from the level number alone.
 */
using System;
using UnityEngine;

/// <summary>
/// What the editor would hold: scene 0 (loading), scene 1 (menus, camera, controls) and the prefabs, with every
/// field that the scripts read set as a scene sets it. Art is blank.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Index of the next grid box, shared by every gui call and reset to 0 at the start of menu.
	/// </summary>
	static int cell;

	public static void register() {
		// The order of the adds sets the scene numbers: this is scene 0, which Program loads
		// first, and menu becomes scene 1.
		Engine.scenes.Add(() => make("Loading", null).AddComponent<LoadingScript>());
		Engine.scenes.Add(menu);
		Resources.add(Menu_LevelSelect.bikeString, plane);
		for (int n = 1; n <= 21; n++) {
			// Copies the loop variable so each builder captures its own level; without the copy,
			// every lambda would see the final value 22.
			int number = n;
			Resources.add("lev_" + n, () => level(number));
		}
	}

	/// <summary>
	/// A null parent leaves the object at the root; passing false for active makes it start hidden,
	/// along with its children.
	/// </summary>
	static GameObject make(string name, Transform parent, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The position is local, so it is relative to the parent, or world space when the parent is
	/// null.
	/// </summary>
	static GameObject place(string name, Transform parent, Vector3 position) {
		GameObject g = make(name, parent);
		g.transform.localPosition = position;
		return g;
	}

	/// <summary>Each texture gets a box of its own on a 12 by 12 grid.</summary>
	static GUITexture gui(string name, Transform parent, bool active = true) {
		GUITexture t = make(name, parent, active).AddComponent<GUITexture>();
		t.texture = new Texture();
		// Column cell % 12 steps 100 px right from x 5, and row cell / 12 steps 60 px down from y
		// 665. For example, cell 13 gives x 105 and y 605, in a 90 by 50 box.
		t.pixelInset = new Rect(cell % 12 * 100 + 5, 665 - cell / 12 * 60, 90, 50);
		cell++;
		return t;
	}

	static MenuButton button(string name, Transform parent, Action<MenuButton> set, bool active = true) {
		// The GUITexture must exist before MenuButton is added; set then picks the button's role
		// flag before the button is returned.
		MenuButton b = gui(name, parent, active).gameObject.AddComponent<MenuButton>();
		set(b);
		return b;
	}

	static GUIText text(string name, Transform parent, bool active = true) {
		return make(name, parent, active).AddComponent<GUIText>();
	}

	static void menu() {
		cell = 0;
		// Background is the first gui call after the reset, so it takes cell 0.
		GameObject background = gui("Background", null).gameObject;
		background.AddComponent<Fullscreen>();

		GameObject keep = make("Persistent", null);
		Persistent persistent = keep.AddComponent<Persistent>();
		persistent.secondCamera = make("SecondCamera", keep.transform).AddComponent<Camera>();
		// The second camera is built disabled, so Camera.main still finds the tagged main camera.
		persistent.secondCamera.enabled = false;
		persistent.hitSource = keep.AddComponent<AudioSource>();
		// The advert starts inactive and carries both AdvertButton and a MenuButton flagged
		// adButton.
		persistent.adTexture = gui("Advert", keep.transform, false);
		persistent.adTexture.gameObject.AddComponent<AdvertButton>();
		persistent.adTexture.gameObject.AddComponent<MenuButton>().adButton = true;

		GameObject cam = place("Main Camera", null, new Vector3(0, 3, -8));
		// Camera.main looks for this tag on an enabled, active camera.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow2D>();
		cam.AddComponent<CaptureNormals>();
		// The pointer rides with the camera, 4 ahead and 1 below, and starts hidden.
		persistent.pointerThing = place("Pointer", cam.transform, new Vector3(0, -1, 4));
		persistent.pointerThing.AddComponent<MeshRenderer>();
		persistent.pointerThing.SetActive(false);

		GameObject intro = make("Intro", null);
		Menu_Intro menuIntro = intro.AddComponent<Menu_Intro>();
		button("Play", intro.transform, b => b.digitalButton = true);
		button("Controls", intro.transform, b => b.analogueButton = true);
		menuIntro.moreGamesButton = button("MoreGames", intro.transform, b => b.moreGamesButton = true).gameObject;
		// The control choice submenu starts hidden under Intro, so its three buttons can't be
		// tapped until it is shown.
		menuIntro.controlSelectMenu = make("ControlChoice", intro.transform, false);
		button("Tilt", menuIntro.controlSelectMenu.transform, b => b.accelerometerButton = true);
		button("Arrows", menuIntro.controlSelectMenu.transform, b => b.arrowsControlButton = true);
		button("Stick", menuIntro.controlSelectMenu.transform, b => b.joystickControllButton = true);

		GameObject ingameScreen = make("IngameScreen", null, false);
		gui("MoreGamesIngame", ingameScreen.transform).gameObject.AddComponent<MoreGamesButton>();

		GameObject controls = make("Controls", null);
		ControlHandler handler = controls.AddComponent<ControlHandler>();
		// All control buttons start inactive.
		handler.btnUp = gui("Up", controls.transform, false);
		handler.btnDown = gui("Down", controls.transform, false);
		handler.btnLeft = gui("Left", controls.transform, false);
		handler.btnRight = gui("Right", controls.transform, false);
		handler.btnThrottle = gui("GO", controls.transform, false);
		handler.btnBrake = gui("Brake", controls.transform, false);
		// The exit and restart controls are MenuButtons, but ControlHandler keeps only their
		// GUITexture.
		handler.btnExit = button("ExitIngame", controls.transform, b => b.exitIngame = true, false).GetComponent<GUITexture>();
		handler.btnRestart = button("RestartIngame", controls.transform, b => b.restartIngame = true, false).GetComponent<GUITexture>();
		handler.joystick = gui("Joystick", controls.transform, false).gameObject;
		handler.joystick.AddComponent<Joystick>();

		GUIText height = text("Height", null, false);
		iPhoneTextCS phoneText = height.gameObject.AddComponent<iPhoneTextCS>();
		// The shadow text is a child of Height, so both stay hidden while Height starts inactive.
		phoneText.subFont = text("HeightShadow", height.transform);

		GameObject levels = make("LevelSelect", null, false);
		Menu_LevelSelect select = levels.AddComponent<Menu_LevelSelect>();
		menuIntro.levelSelect = levels;
		// Named textures let show print locked or unlocked beside each level button.
		select.levelCompletedTexture = new Texture { name = "unlocked" };
		select.levelBlockedTexture = new Texture { name = "locked" };
		for (int n = 1; n <= 20; n++) {
			// The buttons are named 1 to 20, so a tap can name a level, and each starts with the
			// locked texture.
			MenuButton b = button(n.ToString(), levels.transform, x => x.levelSelectButton = true);
			b.GetComponent<GUITexture>().texture = select.levelBlockedTexture;
			b.gameObject.AddComponent<MeshRenderer>();
		}
		button("Back", levels.transform, b => b.levelSelectBack = true);
		button("Challenge", levels.transform, b => b.challengeButton = true);
		select.loadingScreen = gui("Loading", null, false).gameObject;
		// mobControls sits on the Controls object next to ControlHandler.
		select.mobControls = controls.AddComponent<mobileControlsCS>();
		select.phoneText = phoneText;
		select.screen_ingame = ingameScreen;
		select.screen_menu = background;

		GameObject ingame = make("Ingame", null);
		Menu_Ingame screens = ingame.AddComponent<Menu_Ingame>();
		// The hoop counter lives under IngameScreen, which starts inactive, not under Ingame.
		screens.hoopsCounterValue = text("Hoops", ingameScreen.transform);
		screens.WinScreen = make("WinScreen", ingame.transform, false);
		button("Next", screens.WinScreen.transform, b => b.nextButton = true);
		button("Menu", screens.WinScreen.transform, b => b.menuButton = true);
		screens.WinScreenLastLevel = make("WinScreenLastLevel", ingame.transform, false);
		button("Menu", screens.WinScreenLastLevel.transform, b => b.menuButton = true);
		screens.RestartScreen = make("RestartScreen", ingame.transform, false);
		// Despite its name, distance is the restart screen's transform, parent to the score texts
		// and buttons below.
		Transform distance = screens.RestartScreen.transform;
		screens.medalText1 = text("Medal", distance);
		screens.medalText2 = text("MedalShadow", distance);
		screens.bestScore1 = text("Best", distance);
		screens.bestScore2 = text("BestShadow", distance);
		screens.myScore1 = text("Distance", distance);
		screens.myScore2 = text("DistanceShadow", distance);
		button("Submit", distance, b => b.submitButton = true);
		button("HighScores", distance, b => b.highScoresButton = true);
		button("Retry", distance, b => b.restartButton = true);
		// Several screens share the names Menu and Retry; point picks the first active match in
		// Engine.objects.
		button("Menu", distance, b => b.menuButton = true);
		screens.MenuBackground = gui("MenuBackground", ingame.transform, false).gameObject;
		screens.enjoyScreen = make("EnjoyScreen", ingame.transform, false);
		button("Yes", screens.enjoyScreen.transform, b => b.yesEnjoyButton = true);
		// No shares the noRateButton role with NoThanks on the rate screen.
		button("No", screens.enjoyScreen.transform, b => b.noRateButton = true);
		screens.rateScreen = make("RateScreen", ingame.transform, false);
		button("Rate", screens.rateScreen.transform, b => b.yesRateButton = true);
		button("NoThanks", screens.rateScreen.transform, b => b.noRateButton = true);
		screens.clickGuard = gui("ClickGuard", ingame.transform, false).gameObject;
		screens.RestartScreenBasic = make("CrashScreen", ingame.transform, false);
		screens.restartText1 = text("CrashReason", screens.RestartScreenBasic.transform);
		screens.restartText2 = text("CrashReasonShadow", screens.RestartScreenBasic.transform);
		button("Retry", screens.RestartScreenBasic.transform, b => b.restartButton = true);
		button("Menu", screens.RestartScreenBasic.transform, b => b.menuButton = true);
		screens.backScreen = make("ExitScreen", ingame.transform, false);
		button("Continue", screens.backScreen.transform, b => b.preExit_ContinueButton = true);
		button("Quit", screens.backScreen.transform, b => b.preExit_ExitButton = true);
		// The exit advert also gets PreBanner, whose OnClick opens IASConnect.advertURL.
		button("ExitAdvert", screens.backScreen.transform, b => b.preExit_AdButton = true).gameObject.AddComponent<PreBanner>();
		button("RateMe", screens.backScreen.transform, b => b.rateMeButton = true);

		GameObject battery = make("Battery", null);
		BatteryIndicator indicator = battery.AddComponent<BatteryIndicator>();
		// The five battery levels are separate objects, and each starts inactive.
		indicator.indicator_0 = gui("Battery0", battery.transform, false).gameObject;
		indicator.indicator_1 = gui("Battery1", battery.transform, false).gameObject;
		indicator.indicator_2 = gui("Battery2", battery.transform, false).gameObject;
		indicator.indicator_3 = gui("Battery3", battery.transform, false).gameObject;
		indicator.indicator_4 = gui("Battery4", battery.transform, false).gameObject;
	}

	/// <summary>The plane: the body carries the trigger box and the wheels, which ride on it.</summary>
	static GameObject plane() {
		// The root is named bikeString, the same key register uses for this builder.
		GameObject root = make(Menu_LevelSelect.bikeString, null);
		Motorcycle_Controller plane = make("Controller", root.transform).AddComponent<Motorcycle_Controller>();
		// The body sits 0.7 above the controller; the wheels and every control surface are its
		// children.
		GameObject body = place("Body", plane.transform, new Vector3(0, 0.7f, 0));
		body.tag = "Player";
		plane.body = body.AddComponent<Rigidbody>();
		BoxCollider box = body.AddComponent<BoxCollider>();
		// As a trigger the box passes through the ring colliders, and BodyTrigger turns contact
		// with any non-trigger collider into a crash.
		box.isTrigger = true;
		box.size = new Vector3(1, 0.4f, 2.4f);
		body.AddComponent<BodyTrigger>();
		body.AddComponent<AudioSource>();
		// The wheels sit 0.5 below the body, 0.5 ahead and behind, each a 0.2-radius sphere with
		// its own Rigidbody.
		plane.frontWheel = wheel("FrontWheel", body.transform, 0.5f);
		plane.rearWheel = wheel("RearWheel", body.transform, -0.5f);
		plane.propellor = place("Propeller", body.transform, new Vector3(0, 0, 1.2f));
		plane.aileronL = place("AileronL", body.transform, new Vector3(-1, 0, 0));
		plane.aileronR = place("AileronR", body.transform, new Vector3(1, 0, 0));
		plane.elevators = place("Elevators", body.transform, new Vector3(0, 0, -1.1f));
		plane.rudder = place("Rudder", body.transform, new Vector3(0, 0.3f, -1.1f));
		plane.camTargPos = place("CamTarget", body.transform, new Vector3(0, 2, -8));
		plane.camTargPosUP = place("CamTargetUp", body.transform, new Vector3(0, 3, -7));
		plane.groundMaterial = new Material("ground");
		plane.flightMaterial = new Material("flight");
		return root;
	}

	static Rigidbody wheel(string name, Transform body, float z) {
		GameObject g = place(name, body, new Vector3(0, -0.5f, z));
		g.AddComponent<SphereCollider>().radius = 0.2f;
		return g.AddComponent<Rigidbody>();
	}

	/// <summary>
	/// Level n has rings 40 m apart, one more every fourth level; on every fifth the last ring is a landing ring.
	/// Level 21, the distance run, has four rings whose last leads back to the first.
	/// </summary>
	static GameObject level(int n) {
		GameObject root = make("lev_" + n, null);
		// A 2-high box centred at y -1 puts the ground's top at y 0, 2000 m square.
		BoxCollider ground = place("Ground", root.transform, new Vector3(0, -1, 0)).AddComponent<BoxCollider>();
		ground.size = new Vector3(2000, 2, 2000);
		// The start point is 10 m behind the origin, before the first ring at z 40.
		place("StartPoint", root.transform, new Vector3(0, 0, -10)).AddComponent<StartPoint>();
		GameObject rings = make("Rings", root.transform);
		// Rings are created inactive, and the Wrapper on their parent switches them on and off as
		// a group.
		rings.AddComponent<Wrapper>();
		// Levels 1 to 4 give 1 ring, 5 to 8 give 2, and level 20 gives 1 + 19 / 4 = 5.
		int count = n == 21 ? 4 : 1 + (n - 1) / 4;
		for (int i = 0; i < count; i++) {
			// For example, level 10 has 3 rings, and ring 2 is the landing ring.
			bool last = i == count - 1, landing = last && n % 5 == 0;
			GameObject ring = make("Ring" + i, rings.transform, false);
			// Rings stand at z 40, 80, 120 and so on, alternating between heights 5 and 7; a
			// landing ring drops to 1.5.
			ring.transform.position = new Vector3(0, landing ? 1.5f : 5 + i % 2 * 2, 40 * (i + 1));
			LoopScript loop = ring.AddComponent<LoopScript>();
			loop.id = i;
			// Level 21 never marks a ring as last; its final ring sets goToFirst instead.
			loop.isLast = last && n != 21;
			loop.goToFirst = last && n == 21;
			loop.isLanding = landing;
			ring.AddComponent<MeshRenderer>();
			BoxCollider hoop = ring.AddComponent<BoxCollider>();
			hoop.isTrigger = true;
			// A landing ring's box is long and low, 8 by 3 by 16, against 6 by 4 by 2 for a plain
			// hoop.
			hoop.size = landing ? new Vector3(8, 3, 16) : new Vector3(6, 4, 2);
			loop.innerRing = make("Inner", ring.transform);
			loop.innerRing.AddComponent<MeshRenderer>();
			loop.outerRing = make("Outer", ring.transform);
			loop.outerRing.AddComponent<MeshRenderer>();
			loop.materialON = new Material("on");
			loop.materialONYellow = new Material("yellow");
			loop.materialOFF = new Material("off");
		}
		// The goal is a trigger sphere of radius 3 at z 15, 3 m up, short of the first ring.
		GameObject goal = place("GoalArea", root.transform, new Vector3(0, 3, 15));
		SphereCollider area = goal.AddComponent<SphereCollider>();
		area.isTrigger = true;
		area.radius = 3;
		goal.AddComponent<GoalArea>();
		// Three coins at height 2, at z 10, 15 and 20.
		for (int i = 0; i < 3; i++) place("Coin", root.transform, new Vector3(0, 2, 10 + 5 * i)).AddComponent<Coin>();
		GameObject sound = make("Sound", root.transform);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<AudioOffset>();
		make("TestStuff", root.transform).AddComponent<DeleteTestStuff>();
		return root;
	}
}
