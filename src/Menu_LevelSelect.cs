/*
 * Drives the level-select screen and the whole level lifecycle, keeping most state in statics so
 * other scripts can call in without a reference. A click or tap on an unlocked button calls
 * LoadLevel, which clears the previous run. For a new level, LoadLevel leaves the instantiation to
 * LateUpdate on the next frame while the loading screen shows. continueLoadingLevel creates the
 * level and bike prefabs from Resources. RegisterBikeDidLoad and RegisterLevelDidLoad each set a
 * flag, and whichever arrives second runs LoadingComplete to start play. LevelComplete and
 * LevelCrash end a run, and show or showIntro return to the menus through ClearLevel.
 */
using UnityEngine;

public class Menu_LevelSelect : MonoBehaviour {

	public Texture levelCompletedTexture;	
	public Texture levelBlockedTexture;	
	
	public GameObject loadingScreen;

	public static string bikeString = "MotorcycleCSM";
	/// <summary>
	/// Level number queued by LoadLevel for LateUpdate to load; -1 means nothing is pending.
	/// </summary>
	private static int levelCache = -1;
	public static string currentLevel = "lev_1";
	
	public mobileControlsCS mobControls;

	public iPhoneTextCS phoneText;

	public GameObject screen_ingame, screen_menu;

	public static Menu_LevelSelect self;
	public static bool playing;
	public static bool loading;
	public static bool has_selected_one_level;

	/// <summary>
	/// Set by show so that the next Update re-marks the unlocked buttons through refresh.
	/// </summary>
	private static bool needsRefresh;
	private int frameCount;
	
	private bool escWasDown = false;
	
	private static GameObject bikeInstance;
	private static GameObject levelInstance;
	
	public static int currentLevelID;
	public static int levelFrameCount;
	
	private static bool level_has_loaded;
	private static bool bike_has_loaded;
	
	public static bool shownIntroAdvert = false;
	private static bool adDidLoad = false;

	void Awake() {
		self = this;
	}

	/// <summary>
	/// Marks buttons named "1" up to the saved levelMax with the completed texture, which is what
	/// Update checks to treat a button as clickable; e.g. levelMax 3 unlocks buttons 1, 2 and 3. An
	/// unset levelMax reads as 0 and is stored as 1, so the first level is always open.
	/// </summary>
	void refresh() {

		needsRefresh = false;
		if (PlayerPrefs.GetInt("levelMax") == 0) PlayerPrefs.SetInt ("levelMax",1);
		for (var x = 1;x < PlayerPrefs.GetInt("levelMax") + 1; x++) {
			if (GameObject.Find (x.ToString())) {
				GameObject.Find (x.ToString()).GetComponent<GUITexture>().texture = levelCompletedTexture;
			}
		}

		// In testing mode the meshes of buttons 1 to 20 are hidden.
		if (Persistent.testing) {
			for (var x = 1; x <= 20; x++) {
				GameObject.Find (x.ToString()).GetComponent<MeshRenderer>().enabled = false;
			}
		}
		
	}
		
	void FixedUpdate() {
		if (playing) levelFrameCount ++;
		frameCount ++;
	}
	
	void LateUpdate() {
		// Runs only while this object is active, which LoadLevel ensures; continueLoadingLevel
		// resets levelCache to -1, so each queued load happens once.
		if (levelCache > -1) continueLoadingLevel(levelCache);
	}
	
	/// <summary>
	/// Switching to the second camera also makes Update return early, so menu input is ignored
	/// while paused.
	/// </summary>
	public static void pauseGame() {
		CameraFollow2D.self.gameObject.GetComponent<Camera>().enabled = false;
		Persistent.self.secondCamera.enabled = true;
		if (playing) Motorcycle_Controller.pause();
	}
	
	public static void unPauseGame() {
		Persistent.self.secondCamera.enabled = false;
		CameraFollow2D.self.gameObject.GetComponent<Camera>().enabled = true;
		if (playing) Motorcycle_Controller.unpause();
	}
	
	void Update () {
	
		if (Persistent.self.secondCamera.enabled) return;
	
		if (needsRefresh) refresh();

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// F5 turns testing mode on once and applies it immediately through refresh.
		if (Input.GetKeyDown(KeyCode.F5) && !Persistent.testing) {
			Persistent.testing = true;
			refresh();
		}

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			if (Input.GetMouseButtonDown(0)) {
				if (hit.collider != null && hit.collider.gameObject.GetComponent<GUITexture>() != null) {
					// A button named "undo" returns to the intro; any other button must carry the
					// completed texture, and its name is parsed as the level number.
					if (hit.collider.gameObject.name == "undo") {
						showIntro();
					} else if (hit.collider.gameObject.GetComponent<GUITexture>().texture == levelCompletedTexture) {
						int levelID = int.Parse(hit.collider.gameObject.name);
						LoadLevel(levelID);
					}
				}
			}
		}
		
		
		// Touch input takes the same path, but it also shows the loading screen before loading and
		// does not handle undo.
		foreach(Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {
				
				ray = Camera.main.ScreenPointToRay (touch.position);
				
				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider.gameObject.GetComponent<GUITexture>() != null && hit.collider.gameObject.GetComponent<GUITexture>().texture == levelCompletedTexture) {

						if (loadingScreen != null) loadingScreen.SetActive (true);
						int levelID = int.Parse(hit.collider.gameObject.name);
						LoadLevel(levelID);

					}
				}
			}
		}
		
		if (!loading && !playing) Persistent.checkEscapeKeyForExitScreen();
		
	}
	
	public static void showIntro() {
		ClearLevel();
		LoopScript.currentId = 0;
		self.gameObject.SetActive(false);
		Persistent.self.adTexture.gameObject.SetActive(false);
		GoogleAnalytics.recordEvent("Level Select");
		Persistent.self.adTexture.gameObject.SetActive (false);
		if (MenuButton.currentAdvertButton != null) MenuButton.currentAdvertButton.reLockButton();
		Menu_Intro.self.gameObject.SetActive(true);
	}

	/// <summary>
	/// Tears down the current run and switches to the menu screen. With reloadingSameLevel, the
	/// level instance, level_has_loaded and currentLevelID are kept, so only the bike is rebuilt.
	/// Otherwise currentLevelID drops to 0, which makes continueLoadingLevel instantiate the level
	/// again.
	/// </summary>
	public static void ClearLevel(bool reloadingSameLevel = false) {
		ControlHandler.throttleDown = false;
		BatteryIndicator.hideAll();
		Persistent.crash_reason = Persistent.CRASH_REASON_EMPTY;
		Persistent.self.pointerThing.SetActive (false);
		if (bikeInstance != null) {
			Destroy (bikeInstance);
			bike_has_loaded = false;
		}
		if (!reloadingSameLevel) {
			if (levelInstance != null) {
				Destroy (levelInstance);
				level_has_loaded = false;
			}
		}
		if (!reloadingSameLevel) currentLevelID = 0;
		
		Menu_Ingame.clearMe();
		

		ControlHandler.hideControls();
	
		iPhoneTextCS.clearMe();

		playing = false;
		levelFrameCount = 0;
		
		Wrapper.cleanup();	
		
		self. screen_ingame.SetActive(false);
		self.screen_menu.SetActive(true);
	}
	
	public static void nextLevel() {

		if (!Persistent.disableAds) AdHandler.showLargeAd();
		LoadLevel(currentLevelID + 1);
		
	}
	
	public static void restartLevel() {
		LoadLevel(currentLevelID);
	}
	
	/// <summary>
	/// For a different level the load is deferred: ClearLevel resets currentLevelID to 0, the
	/// loading screen shows, and LateUpdate finishes on the next frame. For the current level, e.g.
	/// restartLevel on level 5, ClearLevel(true) keeps the level and continueLoadingLevel runs at
	/// once, creating only a new bike. Because level_has_loaded stays true, the bike's registration
	/// alone completes loading.
	/// </summary>
	public static void LoadLevel(int inLevel) {
		loading = true;
		Menu_Ingame.self.hoops = 0;
		Menu_Ingame.self.hoopsCounterValue.text = 0.ToString();
		self.gameObject.SetActive(true);
		has_selected_one_level = true;
		levelCache = inLevel;
		Persistent.self.adTexture.gameObject.SetActive(false);
		LoopScript.currentId = 0;
		ControlHandler.self.startAcceleration = Input.acceleration;
		if (inLevel != currentLevelID) {
			ClearLevel ();
			self.loadingScreen.SetActive(true);
		} else {
			ClearLevel(true);
			continueLoadingLevel(levelCache);
		}
	}
	
	/// <summary>
	/// Clears the queued level first, instantiates the "lev_N" prefab only when N differs from
	/// currentLevelID, and always creates a fresh bike. Deactivating this object afterwards stops
	/// its Update and LateUpdate during play.
	/// </summary>
	private static void continueLoadingLevel(int inLevel) {
		levelCache = -1;
		string levelString = "lev_" + inLevel.ToString();
		if (currentLevelID != inLevel) { 
			levelInstance = (GameObject) Instantiate(Resources.Load(levelString, typeof(GameObject)));
		}
		bikeInstance = (GameObject) Instantiate(Resources.Load(bikeString,typeof(GameObject)));
		currentLevel = levelString;
		currentLevelID = inLevel;

		// adDidLoad keeps this result so that LevelComplete and LevelCrash know whether to show
		// the ad texture.
		adDidLoad = IASConnect.simpleAdvert(false);

		self.gameObject.SetActive(false);
	}
		
	/// <summary>
	/// Returns to level select: ClearLevel ends any run, needsRefresh makes the next Update re-mark
	/// the unlocked buttons, and this object and each of its children are reactivated.
	/// </summary>
	public static void show(bool goStraightToIntro = false) {
		if (Persistent.self) {
			if (!Persistent.disableAds) {
				AdHandler.hideAdverts();
				AdHandler.showTopRightAdvert(true,false);
			}
		}
		Persistent.self.adTexture.gameObject.SetActive(false);
		ClearLevel();
		CameraFollow2D.setCamPos();
		needsRefresh = true;

		if (self != null) self.gameObject.SetActive(true);
		for (var x = 0; x < self.transform.childCount; x++) self.transform.GetChild(x).gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The two registrations may arrive in either order; LoadingComplete runs only once both flags
	/// are true.
	/// </summary>
	public static void RegisterBikeDidLoad()
	{
		bike_has_loaded = true;
		if (bike_has_loaded && level_has_loaded) LoadingComplete();
	}
	
	public static void RegisterLevelDidLoad()
	{
		level_has_loaded = true;
		if (bike_has_loaded && level_has_loaded) LoadingComplete();
	}
	
	/// <summary>
	/// Starts play: shows the controls and a full battery, increments the stored play count, and
	/// sets playing so FixedUpdate counts levelFrameCount. It then swaps to the in-game screen and
	/// shows a hint toast for levels 1 to 4 and 20.
	/// </summary>
	static void LoadingComplete()
	{
		
		BatteryIndicator.setValue(4);
		ControlHandler.showControls();
		
		self.loadingScreen.SetActive(false);
		         
         self.phoneText.gameObject.SetActive(true);
		 iPhoneTextCS.setText();
		
		if (!Persistent.disableAds) AdHandler.hideAdverts();
		
		Persistent.toastTimer = 1;

		// numPlays defaults to 0 when unset, so the first completed load records 1.
		int numPlays = PlayerPrefs.GetInt("numPlays",0);
		numPlays ++;

		PlayerPrefs.SetInt("numPlays",numPlays);


		GoogleAnalytics.recordEvent("Num Plays: " + numPlays);

		

		playing = true;
		loading = false;
		Wrapper.spawnFrom(0);
		
		self.screen_ingame.SetActive(true);
		self.screen_menu.SetActive(false);

		Persistent.self.pointerThing.SetActive (true);

		if (currentLevelID == 1) Persistent.Toast ("Hold GO to take off, then hold down to go higher.\nFly through the ring!");
		
		if (currentLevelID == 2) Persistent.Toast ("Fly through the rings!");
		if (currentLevelID == 3) Persistent.Toast ("Tap left and right to move.\nDon't miss the rings!");
		if (currentLevelID == 4) Persistent.Toast ("Tap up to tilt down & down to tilt up.\nKeep going!"); 

		if (currentLevelID == 20) Persistent.Toast ("Aim for the sky!");
		
		Persistent.self.adTexture.gameObject.SetActive(false);
		
	}
	
	public static void LevelComplete() {
	
		Menu_Ingame.self.hoopsCounterValue.transform.parent.gameObject.SetActive (false);
		
		BatteryIndicator.hideAll();
		
		BodyTrigger.finish = true;
		Motorcycle_Controller.isControllable = false;
		// Unlocks the next level only when the player finishes the highest unlocked level and
		// levelMax is not yet 20; e.g. with levelMax 3, finishing level 3 stores 4, while
		// finishing level 2 changes nothing.
		if (PlayerPrefs.GetInt("levelMax") <= currentLevelID) {
			if (PlayerPrefs.GetInt("levelMax") != 20) {
				PlayerPrefs.SetInt("levelMax",currentLevelID + 1);
			}
		}
		
		ControlHandler.hideBottomControls();
		
		Menu_Ingame.showLevelPassed();

		if (adDidLoad == true) Persistent.self.adTexture.gameObject.SetActive(true);

		GoogleAnalytics.recordEvent ("Level Passed: " + currentLevelID);
		
		iPhoneTextCS.self.gameObject.SetActive(false);

		showMiddleAdmob();

		Persistent.self.pointerThing.SetActive (false);
	}
	
	public static void LevelCrash() {
		
		BatteryIndicator.hideAll();
		
		// Level 21 gets the full restart screen; every other level gets the basic one.
		if (currentLevelID == 21) Menu_Ingame.showRestartScreen();
		else Menu_Ingame.showRestartScreenBasic();

		if (adDidLoad == true) Persistent.self.adTexture.gameObject.SetActive(true);

		GoogleAnalytics.recordEvent ("Level Failed: " + currentLevelID);
		
		iPhoneTextCS.self.gameObject.SetActive(false);

		showMiddleAdmob();
		
		Persistent.self.pointerThing.SetActive (false);
	}
	
	public static void showMiddleAdmob() {

		if (Persistent.self) {
			if (!Persistent.disableAds) {
				AdHandler.hideAdverts();
				AdHandler.showTopRightAdvert(true,false);
			}
		}
	}
	
}
