/*
 * When the player enters the goal trigger, requests an interstitial if none is ready or pending.
 * Only the first instance stays registered; later ones destroy this component.
 */
using UnityEngine;

[RequireComponent (typeof (SphereCollider))]
public class GoalArea : MonoBehaviour {

	public static GoalArea instance;

	void Awake() {
		if(instance!=null) {
			Destroy(this);
		} else {
			instance=this;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other) {

		if (other.tag == "Player") {

			if(!AdMobAndroid.isInterstitalReady() && !AdHandler.waiting_for_interstitial) {
				AdHandler.requestInterstitial();
			}


			
		}
	}

	


}
