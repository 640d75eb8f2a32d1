/*
 * Holds the in-game overlay screens in one persistent instance reached through the static self.
 * Other scripts call its static methods to show or hide the win, restart, rating and exit screens.
 * Awake keeps the first instance across scene loads and destroys later copies, and the static show
 * methods dereference self. Several screens are raised together with clickGuard, a full-screen
 * texture. The restart screen also updates the saved best distance and medal and writes each
 * string into a pair of labels.
 */
using UnityEngine;

public class Menu_Ingame : MonoBehaviour {
	
	public static Menu_Ingame self;
	public GameObject WinScreen;
	public GameObject WinScreenLastLevel;
	public GameObject RestartScreen;
	public GameObject MenuBackground;
	public GameObject enjoyScreen;
	public GameObject rateScreen;
	public GameObject clickGuard;
    public GameObject RestartScreenBasic;
	public GUIText medalText1, medalText2, bestScore1, bestScore2, myScore1, myScore2;
	public GUIText restartText1, restartText2;
	
	public GUIText hoopsCounterValue;
	
	public int hoops = 0;
	
	private static bool created = false;
    /// <summary>
    /// Indexed by the saved medal value. showRestartScreen only ever assigns indices 0 to 4.
    /// </summary>
    public static string[] medalNames = new string[]{"Bronze", "Silver", "Gold", "Platinum", "Awesome", "Cheater"};
	public GameObject backScreen;
	
	/// <summary>
	/// Pauses through Menu_LevelSelect before showing the exit screen; hideBackScreen undoes both.
	/// </summary>
	public static void showBackScreen(int nextScreen = 0) {
        GoogleAnalytics.recordEvent("Exit Screen: "+Menu_LevelSelect.currentLevelID);
		Menu_LevelSelect.pauseGame();
		self.backScreen.SetActive(true);
	}
	
	public static void hideBackScreen() {
		Menu_LevelSelect.unPauseGame();
		self.backScreen.SetActive(false);
        GoogleAnalytics.recordEvent("ExitMenu: Level Continued: "+Menu_LevelSelect.currentLevelID);
	}
	
	
	/// <summary>
	/// Does nothing when no instance exists yet. It hides every overlay except backScreen.
	/// </summary>
	public static void clearMe() {
		if(self != null) {
	        self.WinScreen.SetActive(false);
			self.WinScreenLastLevel.SetActive(false);
	        self.RestartScreen.SetActive(false);
	        self.MenuBackground.SetActive(false);
			self.enjoyScreen.SetActive(false);
			self.rateScreen.SetActive(false);
			self.clickGuard.SetActive(false);
            self.RestartScreenBasic.SetActive(false);
		}
	}
    
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            self = this;
			if(clickGuard != null) {
				// Sizes the guard to the full screen at startup so it covers everything
				// underneath.
				clickGuard.GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width, Screen.height);
			}
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    
	public static void showEnjoyScreen() {
		Persistent.self.disableUI();
		self.enjoyScreen.SetActive(true);
		self.clickGuard.SetActive(true);
	}
	public static void showRateScreen() {
		clearMe();
		iPhoneTextCS.clearMe();
		ControlHandler.hideControls();
		AdHandler.hideAdverts();
		
		self.rateScreen.SetActive(true);
		self.clickGuard.SetActive(true);
		Persistent.self.adTexture.gameObject.SetActive(false);
	}
	
	public static void showLevelPassed() {
		if(Menu_LevelSelect.currentLevelID != 20) {
	        self.WinScreen.SetActive(true);
		} else {
			self.WinScreenLastLevel.SetActive(true);
		}
	}
    
    public static void showRestartScreenBasic() {
        string crashReason = "Crashed!";
        // The later check overrides the earlier one, and any other crash reason keeps the default
        // text.
        if( Persistent.crash_reason == Persistent.CRASH_REASON_ROUGH_LANDING)
            crashReason = "Crash Landing!";
        if (Persistent.crash_reason == Persistent.CRASH_REASON_TIMEOUT)
            crashReason = "Batteries Empty!";
        self.restartText1.text = crashReason;
        self.restartText2.text = crashReason;
        ControlHandler.hideBottomControls();
        self.RestartScreenBasic.SetActive(true);
    }
    
    public static void showRestartScreen(){
        self.RestartScreen.SetActive(true);
        
        // Distance is floored to whole metres before it is compared with the saved best. For
        // example, 40.9 becomes 40, which does not pass the 40 threshold.
        float curr = Mathf.Floor(Motorcycle_Controller.bikePos);
        float best = PlayerPrefs.GetFloat("best", 0);
        int medalIndex = PlayerPrefs.GetInt("medal", 0);
        
        // The medal is recalculated only when a new best is set. The thresholds are strict, so a
        // best of exactly 20 leaves the stored medal unchanged, while 41 gives medal 2.
        if(curr > best)
        {
            best = curr;
            PlayerPrefs.SetFloat("best", best);
            
            if(best > 20) medalIndex = 1;
            if(best > 40) medalIndex = 2;
            if(best > 100) medalIndex = 3;
            if(best > 200) medalIndex = 4;
            
            PlayerPrefs.SetInt("medal",medalIndex);
        }
        string medalStr = "Medal: "+medalNames[medalIndex];
        self.medalText1.text = medalStr;
        self.medalText2.text = medalStr;
        
        string best2 = best+"m";
        self.bestScore1.text = best2;
        self.bestScore2.text = best2;
        
        string curr2 = curr+"m";
        self.myScore1.text = curr2;
        self.myScore2.text = curr2;
        
    }
	
	/// <summary>
	/// Increments this instance's hoop count and writes it to the counter label.
	/// </summary>
	public void UpdateCounter() {
		hoops++;
		hoopsCounterValue.text = hoops.ToString();
	}
	
}
