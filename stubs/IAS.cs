// Stand-in for the IAS self-promotion advert plugin (IASConnect, AdvertButton, PreBanner): no adverts are
// downloaded; one plain advert is always there, and each call prints what it was asked.
using UnityEngine;

public static class IASConnect {
	public static bool has_downloaded_adverts = true;
	public static string advertURL = "market://details?id=com.example.advert";

	/// <summary>Places the advert and points the advert button at its address.</summary>
	public static bool simpleAdvert(bool intro) {
		Debug.Log("IAS: simpleAdvert " + (intro ? "intro" : "level"));
		MenuButton.adURL = advertURL;
		return has_downloaded_adverts;
	}
}

public class AdvertButton : MonoBehaviour {
	public static AdvertButton self;
	void Awake() { self = this; }

	/// <summary>Puts the advert's (blank) image on the button's texture.</summary>
	public void forceUpdate() {
		if (GetComponent<GUITexture>().texture == null) GetComponent<GUITexture>().texture = new Texture();
	}
}

public class PreBanner : MonoBehaviour {
	public void OnClick() {
		Debug.Log("IAS: advert clicked");
		Application.OpenURL(IASConnect.advertURL);
	}
}
