/*
 * Runs the intro screen. Each frame it adds the in-house advert and the banner advert once each,
 * waits 20 frames after the in-house advert is placed before showing the advert texture, and
 * checks the escape key. gogo switches to level selection and resets the advert flags so the next
 * visit adds them again.
 */
using UnityEngine;

public class Menu_Intro : MonoBehaviour {

    bool buttonActive;
	
	public GameObject levelSelect;
    public GameObject moreGamesButton;
	
	public GameObject controlSelectMenu;
	
	static bool addedIAS = false;
	static bool addedAdmob = false;
	
	public static Menu_Intro self = null;
	
	void Start () {
		self = this;
		gameObject.SetActive(true);
		// In testing mode, every start wipes the saved rate-screen flag, medal and best distance.
		if(Persistent.testing) {
		
        PlayerPrefs.SetInt("shownRateScreen", 0);
        PlayerPrefs.SetInt("medal", 0);
        PlayerPrefs.SetFloat("best", 0);
        PlayerPrefs.Save();
		}
	}
    
	int framesSinceIAS = -1;
	
	void Update () {
		
		if(Persistent.self != null) {
			if(!Persistent.disableIAS) {
				if(!addedIAS && IASConnect.has_downloaded_adverts) {
					addedIAS = IASConnect.simpleAdvert(true);
					if(addedIAS) {
						framesSinceIAS = 20;
						if(AdvertButton.self != null) AdvertButton.self.forceUpdate();
					}
				}
			}
			if(!Persistent.disableAds) {
				if(!addedAdmob) {
					addedAdmob = true;
					AdHandler.showTopRightAdvert(true, false);
				}
			}
			if(addedIAS) {
				// Counts from 20 down to -1, refreshing the advert button each frame. The texture
				// is revealed on the frame the count reaches -1.
				if(framesSinceIAS > -1) {
					framesSinceIAS--;
					if(AdvertButton.self != null) AdvertButton.self.forceUpdate();
					if(framesSinceIAS == -1) {
						Persistent.self.adTexture.gameObject.SetActive(true);
					}
				}
			}
		}
		Persistent.checkEscapeKeyForExitScreen();
		frameCount ++;
	}
	public static void gogo() {
		if(self != null) {
			self.gogogo();
		}
	}
	void gogogo() {
		levelSelect.gameObject.SetActive(true);
		Menu_LevelSelect.show(false);
		gameObject.SetActive(false);
		Persistent.self.adTexture.gameObject.SetActive(false);
		addedIAS = false;
		addedAdmob = false;
		frameCount = 0;
		framesSinceIAS = -1;
		
	}
	
	int frameCount = 0;
	bool escWasDown = false;
}
