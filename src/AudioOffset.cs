/*
 * Reseeds the random generator per instance and per time, then starts the audio after a random
 * delay of up to 1.5 seconds, so copies don't play in step.
 */
using UnityEngine;
using System.Collections;

public class AudioOffset : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start() {

		Random.seed=System.DateTime.Now.Millisecond+GetInstanceID();

		yield return new WaitForSeconds(Random.Range(0.0f,1.5f));


		audio.Play();


	}
	

}
