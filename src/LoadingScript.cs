/*
 * Counts launches in PlayerPrefs and reports each to analytics, then loads scene 1 once, after at
 * least one second of frames.
 */
using UnityEngine;


public class LoadingScript : MonoBehaviour 
{
	
	
    private float minLoadTime;
	private bool calledLoad;
	
    void Awake() {
		int numLoads = PlayerPrefs.GetInt("numLoads", 0);
		numLoads++;
		PlayerPrefs.SetInt("numLoads", numLoads);
		GoogleAnalytics.recordEvent("Times Loaded: "+numLoads);
	}
    void LateUpdate() 
	{
		if(!calledLoad && minLoadTime >= 1) {
			calledLoad = true;
			Debug.Log("here goes...");
			Application.LoadLevel (1);
		}
        minLoadTime += Time.deltaTime;
    }
}
