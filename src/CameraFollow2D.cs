/*
 * Keeps one persistent camera that eases toward camTargPos while a level is playing and always
 * turns to look at target. The position state is static, so setCamPos can reset it from anywhere.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {
	public Transform target;
	public GameObject camTargPos;

	private Transform cam;

	public static CameraFollow2D self;
	public static Vector3 startPos;


	private static bool created=false;

	private static float targX;
	private static float targY;
	private static float targZ;
	private static float followX;
	private static float followY;
	private static float followZ;

	void Awake() {




		// Runs on every instance, including a later duplicate that Start then destroys, so the
		// newest scene's camera position becomes the shared start point.
		startPos=transform.position;

		targX=startPos.x;
		targY=startPos.y;
		targZ=startPos.z;
		followX=targX;
		followY=targY;
		followZ=targZ;

	}


	void Start () {


		// The first camera survives scene loads; every later one removes itself.
		if(!created) {
		created=true;
		DontDestroyOnLoad(gameObject);
		self=this;
		cam=this.transform;

		} else {
			Destroy(this.gameObject);
		}

	


		

	}
	



	void LateUpdate() {

		if(target!=null && camTargPos!=null && Menu_LevelSelect.playing) {


			// Each frame closes a fraction of the gap. At 60 fps the fraction is 0.06, so a 1-unit
			// gap shrinks to 0.94.
			float followRate=Time.deltaTime*3.6f;

			



			targX=(camTargPos.transform.position.x);		
			targY=(camTargPos.transform.position.y);
			targZ=(camTargPos.transform.position.z);

			followX+= (targX-followX)*followRate;
			followY+= (targY-followY)*followRate;
			followZ+= (targZ-followZ)*followRate;

			if(followY<-7) {
				followY=-7;
			}
			if(targY<-7) {
				targY=-7;
			}

			// The camera only moves when it isn't locked or when no Persistent exists; it still
			// turns toward the target either way.
			if(Persistent.self!=null && !Persistent.lockCamera || Persistent.self==null) {
				cam.position= (new Vector3(followX,followY, followZ));
			}
			cam.transform.LookAt(target);

		}


	}

	public static void setCamPos() {

		if(self!=null) {
			self.gameObject.transform.position=CameraFollow2D.startPos;
			CameraFollow2D.targX=CameraFollow2D.startPos.x;
			CameraFollow2D.targY=CameraFollow2D.startPos.y;
			CameraFollow2D.targZ=CameraFollow2D.startPos.z;
			// Resets the smoothed position too; otherwise the camera would glide back from its old
			// place.
			CameraFollow2D.followX=CameraFollow2D.targX;
			CameraFollow2D.followY=CameraFollow2D.targY;
			CameraFollow2D.followZ=CameraFollow2D.targZ;


			self.gameObject.transform.eulerAngles = new Vector3(8,0,0);

		}
		

	}




}
