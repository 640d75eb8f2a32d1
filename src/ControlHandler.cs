/*
 * Merges touch buttons, accelerometer tilt, keys and axes, and a virtual joystick into static
 * flags and 0 to 1 amounts that other code reads. Update clears everything each frame and fills it
 * in only while a level is playing and a Motorcycle_Controller exists. Each source can add presses
 * but never cancels another source's. showControls chooses between the joystick and the direction
 * buttons by Persistent.analogue.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {

	public static ControlHandler self=null;

	public GUITexture btnUp;
	public GUITexture btnDown;
	public GUITexture btnLeft;
	public GUITexture btnRight;
	public GUITexture btnThrottle;
	public GUITexture btnBrake;

	public GUITexture btnExit;
	public GUITexture btnRestart;

	public GameObject joystick;



	public static bool upDown;
	public static bool downDown;
	public static bool leftDown;
	public static bool rightDown;
	public static bool throttleDown;
	public static bool brakeDown;

	/// <summary>
	/// Set to 1 for any digital direction; the joystick replaces it with its axis size beyond the
	/// dead zone.
	/// </summary>
	public static float vertAmount;
	public static float horzAmount;

	public Vector3 startAcceleration;

	public static int frameCount=0;

	private int i;

	void Start () {
		self=this;
		Input.multiTouchEnabled=true;
	}



	public static void hideBottomControls() {
		if ((self != null)) {
			self.btnUp.gameObject.SetActive (false);
			self.btnDown.gameObject.SetActive (false);
			self.btnLeft.gameObject.SetActive (false);
			self.btnRight.gameObject.SetActive (false);
			self.btnThrottle.gameObject.SetActive (false);
			self.btnBrake.gameObject.SetActive (false);

			self.joystick.gameObject.SetActive (false);

		}
	}

	/// <summary>
	/// Unlike hideBottomControls, this also hides the exit and restart buttons.
	/// </summary>
	public static void hideControls() {
		
		if ((self != null)) {
			self.btnUp.gameObject.SetActive (false);
			self.btnDown.gameObject.SetActive (false);
			self.btnLeft.gameObject.SetActive (false);
			self.btnRight.gameObject.SetActive (false);
			self.btnThrottle.gameObject.SetActive (false);
			self.btnBrake.gameObject.SetActive (false);

			self.joystick.gameObject.SetActive (false);

			self.btnExit.gameObject.SetActive (false);
			self.btnRestart.gameObject.SetActive (false);


		
		}
	}



	public static void showControls() {
		

		if ((self != null)) {
			// Analogue mode shows the joystick, otherwise the four direction buttons; throttle,
			// brake, exit and restart show in both modes.
			if(Persistent.analogue) {
				self.joystick.gameObject.SetActive(true);
			} else {
				self.btnUp.gameObject.SetActive (true);
				self.btnDown.gameObject.SetActive (true);
				self.btnLeft.gameObject.SetActive (true);
				self.btnRight.gameObject.SetActive (true);
			}



			self.btnThrottle.gameObject.SetActive (true);
			self.btnBrake.gameObject.SetActive (true);	

		


					self.btnExit.gameObject.SetActive (true);
					self.btnRestart.gameObject.SetActive (true);

		}
	}
	



	void Update() {

		if(frameCount%50==0) {
			if((self != null)) {
				self.refresh();
			}
		}


		  upDown=false;
		  downDown=false;
		  leftDown=false;
		  rightDown=false;
		  throttleDown=false;
		  brakeDown=false;

		  vertAmount=0;
		  horzAmount=0;
   	 


		if(Menu_LevelSelect.playing && Motorcycle_Controller.self!=null) {

			// Every touch is tested against every button, so several buttons can be held at once,
			// with multi-touch enabled in Start.
			for(i=0; i< Input.touchCount;i++) {

				Touch t=Input.GetTouch(i);
				if(!Persistent.analogue) {
					if(btnUp.HitTest(t.position)) {
						upDown=true;
					}
					if(btnDown.HitTest(t.position)) {
						downDown=true;
					}
					if(btnLeft.HitTest(t.position)) {
						leftDown=true;
					}
					if(btnRight.HitTest(t.position)) {
						rightDown=true;
					}


				

				}

				if(btnThrottle.HitTest(t.position)) {
					throttleDown=true;
				}
				if(btnBrake.HitTest(t.position)) {
					brakeDown=true;
				}

			}





			if(Persistent.accelerometer) {

				// Tilt past 0.05 on x steers, in addition to any button.
				if(Input.acceleration.x>0.05f) {
					rightDown=true;
				}

				if(Input.acceleration.x<-0.05f) {
					leftDown=true;
				}





			}



				// GetKeyDown is true only on the frame a key goes down; held input comes through
				// the raw axes.
				if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw ("Vertical") >0) {
					upDown=true;
				}
			if(Input.GetKeyDown(KeyCode.DownArrow)  || Input.GetAxisRaw ("Vertical") <0) {
					downDown=true;
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxisRaw ("Horizontal") <0) {
					leftDown=true;
				}
				if(Input.GetKeyDown(KeyCode.RightArrow)  || Input.GetAxisRaw ("Horizontal") >0) {
					rightDown=true;
				}
				if(Input.GetButton("Jump")) {
					throttleDown=true;
				}

			// The digital amounts are set before the joystick block so the joystick can overwrite
			// them.
			if(upDown || downDown) {
				vertAmount=1;
			}

			if(leftDown || rightDown) {
				horzAmount=1;
			}




				if(Persistent.analogue) {


					// Dead zone. Example: x = -0.8 sets leftDown and a horzAmount of 0.8; x = 0.2
					// leaves horzAmount at 1 or 0, depending on the other sources.
					float small=0.3f;

			

					if(Joystick.staticPosition.x<-small) {
						leftDown=true;
					}
					if(Joystick.staticPosition.x>small) {
						rightDown=true;
					}
					if(Joystick.staticPosition.y<-small) {
						downDown=true;
					}
					if(Joystick.staticPosition.y>small) {
						upDown=true;
					}

					


					if(Joystick.staticPosition.x<-small) {
						horzAmount=Mathf.Abs(Joystick.staticPosition.x);
					}
					
					
					if(Joystick.staticPosition.x>small) {
						horzAmount=Mathf.Abs(Joystick.staticPosition.x);
					}
					
					
					if(Joystick.staticPosition.y<-small) {
						vertAmount=Mathf.Abs(Joystick.staticPosition.y);
					}
					
					if(Joystick.staticPosition.y>small) {
						vertAmount=Mathf.Abs(Joystick.staticPosition.y);
					}

				}



		






		}



			// Drives the every-50-frames refresh check above, and counts whether or not a level is
			// playing.
			frameCount++;
	}

	/// <summary>
	/// Acts only once an instance has registered itself in Start.
	/// </summary>
	public static void clearMe() {

		if (self != null) {



			hideControls();
		

		}


	}



	public void refresh() {
	}


}
