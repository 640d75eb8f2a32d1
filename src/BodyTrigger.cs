using UnityEngine;

/// <summary>
/// The trigger on the plane's body: rings it passes through and anything solid it runs into.
/// </summary>
public class BodyTrigger : MonoBehaviour {

	public static BodyTrigger currentTrigger;
	public static bool finish;

	void Awake() {
		currentTrigger = this;
		finish = false;
	}

	/// <summary>
	/// Only the first crash of a flight counts, and none after the level is finished.
	/// </summary>
	public void doCrash() {
		if(!Motorcycle_Controller.crash && !finish) {
			Motorcycle_Controller.crash = true;
			Menu_LevelSelect.LevelCrash();
		}
	}

	void OnTriggerEnter(Collider other) {
		if(!other.isTrigger && other.GetComponent<LoopScript>() == null) {
			doCrash();
		}
	}

	// Each physics step inside a ring while the flight goes on, so a landing ring passes once the plane has
	// slowed down in it.
	void OnTriggerStay(Collider other) {
		LoopScript loop = other.GetComponent<LoopScript>();
		if(loop != null && !finish && !Motorcycle_Controller.crash) {
			loop.planeContact();
		}
	}
}
