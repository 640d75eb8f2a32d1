/*
 * Bobs the object 0.05 units up and down around its start position, once every 2.1 seconds, while
 * it spins 120 degrees a second.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	Transform myTransform;

	Vector3 startPos;

	float tVal;
	float bVal;

	void Awake() {
		startPos=transform.localPosition;
		myTransform=transform;
	}

	// Update is called once per frame
	void Update () {
		
			tVal+=(Time.deltaTime);
		
		bVal=Mathf.Sin(tVal*3)*0.05f;
		
		myTransform.localPosition=startPos+(new Vector3(0,bVal,0));
		myTransform.localEulerAngles=new Vector3(-90,tVal*120,0);
	}

	
}
