// Stand-in for the Play games leaderboard plugin: there is no sign-in or leaderboard here; each call prints itself.
using UnityEngine;

public static class PlayConnect {
	public static void shareScore(float score) { Debug.Log("PlayConnect: shareScore " + score); }
	public static void showLeaderboard() { Debug.Log("PlayConnect: showLeaderboard"); }
}
