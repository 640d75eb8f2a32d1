using UnityEngine;

/// <summary>
/// An on-screen stick: staticPosition is the touch on it relative to its middle, -1 to 1 on each axis.
/// </summary>
public class Joystick : MonoBehaviour {

	public static Vector2 staticPosition;

	void Update() {
		GUITexture gui = GetComponent<GUITexture>();
		Rect inset = gui.pixelInset;
		float middleX = transform.position.x * Screen.width + inset.x + inset.width / 2;
		float middleY = transform.position.y * Screen.height + inset.y + inset.height / 2;

		staticPosition = Vector2.zero;
		foreach(Touch touch in Input.touches) {
			if(gui.HitTest(touch.position)) {
				staticPosition = new Vector2(Mathf.Clamp((touch.position.x - middleX) / (inset.width / 2), -1, 1), Mathf.Clamp((touch.position.y - middleY) / (inset.height / 2), -1, 1));
			}
		}
	}
}
