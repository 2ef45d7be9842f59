// Stands in for the Google Play Games leaderboard: the player is never signed in.
using UnityEngine;

public static class PlayServicesManager
{
	public static void ShowLeaderboard()
	{
		Debug.Log("Play Games: not signed in, leaderboard not shown");
	}
}
