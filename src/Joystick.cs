using UnityEngine;

/// <summary>
/// An on-screen stick: staticPosition is the touch on it relative to its middle, -1 to 1 on each axis.
/// </summary>
public class Joystick : MonoBehaviour {

	public static Vector2 staticPosition;

	void Update() {
		GUITexture gui = GetComponent<GUITexture>();
		Rect box = gui.GetScreenRect();
		float middleX = box.x + box.width / 2;
		float middleY = box.y + box.height / 2;

		staticPosition = Vector2.zero;
		foreach(Touch touch in Input.touches) {
			if(gui.HitTest(touch.position)) {
				staticPosition = new Vector2(Mathf.Clamp((touch.position.x - middleX) / (box.width / 2), -1, 1), Mathf.Clamp((touch.position.y - middleY) / (box.height / 2), -1, 1));
			}
		}
	}
}
