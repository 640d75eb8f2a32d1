/*
 * Wraps the AdMob Android plugin for one banner and one interstitial, and keeps all of its state
 * in static fields. init marks the handler initialised and requests the first interstitial, which
 * in turn registers the plugin event handlers through setTestDevices. The waiting flags are set
 * when a request goes out and are cleared by the received or failed events. showLargeAd shows
 * nothing while an interstitial is still pending. Once an interstitial is dismissed, a fresh one
 * is requested at once, so one is normally loaded for the next call.
 */
using UnityEngine;

public class AdHandler{
	public static bool initialised = false;

	public static string ID_BANNER = "ca-app-pub-0000000000000000/0000000000"; 

    public static bool waiting_for_banner;

    public static bool waiting_for_interstitial;

	private static bool has_set_test_devices;

	private bool shown_initial_interstitial;

    /// <summary>
    /// force runs the plugin init and a forced interstitial request again, even after a first call.
    /// </summary>
    public static void init(bool force = false) {
        if (!initialised || force) {
            initialised = true;

            AdMobAndroid.init(ID_BANNER);

			requestInterstitial(true);

			Debug.Log("requesting ads...");
        }
    }

	public static bool willAdvertShow() {
		return (!Persistent.disableAds);
	}

	/// <summary>
	/// Does nothing before init. After that, the flag makes the handlers subscribe only once, so
	/// repeated calls don't fire each event several times.
	/// </summary>
	private static void setTestDevices() {
		if(initialised) {
		if (!has_set_test_devices) {
			has_set_test_devices = true;
			
			AdMobAndroid.setTestDevices(new string[] {
			});
			
			AdMobAndroidManager.interstitialDismissingScreenEvent += HandleAdMobAndroidManagerinterstitialDismissingScreenEvent;
			AdMobAndroidManager.interstitialFailedToReceiveAdEvent += HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent;
			AdMobAndroidManager.failedToReceiveAdEvent += HandleAdMobAndroidManagerfailedToReceiveAdEvent;
			AdMobAndroidManager.receivedAdEvent += HandleAdMobAndroidManagerreceivedAdEvent;
			AdMobAndroidManager.interstitialReceivedAdEvent += HandleAdMobAndroidManagerinterstitialReceivedAdEvent;

			AdMobAndroidManager.leavingApplicationEvent += HandleAdMobAndroidManagerleavingApplicationEvent;

		}

		}

	}

	static void HandleAdMobAndroidManagerleavingApplicationEvent ()
	{
	}

	static void HandleAdMobAndroidManagerinterstitialReceivedAdEvent () {
		waiting_for_interstitial = false;
	}

	static void HandleAdMobAndroidManagerreceivedAdEvent ()
	{
		waiting_for_banner = false;
	}

	static void HandleAdMobAndroidManagerfailedToReceiveAdEvent (string obj)
	{

	}

	static void HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent (string obj)
	{
		waiting_for_interstitial = false;

	}

	static void HandleAdMobAndroidManagerinterstitialDismissingScreenEvent ()
	{
		dismissed();
	}

	/// <summary>
	/// Treats a screen whose diagonal is over 5 inches as a tablet. Example: 1080x1920 at 440 dpi
	/// gives 2.45 and 4.36 inches and a diagonal of 5.0066, which is truncated to 5.00; that is not
	/// over 5, so the device counts as a phone.
	/// </summary>
	public static bool isTablet() {

		Resolution res= Screen.currentResolution;
		float w = res.width;
		float h = res.height;
		float d = Screen.dpi;
		
		float screenSize=Mathf.Floor(Mathf.Sqrt(Mathf.Pow((w/d),2)+Mathf.Pow((h/d),2))*100)/100;
		
		return (screenSize>5);
	}


	public static void showTopRightAdvert(bool bottom=false, bool right=true) {

		setTestDevices();

		AdMobAdPlacement bannerAlign = AdMobAdPlacement.TopRight;

	

		// top or bottom 
		if (bottom) {
			bannerAlign = AdMobAdPlacement.BottomLeft;
		}

		if (bottom) {
			// left-right 
			if (right) {
				bannerAlign = AdMobAdPlacement.BottomRight;
			} else {
				bannerAlign = AdMobAdPlacement.BottomRight;
			}
			bannerAlign = AdMobAdPlacement.BottomCenter;
		} else {
			// left-right 
			if (right) {
				bannerAlign = AdMobAdPlacement.TopRight;
			} else {
				bannerAlign = AdMobAdPlacement.TopLeft;
			}
			bannerAlign = AdMobAdPlacement.Centered;
		}

	



		// Removes any current banner first, so repeated calls don't stack banners.
		AdMobAndroid.destroyBanner ();


		if (isTablet ()) {
			AdMobAndroid.createBanner (ID_BANNER, AdMobAndroidAd.FullBanner, bannerAlign);
		} else {
			AdMobAndroid.createBanner (ID_BANNER, AdMobAndroidAd.Banner, bannerAlign);
		}



	}


	

	/// <summary>
	/// Without force, a ready interstitial just clears the waiting flag. Otherwise a request is
	/// sent only when ads are enabled and none is already pending, so even force never doubles an
	/// in-flight request.
	/// </summary>
	public static void requestInterstitial(bool force=false) {

		setTestDevices();

		if(AdMobAndroid.isInterstitalReady() && !force) {
			waiting_for_interstitial=false;
		} else {
		

			

		

		if (willAdvertShow()) {

			if (!waiting_for_interstitial) {
				waiting_for_interstitial = true;
				AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/1111111111");

			} else {
				Debug.Log("AdHandler - Ignoring interstitial request: already waiting for one");
			}

		}

		}

	}

    public static void showLargeAd() {
        if (!waiting_for_interstitial)
        {
            if (willAdvertShow())
            {
                AdMobAndroid.destroyBanner();
                AdMobAndroid.displayInterstital();

				Persistent.isShowingInterstitial=true;
            }
        }
    }

	public static void dismissed() {
		requestInterstitial(true);
	}

	public static void hideAdverts() {
		
		if (willAdvertShow()) {			
			destroyStuff(false);
		}
	}

	public static void destroyStuff(bool killContext=false) {

		AdMobAndroid.destroyBanner();


	}


}
