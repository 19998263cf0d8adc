/*
 * Serializable record of one board: its name, owned, unlocked and hidden flags with default_
 * counterparts, cost, two info strings, a text asset and a logo.
 */
using UnityEngine;

[System.Serializable]
public class BoardInfo {
	public string boardName;
	public bool owned;
	public bool unlocked;
	public bool hidden;

	public bool default_owned;
	public bool default_unlocked;
	public bool default_hidden;

	public int cost;
	public string _info1;
	public string _info2;

	public TextAsset _tx;

    public Texture logo;
}
