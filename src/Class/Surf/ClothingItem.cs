/*
 * Serializable record of one clothing item: texture string, owned, unlocked and hidden flags with
 * default_ counterparts, cost, name, two info strings and a logo.
 */
using UnityEngine;

[System.Serializable]
public class ClothingItem {
	public string texture;
	public bool owned;
	public bool unlocked;
	public bool default_owned;
	public bool default_unlocked;
	public bool hidden;
	public bool default_hidden;

	public int cost;
	public string _name;
	public string _info1;
	public string _info2;

	public Texture logo;
}
