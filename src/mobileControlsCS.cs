/*
 * An empty component; Scenes adds one to Controls for Menu_LevelSelect.mobControls.
 */
using UnityEngine;

public class mobileControlsCS : MonoBehaviour {
}
