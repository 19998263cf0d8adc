/*
 * Builds the beaches at Awake as children of one parent object, parsed from the Locations text
 * resource unless a parent is already assigned, and lists them in child order. Each beach's unlock
 * flag and best score live in PlayerPrefs under its object name plus "unlocked" or "BestScore".
 * UnlockLocation saves all beaches at once, but score changes stay in memory until SavePrefabInfo
 * runs. GetCurrentLocation returns null until LoadCurrentLocation has read the saved name.
 */
using System;
using System.Globalization;
using UnityEngine;

public class LocationManager : MonoBehaviour {
	public GameObject locationsPrefab;
	public Location[] locations;
	public int locationCount;

	private Location currentLocation;

	void Awake () {
		FullPopulateLocationsArray();
	}

	// Resources/Locations holds the beaches, one a line, in career order:
	// name|display name|country|latitude|longitude|background|description pages|trick:count goals.
	// The first beach of the career is open from the start.
	public void FullPopulateLocationsArray () {
		// When a parent is already assigned, nothing is parsed and its existing children are taken
		// as the beaches.
		if (!locationsPrefab) {
			locationsPrefab = new GameObject("Locations");
			TextAsset data = (TextAsset)CKResources.Load("Locations");
			// Trimming the whole text drops a trailing newline, so there is no empty last beach.
			// Trimming each line drops a carriage return left by Windows line ends.
			foreach (string line in data.text.Trim().Split('\n')) {
				string[] field = line.Trim().Split('|');
				GameObject go = new GameObject(field[0]);
				go.transform.parent = locationsPrefab.transform;
				Location location = (Location)go.AddComponent(typeof(Location));
				location.locationName = field[1];
				location.locationCountry = field[2];
				location.latitude = float.Parse(field[3], CultureInfo.InvariantCulture);
				location.longitude = float.Parse(field[4], CultureInfo.InvariantCulture);
				location.beachBackgroundTexture = field[5];

				// Pages are comma separated. For example, "a,b" loads strings/a and strings/b,
				// sets beachDescriptionNum to 2 and leaves the third and fourth description fields
				// null.
				string[] pages = field[6].Split(',');
				TextAsset[] descriptions = new TextAsset[4];
				for (int i = 0; i < pages.Length; i++) {
					descriptions[i] = (TextAsset)CKResources.Load("strings/" + pages[i]);
				}
				location.beachDescriptionNum = pages.Length;
				location.beachDescription = descriptions[0];
				location.beachDescription2 = descriptions[1];
				location.beachDescription3 = descriptions[2];
				location.beachDescription4 = descriptions[3];

				string[] goals = field[7].Split(',');
				location.LocationTricks = new LocationTrick[goals.Length];
				for (int i = 0; i < goals.Length; i++) {
					// Each goal is trick:count, so "Aerial:3" gives Aerial and 3. The trick name
					// must match an enum member exactly, or Enum.Parse throws.
					string[] goal = goals[i].Split(':');
					location.LocationTricks[i] = new LocationTrick();
					location.LocationTricks[i]._trick = (LocationTrick.TricksNum)Enum.Parse(typeof(LocationTrick.TricksNum), goal[0]);
					location.LocationTricks[i]._num = int.Parse(goal[1]);
				}
			}
		}

		locationCount = locationsPrefab.transform.childCount;
		locations = new Location[locationCount];
		for (int i = 0; i < locationCount; i++) {
			locations[i] = (Location)locationsPrefab.transform.GetChild(i).GetComponent(typeof(Location));
			string n = locations[i].transform.name;
			// A beach with no saved value defaults to locked, except index 0 (the first line),
			// which opens unlocked.
			locations[i].unlocked = PlayerPrefs.GetInt(n + "unlocked", i == 0 ? 1 : 0) == 1;
			locations[i].BestScore = PlayerPrefs.GetInt(n + "BestScore", 0);
		}
	}

	public void SavePrefabInfo () {
		for (int i = 0; i < locationCount; i++) {
			string n = locations[i].transform.name;
			PlayerPrefs.SetInt(n + "unlocked", locations[i].unlocked ? 1 : 0);
			PlayerPrefs.SetInt(n + "BestScore", locations[i].BestScore);
		}
	}

	public int GetNumLocations () {
		return locationCount;
	}

	public Location GetLocation (int index) {
		return locations[index];
	}

	public Location GetLocation (string n) {
		return (Location)locationsPrefab.transform.Find(n).GetComponent(typeof(Location));
	}

	public void UnlockLocation (string n) {
		GetLocation(n).unlocked = true;
		SavePrefabInfo();
	}

	public void SetLocationScore (string n, int score) {
		Location location = GetLocation(n);
		// Only a higher score replaces the best, and nothing is written to prefs here.
		if (score > location.BestScore) {
			location.BestScore = score;
		}
	}

	public void SaveCurrentLocation (Transform location) {
		PlayerPrefs.SetString("location", location.name);
	}

	public void LoadCurrentLocation () {
		currentLocation = GetLocation(PlayerPrefs.GetString("location", "BurleighHeads"));
	}

	public Location GetCurrentLocation () {
		return currentLocation;
	}
}
