using UnityEngine;

/// <summary>
/// Holds a level's pieces, its children, out of play until play starts.
/// </summary>
public class Wrapper : MonoBehaviour {

	public static Wrapper self;

	void Awake() {
		self = this;
	}

	public static void spawnFrom(int first) {
		if(self != null) {
			for(int i = first; i < self.transform.childCount; i++) {
				self.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
	}

	public static void cleanup() {
		if(self != null) {
			for(int i = 0; i < self.transform.childCount; i++) {
				self.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
