using UnityEngine;

public class Fullscreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		if(GetComponent<GUITexture>()!=null) {
			// Sizes the texture to the screen once, at startup only.
			GetComponent<GUITexture>().pixelInset=new Rect(0,0,Screen.width,Screen.height);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
