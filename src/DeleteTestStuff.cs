/*
 * Removes this object unless a level was picked from level select; otherwise it reports the level
 * as loaded, once, in the first LateUpdate.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour {

	bool didSet=false;

	// Use this for initialization
	void Start () {

		if(!Menu_LevelSelect.has_selected_one_level) {
			Destroy(this.gameObject);
		}
	
	}

	void LateUpdate() {
		if(!didSet) {
			didSet=true;
			Menu_LevelSelect.RegisterLevelDidLoad();
		}
	}
	


}
