/*
 * Shows a battery level from 0 to 4 by activating the matching one of five indicator objects; -1
 * hides them all. Update swaps levels 0 and 1 every 50 frames, so a low battery blinks.
 */
using UnityEngine;

public class BatteryIndicator : MonoBehaviour {
	public static BatteryIndicator self;

	public GameObject indicator_0;
	public GameObject indicator_1;
	public GameObject indicator_2;
	public GameObject indicator_3;
	public GameObject indicator_4;

	private static int batteryValue=-1;
	private static int lastBatteryValue;

	private int frameCount;

	void Awake() {
		self=this;
	}


	void Start () {
		self=this;




	
	}
	
	void Update () {



		if(frameCount%50==0) {
			if(batteryValue==0){
				batteryValue=1;
			} else if (batteryValue==1) {
				batteryValue=0;
			}
		}

		if(batteryValue!=lastBatteryValue) {
			updateValues();
		}

		lastBatteryValue=batteryValue;

		frameCount++;

	


		




	}

	public static void setValue(int inValue) {

		// Levels of 2 and up are always taken, but a low level is taken only when the current
		// level is 2 or more. Example: at 3, setValue(1) starts the blink, and a later setValue(0)
		// during the blink is ignored.
		if(inValue<2 && batteryValue >=2 || inValue>=2) {

			batteryValue=inValue;		

			updateValues();

		}


	}

	public static void updateValues() {

		if(self!=null) {
			self.indicator_0.SetActive(batteryValue==0);
			self.indicator_1.SetActive(batteryValue==1);
			self.indicator_2.SetActive(batteryValue==2);
			self.indicator_3.SetActive(batteryValue==3);
			self.indicator_4.SetActive(batteryValue==4);		
		}
	}

	public static void hideAll() {
		batteryValue=-1;
		updateValues();
	}

}
