/*
 * One beach as LocationManager builds it: its shown name, country, coordinates, background, up to
 * four description pages, trick goals, unlock flag and best score.
 */
using UnityEngine;

public class Location : MonoBehaviour {
	public string locationName;
	public string locationCountry;

	public float latitude;
	public float longitude;

	public string beachBackgroundTexture;
	public int beachDescriptionNum;
	public TextAsset beachDescription;
	public TextAsset beachDescription2;
	public TextAsset beachDescription3;
	public TextAsset beachDescription4;

	public LocationTrick[] LocationTricks;

	public bool unlocked;
	public int BestScore;
}
