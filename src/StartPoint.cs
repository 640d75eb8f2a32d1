using UnityEngine;

/// <summary>
/// Where the plane starts in a level.
/// </summary>
public class StartPoint : MonoBehaviour {

	public static StartPoint self;

	void Awake() {
		self = this;
	}
}
