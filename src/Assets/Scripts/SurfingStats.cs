/*
 * Holds static stats for one surf session, zeroed by Initialise and written to PlayerPrefs by
 * SaveStats, which in the career also folds them into lifetime totals.
 */
using UnityEngine;

public static class SurfingStats {
	public static float surfTime;
	public static int waves;
	public static float largestWave;
	public static int tubes;
	public static float maxTubeTime;
	public static int tricks;

	public static void Initialise () {
		surfTime = 0.0f;
		waves = 0;
		largestWave = 0.0f;
		tubes = 0;
		maxTubeTime = 0.0f;
		tricks = 0;
	}

	// The session's stats, and in the career (GameType 0) their running totals and bests.
	public static void SaveStats () {
		PlayerPrefs.SetFloat("totalSurfTime", surfTime);
		PlayerPrefs.SetInt("waves", waves);
		PlayerPrefs.SetFloat("largestWave", largestWave);
		PlayerPrefs.SetInt("TubesDone", tubes);
		PlayerPrefs.SetFloat("maxTubeTime", maxTubeTime);
		PlayerPrefs.SetInt("TricksDone", tricks);

		// A missing GameType counts as 1, so it is treated as not career. Counts and time are
		// summed, while the largest wave and the tube time keep their maxima; for example,
		// careerwaves 10 plus 3 waves gives 13, and careerlargestWave stays 2.5 against a 1.8
		// session.
		if (PlayerPrefs.GetInt("GameType", 1) == 0) {
			PlayerPrefs.SetFloat("careertotalSurfTime", PlayerPrefs.GetFloat("careertotalSurfTime", 0) + surfTime);
			PlayerPrefs.SetInt("careerwaves", PlayerPrefs.GetInt("careerwaves", 0) + waves);
			PlayerPrefs.SetFloat("careerlargestWave", Mathf.Max(PlayerPrefs.GetFloat("careerlargestWave", 0), largestWave));
			PlayerPrefs.SetInt("TotalTubesDone", PlayerPrefs.GetInt("TotalTubesDone", 0) + tubes);
			PlayerPrefs.SetFloat("careermaxTubeTime", Mathf.Max(PlayerPrefs.GetFloat("careermaxTubeTime", 0), maxTubeTime));
		}
	}
}
