/*
 * Tracks which surfboard is selected and each board's unlocked, owned and hidden flags, persisting
 * them through PlayerPrefs. Awake loads the flags. Buying and unlocking save every flag at once,
 * while selection changes stay in memory until SaveCurrentBoard writes the index. Board prefabs
 * are loaded by name from a Boards folder through CKResources.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour {
	public BoardInfo[] boards;

	private int currentBoardIndex;

	void Awake () {
		LoadPrefabInfo ();
	}

	void Update () {
	
	}

	public Board GetRandomBoard () {
		// Picks among all boards, whatever their flags.
		int rand = Random.Range(0, boards.Length);

		GameObject boardPrefab = CKResources.Load("Boards/" + boards[rand].boardName) as GameObject;
		return boardPrefab.GetComponent(typeof(Board)) as Board;
	}

	public void SaveCurrentBoard() {
		PlayerPrefs.SetInt("boardnum", currentBoardIndex);
	}

	public void LoadCurrentBoard() {
	    // Falls back to index 2 when no index has been saved.
	    currentBoardIndex = PlayerPrefs.GetInt("boardnum", 2);
	}

	public int GetBoardIndex () {
		return currentBoardIndex;
	}

	public Board GetCurrentBoard () {
		GameObject boardPrefab = CKResources.Load("Boards/" + boards[currentBoardIndex].boardName) as GameObject;
		return boardPrefab.GetComponent(typeof(Board)) as Board;
	}

	public void SetBoard(int b) {
		currentBoardIndex = b;
	}

	public void IncrementBoard () {
		// Steps forward, wrapping past the end to 0, until it lands on an unlocked board; e.g.
		// with 4 boards, index 3 and board 0 locked, it stops at 1.
		do {
			currentBoardIndex++;
			if (currentBoardIndex >= boards.Length) {
				currentBoardIndex = 0;
			}
		} while (!boards[currentBoardIndex].unlocked);
	}

	public void DecrementBoard () {
		// Same walk backwards, wrapping from 0 to the last index.
		do {
			currentBoardIndex--;
			if (currentBoardIndex < 0) {
				currentBoardIndex = boards.Length - 1;
			}
		} while (!boards[currentBoardIndex].unlocked);
	}

	public void BuyCurrentBoard () {
		boards[currentBoardIndex].owned = true;
		SavePrefabInfo();
	}

	public void UnlockBoard (string boardName) {
		// Acts on every board with that name and also clears hidden.
		for (int i = 0; i < boards.Length; i++) {
			if (boards[i].boardName == boardName) {
				boards[i].unlocked = true;
				boards[i].hidden = false;
			}
		}
		SavePrefabInfo();
	}

	public void SavePrefabInfo () {
		// Each flag is stored as 1 or 0 under the board's name plus "unlocked", "owned" or
		// "hidden".
		for (int i = 0; i < boards.Length; i++) {
			int intToSave = 0;
			if (boards[i].unlocked) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "unlocked", intToSave);

			intToSave = 0;
			if (boards[i].owned) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "owned", intToSave);

			intToSave = 0;
			if (boards[i].hidden) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "hidden", intToSave);
		}
	}
	
	public bool iOwnEmAll() {
		bool iOwnEmAllBool = true;
		for (int i = 0; i < boards.Length; i++) {
			// Hidden boards don't count, and an empty list gives true.
			if (!boards[i].hidden && !boards[i].owned) {
				iOwnEmAllBool = false;
			}
		}
		return iOwnEmAllBool;
	}

	public void UnlockAll () {
		for (int i = 0; i < boards.Length; i++) {
			boards[i].unlocked = true;
			
			int intToSave = 0;
			// Every board becomes unlocked in memory, but 1 is saved only for boards that are not
			// hidden.
			if (boards[i].unlocked && !boards[i].hidden) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "unlocked", intToSave);
		}
	}
	
	public void ResetPrefabInfo () {
		int intToSave;
		
		for (int i = 0; i < boards.Length; i++) {
			// Restores each board's default flags and saves them.
			boards[i].unlocked = boards[i].default_unlocked;
			    
			intToSave = 0;
			if (boards[i].unlocked) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "unlocked", intToSave);

			boards[i].owned = boards[i].default_owned;

			intToSave = 0;
			if (boards[i].owned) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "owned", intToSave);

			boards[i].hidden = boards[i].default_hidden;

			intToSave = 0;
			if (boards[i].hidden) {
				intToSave = 1;
			}
			PlayerPrefs.SetInt (boards[i].boardName + "hidden", intToSave);
		}
	}
	
	public void LoadPrefabInfo () {
		int intIn;
		
		for (int i = 0; i < boards.Length; i++) {
			// With nothing saved, a board loads as unlocked, not owned and not hidden; any nonzero
			// value reads as true.
			intIn = PlayerPrefs.GetInt (boards[i].boardName + "unlocked", 1);
			if (intIn == 0) {
				boards[i].unlocked = false;
			}
			else {
				boards[i].unlocked = true;
			}

			intIn = PlayerPrefs.GetInt (boards[i].boardName + "owned", 0);
			if (intIn == 0) {
				boards[i].owned = false;
			}
			else {
				boards[i].owned = true;
			}

			intIn = PlayerPrefs.GetInt (boards[i].boardName + "hidden", 0);
			if (intIn == 0) {
				boards[i].hidden = false;
			}
			else {
				boards[i].hidden = true;
			}
		}
	}
	
}
