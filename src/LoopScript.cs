/*
 * Drives one hoop in a numbered sequence. The static currentId chooses the active hoop, and each
 * hoop compares it with its own id every physics step to swap its materials and animate the outer
 * ring. Hoop 0 starts active. planeContact on the active hoop counts a pass, then either completes
 * the level or moves currentId to the next hoop or back to 0.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour {

	public Material materialON;
	public Material materialONYellow;
    public Material materialOFF;
	public GameObject innerRing;
	public GameObject outerRing;
	public int id;
	public bool isLast;
	public bool goToFirst;
	public bool isLanding;
	[HideInInspector]public bool isCurrent = false;
	public static int currentId = 0;
	float scaleVal = 1f;
	float totalTime;
	bool lastCurrent;
	
	/// <summary>
	/// Hides this object's own mesh so only the ring children show. The last hoop also moves the
	/// goal area onto itself.
	/// </summary>
	void Start () {
		GetComponent<MeshRenderer>().enabled = false;
		if(id == 0){
			activateMe();	
		}else{
			deactivateMe();	
		}
		if(isLast){
			if(GoalArea.instance != null){
				GoalArea.instance.transform.position = transform.position;
			}
		}
	}
    public bool checkCurrent(){
       return (currentId == id);
		
	}
		
	void FixedUpdate () {
        isCurrent = checkCurrent();
        // Comparing with the previous step's flag means materials are swapped only when a hoop
        // becomes current or stops being current, not every step.
        if (isCurrent && !lastCurrent) {
            activateMe();
        } else if (lastCurrent && !isCurrent) {
            deactivateMe();
        }
        
        if (isCurrent) {
            totalTime += Time.fixedDeltaTime;
            // The scale pulses between 1 and 1.2. For example, at totalTime 0.785 the sine of 1.57
            // is about 1, which gives 1.2.
            scaleVal = 1f + Mathf.Abs(Mathf.Sin(totalTime * 2f) * 0.2f);
            outerRing.transform.localScale = new Vector3(scaleVal, scaleVal, 1);
            outerRing.transform.localEulerAngles = new Vector3(0, 0, totalTime * 30f);
            if (Motorcycle_Controller.isControllable && Persistent.self != null && Persistent.self.pointerThing != null) {
                Persistent.self.pointerThing.transform.LookAt(transform);
            }
        }
		
		lastCurrent = isCurrent;
	}
	
	void activateMe() {
		outerRing.SetActive(true);
        outerRing.renderer.material = materialONYellow;
        innerRing.renderer.material = materialON;
	}
	
	void deactivateMe() {
		outerRing.SetActive(false);
        outerRing.renderer.material = materialOFF;
        innerRing.renderer.material = materialOFF;
	}
	
	void Update () {
		isCurrent = checkCurrent();
	}
    
	
	public void planeContact() {
		if(isCurrent &&  Motorcycle_Controller.self != null) {
			
			
			bool shouldPass = false;
			
			// Landing hoops pass only when forward speed is under 1 in either direction, so the
			// bike must nearly stop on them.
			if(isLanding) {
				float fwdSpeed = Motorcycle_Controller.forwardSpeed;
				if(Mathf.Abs(fwdSpeed) < 1) {
					shouldPass = true;
				} else {
					shouldPass = false;
				}
			} else {
				shouldPass = true;
			}
			
			if(shouldPass) {
				Menu_Ingame.self.UpdateCounter();
				deactivateMe();
				if(isLast) {
					Menu_LevelSelect.LevelComplete();
				} else {
					if(goToFirst) {
						currentId = 0;
					} else {
						currentId++;
					}
				}
			}
		}
	}
	
}
