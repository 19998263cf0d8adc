/*
 * Checks three shared parts without the front end: the beach list's unlock and best score
 * surviving a reload through the prefs file, Messenger broadcasts reaching only registered
 * listeners, and SurfingStats keeping the last session and adding up the career.
 */
using UnityEngine;
using Xunit;

public class SharedRulesTests
{
	static LocationManager Beaches()
	{
		// The component is added to a new object named GameManager.
		return (LocationManager)new GameObject("GameManager").AddComponent(typeof(LocationManager));
	}

	[Fact]
	public void AnUnlockedBeachAndItsBestScoreLastAReload()
	{
		string prefs = Play.Start();
		LocationManager beaches = Beaches();
		Assert.True(beaches.GetLocation(0).unlocked);
		Assert.False(beaches.GetLocation("Uluwatu").unlocked);
		beaches.UnlockLocation("Uluwatu");
		beaches.SetLocationScore("Uluwatu", 5000);
		// The lower 3000 does not replace the 5000 already stored as the best score.
		beaches.SetLocationScore("Uluwatu", 3000);
		beaches.SavePrefabInfo();

		// Setting the path again before a new manager is made means the beach data is read back
		// from the saved file.
		PlayerPrefs.Path = prefs;
		beaches = Beaches();
		Assert.True(beaches.GetLocation("Uluwatu").unlocked);
		Assert.Equal(5000, beaches.GetLocation("Uluwatu").BestScore);
		Assert.False(beaches.GetLocation("JBay").unlocked);
	}

	[Fact]
	public void ABroadcastReachesItsListenersButNotARemovedOne()
	{
		int first = 0, second = 0;
		Callback<float> a = delegate(float v) { first += (int)v; };
		Callback<float> b = delegate(float v) { second += (int)v; };
		Messenger<float>.AddListener("PinchDistance", a);
		Messenger<float>.AddListener("PinchDistance", b);
		// The first broadcast reaches both listeners (3 each). After b is removed, 4 reaches only
		// a, so a totals 7 and b stays at 3. PinchAngle has no listeners.
		Messenger<float>.Broadcast("PinchDistance", 3f);
		Messenger<float>.RemoveListener("PinchDistance", b);
		Messenger<float>.Broadcast("PinchDistance", 4f);
		Messenger<float>.Broadcast("PinchAngle", 5f);
		Messenger<float>.RemoveListener("PinchDistance", a);
		Assert.Equal(7, first);
		Assert.Equal(3, second);
	}

	[Fact]
	public void SavedStatsKeepTheSessionAndAddUpTheCareer()
	{
		Play.Start();
		PlayerPrefs.SetInt("GameType", 0);
		// Two career sessions of 3 waves each, with largest waves of 2 and then 3. The session
		// pref keeps the last 3, the career adds to 6, and the career largest keeps the larger 3.
		for (int session = 0; session < 2; session++)
		{
			SurfingStats.Initialise();
			SurfingStats.waves = 3;
			SurfingStats.largestWave = 2f + session;
			SurfingStats.SaveStats();
		}
		Assert.Equal(3, PlayerPrefs.GetInt("waves"));
		Assert.Equal(6, PlayerPrefs.GetInt("careerwaves"));
		Assert.Equal(3f, PlayerPrefs.GetFloat("careerlargestWave"));
	}
}
