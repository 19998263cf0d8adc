/*
 * Reads and writes settings through PlayerPrefs keys with defaults (volumes 100, sensitivity and
 * exponential 50, name "Player"). It also unlocks or resets locations, boards, characters and
 * tricks through the managers. Writes reach disk only when SaveAll calls PlayerPrefs.Save.
 */
using UnityEngine;

public class GameSave : MonoBehaviour {
	public LocationManager locationManager;
	public BoardManager boardManager;
	public CharacterManager characterManager;

	public string GetPlayerName () {
		return PlayerPrefs.GetString("PlayerName", "Player");
	}

	public void SetPlayerName (string playerName) {
		PlayerPrefs.SetString("PlayerName", playerName);
	}

	public int GetMusic () {
		return PlayerPrefs.GetInt("Music", 100);
	}

	public void SetMusic (int music) {
		PlayerPrefs.SetInt("Music", music);
	}

	public int GetEffects () {
		return PlayerPrefs.GetInt("Effects", 100);
	}

	public void SetEffects (int effects) {
		PlayerPrefs.SetInt("Effects", effects);
	}

	public int GetSpeech () {
		return PlayerPrefs.GetInt("Speech", 100);
	}

	public void SetSpeech (int speech) {
		PlayerPrefs.SetInt("Speech", speech);
	}

	public int GetSensitivity () {
		return PlayerPrefs.GetInt("Sensitivity", 50);
	}

	public void SetSensitivity (int sensitivity) {
		PlayerPrefs.SetInt("Sensitivity", sensitivity);
	}

	public int GetExponential () {
		return PlayerPrefs.GetInt("Exponential", 50);
	}

	public void SetExponential (int exponential) {
		PlayerPrefs.SetInt("Exponential", exponential);
	}

	public void SetControllerCalibration (Vector3 calibration) {
		PlayerPrefs.SetFloat("ControllerCalibrationX", calibration.x);
		PlayerPrefs.SetFloat("ControllerCalibrationY", calibration.y);
		PlayerPrefs.SetFloat("ControllerCalibrationZ", calibration.z);
	}

	public void SetSelectedBeach (int beach) {
		PlayerPrefs.SetInt("SelectedBeach", beach);
	}

	public void SetBoardWaxed (float wax) {
		PlayerPrefs.SetFloat("BoardWaxed", wax);
	}

	public void AddMoney () {
		// Each call adds 50, starting from 0 when the key is missing.
		PlayerPrefs.SetInt("mondoPoints", PlayerPrefs.GetInt("mondoPoints", 0) + 50);
	}

	public void UnLockAll () {
		// The location list is filled before it is walked, so every location from GetLocation is
		// unlocked by its object name.
		locationManager.FullPopulateLocationsArray();
		for (int i = 0; i < locationManager.GetNumLocations(); i++) {
			locationManager.UnlockLocation(locationManager.GetLocation(i).transform.name);
		}
		boardManager.UnlockAll();
		foreach (Character character in characterManager.characters) {
			character.UnlockAll();
		}
		Achievements.UnlockTricksDone();
	}

	public void NewCareerReset () {
		locationManager.FullPopulateLocationsArray();
		for (int i = 0; i < locationManager.GetNumLocations(); i++) {
			string n = locationManager.GetLocation(i).transform.name;
			// Per-location keys are the location name followed by a suffix, so a location named X
			// loses "Xunlocked" and "XBestScore".
			PlayerPrefs.DeleteKey(n + "unlocked");
			PlayerPrefs.DeleteKey(n + "BestScore");
		}
		// The location list is filled again only after the keys above have been deleted.
		locationManager.FullPopulateLocationsArray();
		PlayerPrefs.DeleteKey("NextBeach");
		boardManager.ResetPrefabInfo();
		foreach (Character character in characterManager.characters) {
			character.ResetPrefabInfo();
		}
		Achievements.ResetTricksDone();
	}

	public void ResetAllPrefs () {
		// Removes every key, including volumes and player name, so each getter here falls back to
		// its default.
		PlayerPrefs.DeleteAll();
	}

	public void SaveAll () {
		PlayerPrefs.Save();
	}
}
