// Stand-in of the Crystal (Chillingo) and Game Center sign-in services (not their code). No player is signed in on
// this device: the dashboards never open, achievements and scores are not sent, Game Center never authenticates.
using UnityEngine;

public static class CrystalUnityBasic
{
	public static void ActivateUi()
	{
		Debug.Log("Crystal: not signed in, no dashboard");
	}

	public static void ActivateUiAtTab(string tab)
	{
		Debug.Log("Crystal: not signed in, no " + tab);
	}

	public static void DeactivateUi()
	{
	}

	public static void PostAchievement(string achievementId)
	{
		Debug.Log("Crystal: not signed in, achievement " + achievementId + " not sent");
	}

	public static void PostLeaderboardResult(string leaderboardId, float result)
	{
		Debug.Log("Crystal: not signed in, score " + result + " for " + leaderboardId + " not sent");
	}
}

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

public static class GameCenterBinding
{
	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenter: no player signed in");
	}

	public static bool isPlayerAuthenticated()
	{
		return false;
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenter: no player signed in, no leaderboards");
	}
}
