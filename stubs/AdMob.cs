// Stand-in for the AdMob Android plugin (AdMobAndroid, AdMobAndroidManager): no ads are fetched or shown. Each call
// prints one line; a request makes an interstitial ready at once (or, while noFill is set, fails as with no fill or
// no network) and displaying it closes it at once.
using System;
using UnityEngine;

public enum AdMobAdPlacement { TopLeft, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public enum AdMobAndroidAd { Banner, FullBanner }

public static class AdMobAndroidManager {
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialDismissingScreenEvent;
	public static event Action leavingApplicationEvent;

	internal static void bannerReceived() { if (receivedAdEvent != null) receivedAdEvent(); }
	internal static void interstitialReceived() { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
	internal static void interstitialFailed(string error) { if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error); }
	internal static void interstitialDismissed() { if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent(); }
}

public static class AdMobAndroid {
	static bool interstitialReady;
	public static bool noFill;

	public static void init(string publisherId) { Debug.Log("AdMob: init " + publisherId); }
	public static void setTestDevices(string[] devices) { Debug.Log("AdMob: setTestDevices " + devices.Length); }

	public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement) {
		Debug.Log("AdMob: createBanner " + type + " " + placement);
		AdMobAndroidManager.bannerReceived();
	}

	public static void destroyBanner() { Debug.Log("AdMob: destroyBanner"); }

	public static void requestInterstital(string unitId) {
		Debug.Log("AdMob: requestInterstital" + (noFill ? " (no fill)" : ""));
		if (noFill) {
			AdMobAndroidManager.interstitialFailed("no fill");
			return;
		}
		interstitialReady = true;
		AdMobAndroidManager.interstitialReceived();
	}

	public static bool isInterstitalReady() { return interstitialReady; }

	public static void displayInterstital() {
		Debug.Log("AdMob: displayInterstital" + (interstitialReady ? "" : " (none ready)"));
		if (!interstitialReady) return;
		interstitialReady = false;
		AdMobAndroidManager.interstitialDismissed();
	}
}
