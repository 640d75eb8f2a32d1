// Stand-in for the analytics plugin: nothing is sent; each event prints itself.
using UnityEngine;

public static class GoogleAnalytics {
	public static void recordEvent(string name) { Debug.Log("Analytics: " + name); }
}
