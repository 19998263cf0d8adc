/*
 * Plain data holder for a player's flags, friend counts, gifts, alias and ids; it has no logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CrystalPlayer {

	public bool isCrystaluser;
	public bool isFacebookUser;
	public bool isTwitterUser;
	
	public int numCrystalFriends;
	public int numCrystalFriendsWithGame;
	
	public IList<int> gifts;
	public IDictionary<String, int> giftsLeftToSend;
	
	public String alias;
	
	public int badgeNumber;
	
	public IList<String> crystalfriendIds;
	
	public String crystalPlayerId;

	/// <summary>
	/// Sets nothing, so the collection fields stay null until assigned.
	/// </summary>
	public CrystalPlayer()
	{
	}
}
