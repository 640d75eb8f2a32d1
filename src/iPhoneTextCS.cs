using UnityEngine;

/// <summary>
/// The height text, with its shadow in subFont.
/// </summary>
public class iPhoneTextCS : MonoBehaviour {

	public static iPhoneTextCS self;

	public GUIText subFont;

	void Awake() {
		self = this;
	}

	public static void clearMe() {
		if(self != null) {
			self.gameObject.SetActive(false);
		}
	}

	public static void setText() {
		if(self != null) {
			self.GetComponent<GUIText>().text = "On Ground";
			self.subFont.text = "On Ground";
		}
	}
}
