using UnityEngine;

/// <summary>
/// Lives through scene loads and holds the settings, the shared objects and the crash reason that every other
/// script reads.
/// </summary>
public class Persistent : MonoBehaviour {

	public static Persistent self;

	public static bool disableAds = false;
	public static bool disableIAS = false;
	public static bool testing = false;
	public static bool analogue = false;
	public static bool accelerometer = false;
	public static bool lockCamera = false;
	public static bool shownRateScreen = false;
	public static bool isShowingInterstitial = false;

	public static string rateURL = "market://details?id=com.example.plane";
	public static string moreGamesURL = "market://search?q=pub:Example";

	public const int CRASH_REASON_EMPTY = 0;
	public const int CRASH_REASON_ROUGH_LANDING = 1;
	public const int CRASH_REASON_TIMEOUT = 2;
	public static int crash_reason = CRASH_REASON_EMPTY;

	/// <summary>
	/// Seconds left before a waiting toast shows.
	/// </summary>
	public static float toastTimer;
	private static string toastText;

	public Camera secondCamera;
	public AudioSource hitSource;
	public GUITexture adTexture;
	public GameObject pointerThing;

	void Awake() {
		self = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		if(!disableAds) {
			AdHandler.init();
		}
	}

	void Update() {
		toastTimer -= Time.deltaTime;
		if(toastTimer <= 0 && toastText != null) {
			NativeTools.doToast(toastText);
			toastText = null;
		}
	}

	/// <summary>
	/// The text waits until toastTimer has run down.
	/// </summary>
	public static void Toast(string text) {
		toastText = text;
	}

	/// <summary>
	/// Escape, the Android back key, opens the exit screen, and closes it while it is open.
	/// </summary>
	public static void checkEscapeKeyForExitScreen() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(Menu_Ingame.self.backScreen.activeSelf) {
				Menu_Ingame.hideBackScreen();
			} else {
				Menu_Ingame.showBackScreen();
			}
		}
	}

	public void disableUI() {
		ControlHandler.hideControls();
		iPhoneTextCS.clearMe();
		adTexture.gameObject.SetActive(false);
	}
}
