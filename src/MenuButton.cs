/*
 * Turns a GUITexture into a button whose actions are picked by the boolean flags set in the
 * Inspector; one click runs every flagged action in turn. Update counts a per-instance frame timer
 * down, accepts keyboard shortcuts once it is unlocked, and polls clicked(). clicked() recognises
 * a press that starts and ends on the button, using touches on mobile and the left mouse button
 * elsewhere. Some buttons work only while the second camera is enabled, and all others only while
 * it is disabled.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

    public bool buttonActive;
	public bool restartButton;
	public bool menuButton;
	public bool nextButton;
	public bool yesEnjoyButton;
	public bool yesRateButton;
	public bool noRateButton;
	
	public bool fastButton;
	public bool analogueButton;
	public bool digitalButton;
    
	public bool restartIngame;
	public bool exitIngame;
	
	public bool submitButton;
	public bool highScoresButton;
    
	public bool adButton;
    public bool moreGamesButton;
	
	public bool preExit_AdButton;
	public bool preExit_ContinueButton;
	public bool preExit_ExitButton;
	
	public bool rateMeButton;
    
	public bool challengeButton;
	
	public bool accelerometerButton;
	public bool arrowsControlButton;
	public bool joystickControllButton;
	
	public bool levelSelectButton;
	public bool levelSelectBack;
	
	public bool exitYesGameButton;
	public bool exitNoGameButton;
	
	public int levelSelected;
	
	bool wasDownInside = false;
	
	/// <summary>
	/// The timer starts at 20 and is decremented in Update, and input is accepted only at -1. Every
	/// button therefore ignores input for its first 20 frames, and again for 20 frames after each
	/// reLockButton call.
	/// </summary>
	private int clickTimer = clickTimerDefault;
    private const int clickTimerDefault = 20;
	
	int lastNumTouches = 0;
	
	public static string adURL = string.Empty;
	
	public Vector3 startSize;
	
	public void reLockButton() {
		clickTimer = clickTimerDefault;
	}
	
	void Start () {
	}
	void Awake() {
		if(adButton) {
			currentAdvertButton = this;
			reLockButton();
		}
		startSize = transform.localScale;
	}
	
	/// <summary>
	/// Stays false until a frame in which no finger or pointer is over this button, so a touch held
	/// over from an earlier screen can't count as a click here.
	/// </summary>
	bool had_period_where_no_fingers_down = false;
	public static MenuButton currentAdvertButton;
	/// <summary>
	/// On mobile this returns true if any touch hits the texture. Elsewhere it returns true
	/// whenever the mouse pointer is over it, pressed or not.
	/// </summary>
	bool anyFingersDown() {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            foreach(Touch touch in Input.touches)
            {
				if(GetComponent<GUITexture>().HitTest(touch.position)) {
	                return true;
	            }
			}
		} else {
            return GetComponent<GUITexture>().HitTest(Input.mousePosition);
		}
		return false;
	}
	bool clicked()
	{
        bool onlyFor2nd = preExit_AdButton || preExit_ExitButton || preExit_ContinueButton || rateMeButton;
		if(Persistent.self.secondCamera.enabled && !onlyFor2nd) {
			return false;
		}
		if(!Persistent.self.secondCamera.enabled && onlyFor2nd) {
			return false;
		}
		
		if(!had_period_where_no_fingers_down) {
			had_period_where_no_fingers_down = !anyFingersDown();
		} else {
			// While the button is locked, any half-finished press is dropped so it can't complete
			// after the unlock.
			if(clickTimer > -1) {
				wasDownInside = false;
				return false;
			}
			
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				
				bool noTouchOnButton = true;
				
				int numTouches = Input.touches.Length;
				foreach(Touch touch in Input.touches)
                {
					if(GetComponent<GUITexture>().HitTest(touch.position)) {
		                noTouchOnButton = false;
		            }
				}
				if(!noTouchOnButton) {
					wasDownInside = true;
				}
				// A release is detected when the touch count drops below the previous frame's
				// after a touch has landed on the button. For example, 1 touch last frame and 0
				// now completes the click.
				if(wasDownInside && lastNumTouches > numTouches) {
					wasDownInside = false;
				    lastNumTouches = numTouches;
					if(levelSelectButton) {
                        // Level select buttons are named by their level number, so the object name
                        // is parsed as the level to load. A non-numeric name makes int.Parse
                        // throw.
                        levelSelected = int.Parse(gameObject.name);
					}
					return true;
				} else {
					if(noTouchOnButton) {
						wasDownInside = false;
					}
			        lastNumTouches = numTouches;
				}
			} else {
				if(GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
		            // A mouse click needs both the press and the release over the button. Moving
		            // off the button cancels the press.
		            if(Input.GetMouseButtonDown(0)) {
		                wasDownInside = true;
		            }
		            if(Input.GetMouseButtonUp(0)) {
			            if(wasDownInside) {
							wasDownInside = false;
							if(levelSelectButton) {
	                            levelSelected = int.Parse(gameObject.name);
							}
							return true;
			            }else{
			                wasDownInside = false;
			            }
		            }
		        }else{
		            wasDownInside = false;
		        }
			}
			// Ad buttons keep their scale. Other buttons grow by 0.01 on each axis while pressed
			// and return to startSize otherwise.
			if(!(adButton || preExit_AdButton)) {
				if(wasDownInside) {
					transform.localScale = startSize + new Vector3(0.01f, 0.01f, 0.01f);
				} else {
					if(!adButton)transform.localScale = startSize;
				}
			}
		}
		return false;
	}
	 
	void Update () {
		
		// Decrements to -1 and stays there. The keyboard shortcuts below are honoured only once it
		// reaches -1.
		if(clickTimer > -1) clickTimer--;
		
		if(clickTimer == -1) {
			if( Input.GetKeyDown(KeyCode.Return) ||
				Input.GetKeyDown(KeyCode.Space)
				)  
			{
				if(nextButton) {
					reLockButton();
					doNextLevel();
				}
				if(restartButton){
					reLockButton();
					Menu_LevelSelect.restartLevel();
				}
			}
			if(Input.GetKeyDown(KeyCode.R)) 
			{
				reLockButton();
				if(restartIngame) {
					Menu_LevelSelect.restartLevel();						
				}
			}
		}
		
		
		if(clicked())
		{
			had_period_where_no_fingers_down = true;
			if(Persistent.self != null) Persistent.self.hitSource.Play();
			reLockButton();
			if(adButton) {
				Application.OpenURL(adURL);
			}
            
			if(submitButton) {
				Persistent.Toast("Connecting...");
				PlayConnect.shareScore(PlayerPrefs.GetFloat("best", 0f));
			}
			if(highScoresButton) {
				Persistent.Toast("Connecting...");
				PlayConnect.showLeaderboard();
			}
			
			if(restartButton || restartIngame) {
				Menu_LevelSelect.restartLevel();
                GoogleAnalytics.recordEvent("Level Restarted: "+Menu_LevelSelect.currentLevelID);
				// numResets belongs to this button instance, so every fifth restart through the
				// same button (5, 10, 15, and so on) shows a large ad.
				numResets++;
				if(numResets >= 5) {
					if(numResets % 5 == 0) {
						AdHandler.showLargeAd();
					}
				}
			}
			if(menuButton || exitIngame) {
				Menu_LevelSelect.show(false);
				Menu_Intro.gogo();
                GoogleAnalytics.recordEvent("Level Exited: "+Menu_LevelSelect.currentLevelID);
			}
			
			if(nextButton) {
				doNextLevel();
			}
			
			if(noRateButton) {
				doNextLevel();
			}
			
			if(yesEnjoyButton) {
				Menu_Ingame.showRateScreen();
			}
			if(yesRateButton) {
				Application.OpenURL(Persistent.rateURL);
				Menu_LevelSelect.show(false);
			}
            
            if(moreGamesButton) {
                Application.OpenURL(Persistent.moreGamesURL);
            }
			
			if(preExit_AdButton) {
				if(this.GetComponent<PreBanner>()) this.GetComponent<PreBanner>().OnClick();
				GoogleAnalytics.recordEvent("ExitMenu: IAS Click: "+Menu_LevelSelect.currentLevelID);
			}
			
			if(preExit_ContinueButton) {
				Menu_Ingame.hideBackScreen();
			}
			if(preExit_ExitButton) {
				GoogleAnalytics.recordEvent("ExitMenu: game quit "+Menu_LevelSelect.currentLevelID);
				Application.Quit();
			}
			
			if(rateMeButton) {
				Application.OpenURL(Persistent.rateURL);
			}
			if(challengeButton) {
				Menu_LevelSelect.LoadLevel(21);
			}
			
			if(levelSelectButton) {
				Debug.Log ("load level"+levelSelected);
				Menu_LevelSelect.LoadLevel(levelSelected);
			}
			if(levelSelectBack) {
				Debug.Log ("back button");
				Menu_LevelSelect.showIntro();
			}
			
			if(accelerometerButton) {
				Persistent.accelerometer = true;
				Menu_Intro.self.controlSelectMenu.SetActive(false);
			}
			if(arrowsControlButton) {
				Persistent.analogue = false;
				Menu_Intro.self.controlSelectMenu.SetActive(false);
			}
			if(joystickControllButton) {
				Persistent.analogue = true;
				Menu_Intro.self.controlSelectMenu.SetActive(false);
			}
			if(exitYesGameButton) {
				Application.Quit();
			}
			if(exitNoGameButton) {
				Time.timeScale = 1;
				transform.parent.gameObject.SetActive(false);
			}
			
			// The control-choice buttons act only when both the persistent object and the intro
			// menu exist.
			if(Persistent.self != null && Menu_Intro.self != null) {
				if(digitalButton) {
					Menu_Intro.gogo();
					NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
				}
				if(analogueButton) {
					Menu_Intro.self.controlSelectMenu.SetActive(true);
					NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
				}
			}
		}
	}
	
	
    private int numResets = 0;
	bool escWasDown = false;
	int frameCount = 0;
	
	/// <summary>
	/// The enjoy prompt appears once, the first time the player advances from level 12 or later.
	/// That is recorded in both PlayerPrefs and a static flag. Otherwise the game advances a level,
	/// except from level 20, where Menu_LevelSelect.show(false) is called instead.
	/// </summary>
	void doNextLevel() {
		if(Menu_LevelSelect.currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1 && !Persistent.shownRateScreen ) {
			PlayerPrefs.SetInt("shownRateScreen", 1);
			Persistent.shownRateScreen = true;
			Menu_Ingame.showEnjoyScreen();
		} else if(Menu_LevelSelect.currentLevelID != 20) {
			Menu_LevelSelect.nextLevel();
		} else {
			Menu_LevelSelect.show(false);
		}
	}
	
    void OnMouseEnter()
    {
        buttonActive = true;
    }

    void OnMouseExit()
    {
        buttonActive = false;

    }
	
}
