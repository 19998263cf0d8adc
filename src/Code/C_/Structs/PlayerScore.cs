/// <summary>
/// Score for the current player
/// </summary>
public struct PlayerScore
{
	/// <summary>
	/// The length of time for the player's longest ride.
	/// </summary>
	public float maxRideTime;

	/// <summary>
	/// Max time in the tube.
	/// </summary>
	public float maxTubeTime;

	/// <summary>
	/// The longest successful run (a combination of length and time).
	/// </summary>
	public float longestSuccessfulRun;

	/// <summary>
	/// The total amount of time spent on a wave.
	/// </summary>
	public float totalSurfTime;

	/// <summary>
	/// The largest wave surfed (including tube).
	/// </summary>
	public float largestWave;

	/// <summary>
	/// The largest tube.
	/// </summary>
	public float largestTube;

	/// <summary>
	/// The max number of successful consecutive waves.
	/// </summary>
	public int maxConsecutiveWaves;

	/// <summary>
	/// The max turns.
	/// </summary>
	public int maxTurns;

	/// <summary>
	/// Total number of wipeouts.
	/// </summary>
	public int wipeouts;

	/// <summary>
	/// Total number of waves surfed successfully.
	/// </summary>
	public int waves;
}
