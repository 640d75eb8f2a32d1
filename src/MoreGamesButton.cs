/*
 * Opens the more-games link when this GUITexture is pressed during active play: a level is
 * running, the bike hasn't crashed and the finish hasn't been reached.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {

	private bool buttonActive = false; 
	bool downIn = false;
	
	bool wasDown;

	public GUITexture myTexture;

	void Start() {
		myTexture = GetComponent<GUITexture>();
	}
	
	/// <summary>
	/// On Android and iPhone, any touch that begins inside the texture counts; on other platforms,
	/// a left mouse press inside it counts.
	/// </summary>
	private bool clicked() {
		
		bool returnValue = false;
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began && GetComponent<GUITexture>().HitTest(touch.position)) returnValue = true;
			}
		} else {
			if (Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition)) returnValue = true;
		}

		return returnValue;
	}
	
	void Update () {

		if (myTexture != null) {
			if (Menu_LevelSelect.playing && !Motorcycle_Controller.crashed && !BodyTrigger.finish) {
				if (clicked()) {
					Application.OpenURL(Persistent.moreGamesURL);
				}
			}

		}
		
		
	}
}
