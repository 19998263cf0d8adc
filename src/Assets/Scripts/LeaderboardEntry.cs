/*
 * One leaderboard row as public fields; only score is numeric.
 */
using System;

public class LeaderboardEntry {
	
	public String username;
	
	public String crystalplayerid;
	
	public String position;
	
	public double score;
	
	public String percentile;

	public LeaderboardEntry()
	{
	}
}
