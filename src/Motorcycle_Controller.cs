/*
 * Controls the player's aircraft-like vehicle and reports its state through statics that other
 * scripts read. Start places the rig at StartPoint and freezes the body; the first Update
 * registers with Menu_LevelSelect. FixedUpdate unfreezes the body once more than 40 Update frames
 * have passed. On each fixed step while controllable, doRotations turns ControlHandler input into
 * engine force, torque, lift and control-surface angles, and FixedUpdate checks ground contact,
 * hard landings and the battery timer. Crashes are signalled through the static crash flag, which
 * Update turns into crashed and a wait-for-throttle restart.
 */
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {
	public float timeMax = 120.0f;
		
	public Material groundMaterial, flightMaterial;
	private static bool useDirt;
	
	public static float bikePos = 0;
	
	[HideInInspector]
	public bool locked = true;
	/// <summary>
	/// Forward speed above this adds no further lift in doRotations.
	/// </summary>
	private float maxSpeed = 6.0f;
	private float forwardForce = 600.0f;
	/// <summary>
	/// Local vertical speed below this at touchdown counts as a hard landing; e.g. -2.5 crashes and
	/// -1.5 doesn't.
	/// </summary>
	private float maxFallingSpeed = -2.0f;
	private static bool flappy;
	
	public static bool crash;
	public static bool crashed;
	
	public GameObject propellor;
	
	public Rigidbody body;
	public Rigidbody frontWheel;
	public Rigidbody rearWheel;
	
	public GameObject camTargPos;
	public GameObject camTargPosUP;
	
	private RaycastHit hit;
	
	private AudioSource audioSource;
	private float pitch;
	
	public static Motorcycle_Controller self;
	public static float forwardSpeed;

	public static bool isControllable = true;	
	
	public GameObject aileronL,aileronR,elevators,rudder;
	public float aileronLtarg, aileronRtarg, elevatorsTarg, rudderTarg;
	public float aileronLactual, aileronRactual, elevatorsActual, rudderActual;
	
	public float timeLeft;
	
	private bool paused = false, escWasDown;
	
	private bool didRegister = false;
	
	private int crashCounter, frameCount;
	
	private bool had_a_small_period_where_nothing_was_getting_touched = false;
	private bool lastOnGround, onGround;
	
	private int timeOffGround = 0;
	
	private float enginePercent = 0;
	private float engineTarg = 0;
	
	private float pitchTarg,pitchPercent = 0;
	
	private float fallingSpeed, lastFallingSpeed;
	
	public static float altitude = 0;
	
	public static void started() {
	}
	
	/// <summary>
	/// A zero timeScale halts FixedUpdate and physics; the engine sound is muted rather than
	/// stopped.
	/// </summary>
	public static void pause() {
		Time.timeScale = 0.0f;
		if (self != null) {
			self.paused = true;
			self.audioSource.volume = 0;
		}
	}
	
	public static void unpause() {
		Time.timeScale = 1.0f;
		if (self != null) {
			self.paused = false;
			self.audioSource.volume = 1;
		}
	}
		
	
	void Start () {
		
		timeLeft = timeMax;
		if (StartPoint.self != null) {
			transform.parent.transform.position = StartPoint.self.transform.position;
			transform.parent.transform.rotation = StartPoint.self.transform.rotation;
		}
		
		bikePos = 0;
	
	
		// A bike spawned before any level was chosen removes its whole parent rig and skips the
		// setup below, including the assignment of self.
		if (!Menu_LevelSelect.has_selected_one_level) {
			Destroy( gameObject.transform.parent.gameObject );
			return;
		}
		
		body.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		
		Input.multiTouchEnabled = true;
		
		crash = false;
		crashed = false;
		isControllable = false;
		locked = true;
		
		CameraFollow2D.self.target = body.transform;
		CameraFollow2D.self.camTargPos = camTargPos;
		
		audioSource = body.GetComponent<AudioSource>();
		self = this;
		
	}
	
	void Update() {
		
		// The first Update only registers the bike as loaded, so crash handling starts one frame
		// later.
		if (!didRegister) {
			didRegister = true;
			Menu_LevelSelect.RegisterBikeDidLoad();
			return;
		}
		
		if (crashed) {
			crashCounter ++;
		} else {
			crashCounter = 0;
		}
		
		if (Menu_LevelSelect.playing && !Menu_LevelSelect.loading) Persistent.checkEscapeKeyForExitScreen();
		
		
		// After 30 frames of being crashed, a restart needs one frame with no touches and then
		// throttle, so a finger still held from the crash cannot restart the level at once.
		if (crashCounter > 30) {
			
			if (Input.touchCount == 0) {
				had_a_small_period_where_nothing_was_getting_touched = true;
			}
			
			if (had_a_small_period_where_nothing_was_getting_touched) {

				if (ControlHandler.throttleDown) {
					Menu_LevelSelect.restartLevel();
				}
			}
		}
		
		// Turns the crash signal into crashed once, detaching the camera and disabling control.
		if (isControllable && crash && !crashed) {
			CameraFollow2D.self.target = null;
			GoogleAnalytics.recordEvent ("Crash on level: " + Menu_LevelSelect.currentLevelID);
			isControllable = false;
			crashed = true;
		}
		
		// pitchTarg is the engine sound's pitch offset: higher with throttle, lower with brake,
		// and higher in the air than on the ground for the same input.
		if (crash || BodyTrigger.finish) {
			pitchTarg = 0;
		} else {
			if (onGround) {
				if (ControlHandler.brakeDown) {
					pitchTarg = 0.4f;
				} else if (ControlHandler.throttleDown) {
					pitchTarg = 1;
				} else {
					pitchTarg = 0.8f;
				}
			} else {
				if (ControlHandler.throttleDown) {
					pitchTarg = 1.2f;
				} else if (ControlHandler.brakeDown) {
					pitchTarg = 0.8f;
				} else {
					pitchTarg = 1;
				}
			}
		}
		// Closes a tenth of the gap each frame; going from 0 toward 1 it reads 0.1, 0.19, then
		// 0.271.
		pitchPercent += (pitchTarg - pitchPercent)/10.0f;
		
		// pitch is only changed here and falls by 2 per second within 0.5 to 1.8, so it settles at
		// 0.5. The played pitch is then 0.5 plus pitchPercent, e.g. 1.7 when throttling in the
		// air.
		pitch = Mathf.Clamp(pitch - Time.deltaTime * 2.0f,0.5f,1.8f);
		audioSource.pitch = pitch + pitchPercent;
		
		frameCount ++;
		
	}
	
	void FixedUpdate () {

		if (locked) {
			// frameCount advances in Update, so the body stays frozen for about 40 rendered frames
			// after spawning before physics and control take over.
			if (!isControllable && frameCount > 40) {
				locked = false;
				isControllable = true;
				body.rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
		
		if (isControllable && !BodyTrigger.finish && !crash) {
		
			doRotations();
			bikePos += forwardSpeed * Time.fixedDeltaTime;
			
			onGround = false;
			// A wheel counts as grounded if a ray along the body's down axis hits within its
			// collider's half-height plus 0.2.
			if (Physics.Raycast(frontWheel.position, -body.transform.up, out hit, frontWheel.collider.bounds.extents.y  + 0.2f)) onGround = true;
			if (Physics.Raycast(rearWheel.position, -body.transform.up, out hit, rearWheel.collider.bounds.extents.y  + 0.2f)) onGround = true;
			
			if (onGround && !lastOnGround) {
			
				// At the step of touchdown, the falling speed saved from the previous airborne
				// step is the one compared.
				if (lastFallingSpeed < maxFallingSpeed) {
					// HARD CRASH
					
					if (BodyTrigger.currentTrigger != null) {
						Debug.Log ("Fallingspeed " + fallingSpeed);
						Debug.Log ("lastFallingspeed " + lastFallingSpeed);
						Debug.Log ("maxf " + maxFallingSpeed);
						Persistent.crash_reason = Persistent.CRASH_REASON_ROUGH_LANDING;
						BodyTrigger.currentTrigger.doCrash();
					}
					
				}
				
			}
	
			// The raised camera target is kept for the first 10 airborne steps, so short hops
			// don't swing the camera.
			if (onGround || timeOffGround < 10) {
				CameraFollow2D.self.camTargPos = camTargPosUP;
			} else {
				CameraFollow2D.self.camTargPos = camTargPos;
			}
			
			if (Persistent.self != null) {
				if (Persistent.self.pointerThing != null) {
					// The pointer material changes only on the step where ground contact starts or
					// ends.
					if (onGround && !lastOnGround) {
						Persistent.self.pointerThing.renderer.material = groundMaterial;
					} else if (!onGround && lastOnGround) {
						Persistent.self.pointerThing.renderer.material = flightMaterial;
					}
				}
			}
			
			// Level 21 has no time limit. On other levels, the drain of 0.025 per fixed step
			// empties 120 units in 4800 steps, which is 96 seconds at Unity's default 0.02 s step.
			if (Menu_LevelSelect.currentLevelID != 21 ) timeLeft -= 0.025f;
			
			// The battery shows time left in quarters; e.g. 60 of 120 gives 0.5, which is not
			// above 0.5, so it shows 2.
			float timePercent = timeLeft/timeMax;
			if (timePercent > 0.75f) {
				BatteryIndicator.setValue(4);
			} else if (timePercent > 0.50f) {
				BatteryIndicator.setValue(3);
			} else if (timePercent > 0.25f) {
				BatteryIndicator.setValue(2);
			} else {
				BatteryIndicator.setValue(1);
			}
			
			if (timeLeft <= 0) {
				Persistent.crash_reason = Persistent.CRASH_REASON_TIMEOUT;
				BodyTrigger.currentTrigger.doCrash();
			}
	
			if (!onGround) timeOffGround ++;
			else timeOffGround = 0;
	
			lastOnGround = onGround;
			lastFallingSpeed = fallingSpeed;
	
		}
		
	}
	
	/// <summary>
	/// Runs on each controllable fixed step. Damping multiplies spin by 0.8, and speed by 0.94 when
	/// grounded on both this and the last step, otherwise by 0.95.
	/// </summary>
	private void doRotations() {
		
		if (onGround && lastOnGround) {
			body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity *= 0.94f;
		} else {
			body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity *= 0.95f;
		}

		float maxHoriz = 0.35f;
		float maxVert = 0.25f;
		float aileronSpeed = 0.25f;
		
		float aileronAmount = 0;
		float elevatorAmount = 0;
		float rudderAmount = 0;
		
		aileronLtarg = 0;
		aileronRtarg = 0;
		rudderTarg = 0;
		elevatorsTarg = 0;
		
		float aileronBig = 40;
		float aileronSmall = 20;
		
		// The engine eases toward the previous step's target before the new target is read, so
		// input reaches the force one step late; the targets are 0.65 at idle, 1 on throttle and 0
		// on brake.
		enginePercent += (engineTarg - enginePercent) / 10.0f;
		engineTarg = ControlHandler.throttleDown ? 1 : (0.65f);
		
		if (ControlHandler.brakeDown) {
			engineTarg = 0;
		}
		
		Vector3 force = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent * 1.0f;
		body.AddForce(force);
		
		// Each input adds angular velocity about a body axis, and Quaternion.identity leaves the
		// vector unchanged. Left and right roll about forward with a slight yaw and a small pitch
		// scaled by vertAmount; up and down pitch about right. Later branches overwrite the
		// surface targets set by earlier ones, so right wins over left and down wins over up.
		if (ControlHandler.leftDown) {
			body.angularVelocity += Quaternion.identity * (body.transform.forward * maxVert * ControlHandler.horzAmount);
			body.angularVelocity += Quaternion.identity * (body.transform.right * -aileronSpeed * 0.2f * ControlHandler.vertAmount);
			body.angularVelocity += Quaternion.identity * (body.transform.up * -maxHoriz * 0.2f * ControlHandler.horzAmount);
			
			aileronLtarg = aileronSmall;
			aileronRtarg = -aileronSmall;
			rudderTarg = aileronSmall;
		}
		
		if (ControlHandler.rightDown) {
			body.angularVelocity += Quaternion.identity * (body.transform.forward * -maxVert * ControlHandler.horzAmount);
			body.angularVelocity += Quaternion.identity * (body.transform.right * -aileronSpeed * 0.2f * ControlHandler.vertAmount);
			body.angularVelocity += Quaternion.identity * (body.transform.up * -maxHoriz * -0.2f * ControlHandler.horzAmount);
			
			aileronLtarg = -aileronSmall;
			aileronRtarg = aileronSmall;
			rudderTarg = -aileronSmall;
		}
		
		
		if (ControlHandler.upDown) {
			body.angularVelocity += Quaternion.identity * (body.transform.right * aileronSpeed * ControlHandler.vertAmount);
			
			if (ControlHandler.leftDown) {
				aileronLtarg = -aileronBig;
				aileronRtarg = -aileronSmall;
			} else if (ControlHandler.rightDown) {
				aileronLtarg = -aileronSmall;
				aileronRtarg = -aileronBig;
			} else {
				aileronLtarg = -aileronBig;
				aileronRtarg = -aileronBig;
			}
			
			elevatorsTarg = -aileronSmall;
		}
		
		
		if (ControlHandler.downDown) {
			body.angularVelocity += Quaternion.identity * (body.transform.right * -aileronSpeed * ControlHandler.vertAmount);
			
			if (ControlHandler.leftDown) {
				aileronLtarg = aileronBig;
				aileronRtarg = aileronSmall;
			} else if (ControlHandler.rightDown) {
				aileronLtarg = aileronSmall;
				aileronRtarg = aileronBig;
			} else {
				aileronLtarg = aileronBig;
				aileronRtarg = aileronBig;
			}
			
			elevatorsTarg = aileronSmall;
		}
		
		// Each surface moves a tenth of the way to its target per step and is written as a local
		// rotation.
		aileronLactual += (aileronLtarg - aileronLactual)/10.0f;
		aileronRactual += (aileronRtarg - aileronRactual)/10.0f;
		rudderActual += (rudderTarg - rudderActual)/10.0f;
		elevatorsActual += (elevatorsTarg - elevatorsActual)/10.0f;
		
		aileronL.transform.localEulerAngles = new Vector3(aileronLactual, 0 ,0);
		aileronR.transform.localEulerAngles = new Vector3(aileronRactual, 0 ,0);
		rudder.transform.localEulerAngles	= new Vector3(0, rudderActual ,0);
		elevators.transform.localEulerAngles = new Vector3(elevatorsActual, 0 ,0);
		
		
		float roll = getRollDegrees();
		// With no direction held and roll beyond 2 degrees, torque against the roll levels the
		// wings. Its strength is roll/180 but at least 0.2; e.g. 10 degrees gives 0.056, which is
		// raised to 0.2, and 90 degrees gives 0.5.
		if (!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown) {
			if (roll < -2 || roll > 2) {
				
				float gapAmount = roll/180f;
				if (gapAmount < 0 && gapAmount > -0.2f) gapAmount = -0.2f;
				if (gapAmount > 0 && gapAmount < 0.2f) gapAmount = 0.2f;
				
				body.angularVelocity += Quaternion.identity * (body.transform.forward * 1.0f * -gapAmount);
				
			}
		}
		
		
		// Velocity in body space: z is the forward speed, and y is the falling speed used by the
		// next landing check.
		Vector3 velocity = body.transform.InverseTransformDirection(body.velocity);
		forwardSpeed = velocity.z;
		fallingSpeed = velocity.y;
		
		float newSpeed = forwardSpeed;
		if (newSpeed > maxSpeed) newSpeed = maxSpeed;
		
		// Lift acceleration scales with the capped speed and the engine, and is limited to 9.8 so
		// it at most roughly offsets Unity's default gravity. E.g. speed 3 at idle 0.65 gives
		// 0.5*9.8*0.65*2 = 6.37, while full speed at idle gives 12.74, capped to 9.8. Acceleration
		// mode ignores mass, and the wheels get the same lift so the rig rises together.
		float newSpeedRatio = newSpeed / maxSpeed;
		float force2 = newSpeedRatio * 9.8f * enginePercent * 2;
		if (force2 > 9.8f) force2 = 9.8f;
		
		body.AddForce (Vector3.up * force2,ForceMode.Acceleration);
		
		frontWheel.AddForce (Vector3.up * force2,ForceMode.Acceleration);
		rearWheel.AddForce  (Vector3.up * force2,ForceMode.Acceleration);
		
		propellor.transform.localEulerAngles += new Vector3 (0, 0, enginePercent * 100);
		
		// Adds the ground distance found by each wheel's downward ray within its half-height plus
		// 30, halves the sum, subtracts 0.05 and floors at 0; e.g. hits of 2.0 and 2.2 give 2.05.
		altitude = 0;
		if (Physics.Raycast(rearWheel.position, Vector3.up * -1, out hit, rearWheel.collider.bounds.extents.y  + 30)) {
			altitude += hit.distance;
		}
		
		if (Physics.Raycast(frontWheel.position, Vector3.up * -1, out hit, frontWheel.collider.bounds.extents.y  + 30)) {
			altitude += hit.distance;
		}
		
		altitude *= 0.5f;
		altitude -= 0.05f;
		if (altitude < 0) altitude = 0;
		
		if (onGround) altitude = 0;
		
		// The #.# format shows one decimal place and drops a leading zero.
		string altText = "Height: " + altitude.ToString("#.#");
		if (onGround) altText = "On Ground";
		
		if (iPhoneTextCS.self != null) {
			iPhoneTextCS.self.GetComponent<GUIText>().text = altText;
			iPhoneTextCS.self.subFont.GetComponent<GUIText>().text = altText;
		}
		
	}
	
	/// <summary>
	/// Maps the local z angle into the range (-180, 180], so the sign of the roll gives the tilt
	/// direction; e.g. 350 becomes -10.
	/// </summary>
	public float getRollDegrees() {
		
		float newangle = body.transform.localEulerAngles.z;
		
		while (newangle < 0) {
			newangle += 360;
		}
		
		while (newangle > 360) {
			newangle -= 360;
		}
		
		if (newangle > 180) newangle = newangle - 360;
		return newangle;
	}
	
	
}
