/*
 * Tracks the player's chosen look as indexes into the characters array and into that character's
 * clothing, face, hair and hair colour arrays, and turns them into a CharacterData for rendering.
 * Awake loads every character's item flags; LoadCharacter reads the saved indexes and flags and
 * clamps them through ValidateSettings; SaveCharacter writes them back under fixed PlayerPrefs
 * keys. The suit selection methods clear wearingShorts and the shorts and shirt methods set it.
 * Each selection that lands on an owned item records it as last owned, so the ResetLastOwned
 * methods can return to it.
 */
using System;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	/// <summary>
	/// Each entry's arrays set the valid ranges for the current indexes.
	/// </summary>
	public Character[] characters;
	
	/// <summary>
	/// True picks the shirt plus shorts outfit and false picks the suit when GetCurrentCharacter
	/// builds the look.
	/// </summary>
	public  bool wearingShorts=false;
	public  bool goofy = false;
	public  bool santa = false;
	
	// Last owned Items
	private int lastOwnedSuit;
	/// <summary>
	/// Each starts at 0 and changes only when a selection or LoadCharacter finds the selected item
	/// owned.
	/// </summary>
	private int lastOwnedShorts;
	private int lastOwnedShirt;
	
	// Distinct Choices
	private int currentCharacter;
	private int currentShorts;
	private int currentShirt;
	private int currentSuit;
	private int currentFace;
	private int currentHair;
	private int currentHairColour;
	
	/// <summary>
	/// Loads every character's item flags when the component wakes, so the owned and unlocked
	/// checks made later see saved values.
	/// </summary>
	private void Awake()
	{
		for(int i = 0; i < characters.Length; i++)
			characters[i].LoadPrefabInfo();
	}
	
	// Update is called once per frame
	private void Update()
	{
		
	}
	
	/// <summary>
	/// Builds a random look that ignores the current selection. Random.Range with int bounds
	/// excludes the upper bound, so Range(0,2) yields 0 or 1. A 0 gives a suit and no shorts, and a
	/// 1 gives a shirt with shorts. Locked, hidden and unowned items can all be picked. Frontend
	/// switches the texture folder from rider/ to riderfe/.
	/// </summary>
	public CharacterData GetRandomCharacter(bool Frontend)
	{
		int cN = UnityEngine.Random.Range(0,characters.Length);
		int so = UnityEngine.Random.Range(0,2);
		
		string path = "rider/";
		if (Frontend)
			path = "riderfe/";
		
		// CharacterData is used without new, so every field must be assigned on every path before
		// it is returned; a new field has to be set in both branches.
		CharacterData cD;
		
		cD.bodyMesh = characters[cN].bodyMesh;
		if (so == 0)
		{
			cD.bodyTexture = (Texture2D)CKResources.Load(path+characters[cN].suitItems[UnityEngine.Random.Range(0,characters[cN].suitItems.Length)].texture);
			cD.shortsMesh = null;
			cD.shortsTexture = null;
		}
		else
		{
			cD.bodyTexture = (Texture2D)CKResources.Load(path+characters[cN].shirtItems[UnityEngine.Random.Range(0,characters[cN].shirtItems.Length)].texture);
			cD.shortsMesh = characters[cN].shortsMesh;
			cD.shortsTexture = (Texture2D)CKResources.Load(path+characters[cN].shortsItems[UnityEngine.Random.Range(0,characters[cN].shortsItems.Length)].texture);
		}
		
		// One index picks both the face mesh and its texture name.
		int face = UnityEngine.Random.Range(0,characters[cN].faceMeshes.Length);
		cD.faceMesh = characters[cN].faceMeshes[face];
		cD.faceTexture = (Texture2D)CKResources.Load(path+characters[cN].faceTextures[face]);
		
		cD.hairMesh = characters[cN].hairMeshes[UnityEngine.Random.Range(0,characters[cN].hairMeshes.Length)];
		cD.hairColour = characters[cN].hairColours[UnityEngine.Random.Range(0,characters[cN].hairColours.Length)];
		
		
		int isGoofy = UnityEngine.Random.Range(0,2);
		
		if (isGoofy == 0)
			cD.goofy = false;
		else
			cD.goofy = true;
		return cD;
	}
	
	/// <summary>
	/// Assumes every current index is within its array, as ValidateSettings leaves them.
	/// </summary>
	public CharacterData GetCurrentCharacter(bool Frontend)
	{
		string path = "rider/";
		if (Frontend)
			path = "riderfe/";
		
		CharacterData cD;
		
		cD.bodyMesh = characters[currentCharacter].bodyMesh;
		// The santa flag or 25 December overrides the outfit and hair. The body texture name
		// depends only on whether currentCharacter is 0, shorts are cleared, and hair uses mesh 6,
		// so each character needs at least seven hair meshes. Face and goofy still come from the
		// selection.
		if (santa || IsChristmas())
		{
			string santaTexture = ((currentCharacter==0)?"woman_santa":"man_santa");
			cD.bodyTexture = (Texture2D)CKResources.Load(path+santaTexture);
			cD.shortsMesh = null;
			cD.shortsTexture = null;
			
			cD.hairMesh = characters[currentCharacter].hairMeshes[6];
			cD.hairColour = new Color(128f,128f,128f,255f);
		}
		else
		{
			if(wearingShorts)
			{
				cD.bodyTexture = (Texture2D)CKResources.Load(path+characters[currentCharacter].shirtItems[currentShirt].texture);
				cD.shortsMesh = characters[currentCharacter].shortsMesh;
				cD.shortsTexture = (Texture2D)CKResources.Load(path+characters[currentCharacter].shortsItems[currentShorts].texture);
			}
			else
			{
				cD.bodyTexture = (Texture2D)CKResources.Load(path+characters[currentCharacter].suitItems[currentSuit].texture);
				cD.shortsMesh = null;
				cD.shortsTexture = null;
			}
			
			cD.hairMesh = characters[currentCharacter].hairMeshes[currentHair];
			cD.hairColour = characters[currentCharacter].hairColours[currentHairColour];
		}
		
		cD.faceMesh = characters[currentCharacter].faceMeshes[currentFace];
		cD.faceTexture = (Texture2D)CKResources.Load(path+characters[currentCharacter].faceTextures[currentFace]);
		
		cD.goofy = goofy;		
		
		return cD;
	}
	
	/// <summary>
	/// Writes the indexes and the three flags as 0 or 1 under fixed keys shared by all characters;
	/// item flags are saved separately by Character.
	/// </summary>
	public void SaveCharacter()
	{
		PlayerPrefs.SetInt("currentCharacter",currentCharacter);
		PlayerPrefs.SetInt("currentShorts",currentShorts);
		PlayerPrefs.SetInt("currentShirt",currentShirt);
		PlayerPrefs.SetInt("currentSuit",currentSuit);
		PlayerPrefs.SetInt("currentFace",currentFace);
		PlayerPrefs.SetInt("currentHair",currentHair);
		PlayerPrefs.SetInt("currentHairColour",currentHairColour);
		
		if (wearingShorts) PlayerPrefs.SetInt("wearingShorts",1);
		else PlayerPrefs.SetInt("wearingShorts",0);
		
		if (goofy) PlayerPrefs.SetInt("goofy",1);
		else PlayerPrefs.SetInt("goofy",0);	
		
		if (santa) PlayerPrefs.SetInt("santa",1);
		else PlayerPrefs.SetInt("santa",0);	
	}
	
	/// <summary>
	/// Missing keys load as index 0 and false flags.
	/// </summary>
	public void LoadCharacter()
	{
		 currentCharacter = PlayerPrefs.GetInt("currentCharacter",0);
		 currentShorts = PlayerPrefs.GetInt("currentShorts",0);
		 currentShirt = PlayerPrefs.GetInt("currentShirt",0);
		 currentSuit = PlayerPrefs.GetInt("currentSuit",0);
		
		 currentFace = PlayerPrefs.GetInt("currentFace",0);
		 currentHair = PlayerPrefs.GetInt("currentHair",0);
		 currentHairColour = PlayerPrefs.GetInt("currentHairColour",0);
		
		 int isWearingShorts = PlayerPrefs.GetInt("wearingShorts",0);
		 int isGoofy = PlayerPrefs.GetInt("goofy",0);
		 int isSanta = PlayerPrefs.GetInt("santa",0);
		
		// Runs before any array lookup below, so an out-of-range saved index is reset to 0 instead
		// of throwing; a false result is only logged, and only in debug builds.
		if (!ValidateSettings())
		{
			if (Debug.isDebugBuild)
              Debug.Log("Some character settings were invalid.");
		}
		
		if (isWearingShorts==0) wearingShorts = false;
		else wearingShorts = true;
		
		if (isGoofy==0) goofy = false;
		else goofy = true;	
		
		if (isSanta==0) santa = false;
		else santa = true;	
		
		// If a saved item isn't owned, its lastOwned index stays as it was, which is 0 on a fresh
		// component.
		if (characters[currentCharacter].suitItems[currentSuit].owned)
			lastOwnedSuit = currentSuit;
	
		if (characters[currentCharacter].shortsItems[currentShorts].owned)
			lastOwnedShorts = currentShorts;
	
		if (characters[currentCharacter].shirtItems[currentShirt].owned)
			lastOwnedShirt = currentShirt;
	}
	
	
	/// <summary>
	/// Changes only the character; the clothing, face and hair indexes are kept and aren't checked
	/// against the new character's arrays.
	/// </summary>
	public void SetCurrentCharacter(int index)
	{
		currentCharacter = index;
	}
	
	/// <summary>
	/// Resets every index to 0 and selects the suit, but reloads goofy and santa from PlayerPrefs
	/// so those saved flags survive. It doesn't update the lastOwned indexes.
	/// </summary>
	public void SetDefaultCharacter(int index)
	{
		currentCharacter = index;
		currentShorts = 0;
		currentShirt = 0;
		currentSuit = 0;
		currentFace = 0;
		currentHair = 0;
		currentHairColour = 0;
		
		wearingShorts = false;
		
		int isGoofy = PlayerPrefs.GetInt("goofy",0);
		if (isGoofy==0) goofy = false;
		else goofy = true;
		
		int isSanta = PlayerPrefs.GetInt("santa",0);
		if (isSanta==0) santa = false;
		else santa = true;	
	}
	
	/// <summary>
	/// Cycles forward and wraps to 0 past the last face; DecrementFaces wraps from 0 to the last
	/// index, and the hair and hair colour pairs work the same way.
	/// </summary>
	public void IncrementFaces()
	{
		currentFace++;
		
		if (currentFace >= characters[currentCharacter].faceMeshes.Length)
			currentFace = 0;
	}
	
	/// <summary>
	/// Indexes at or above the face count fall back to 0; SetHair and SetHairColour clamp the same
	/// way.
	/// </summary>
	public void SetFace(int f)
	{
		currentFace = f;
		
		if (currentFace >= characters[currentCharacter].faceMeshes.Length)
			currentFace = 0;
	}
	
	public void SetHair(int f)
	{
		currentHair = f;
		
		if (currentHair >= characters[currentCharacter].hairMeshes.Length)
			currentHair = 0;
	}
	
	public void DecrementFaces()
	{
		currentFace--;
		
		if (currentFace < 0)
			currentFace = characters[currentCharacter].faceMeshes.Length - 1;
	}
	
	public void IncrementHair()
	{
		currentHair++;
		if (currentHair >= characters[currentCharacter].hairMeshes.Length)
			currentHair = 0;
	}
	
	public void DecrementHair()
	{
		currentHair--;
		if (currentHair < 0)
			currentHair = characters[currentCharacter].hairMeshes.Length-1;
	}
	
	public void IncrementHairColour()
	{
		currentHairColour++;
		if (currentHairColour >= characters[currentCharacter].hairColours.Length)
			currentHairColour = 0;
	}
	
	public void SetHairColour(int f)
	{
		currentHairColour = f;
		if (currentHairColour >= characters[currentCharacter].hairColours.Length)
			currentHairColour = 0;
	}
	
	public void DecrementHairColour()
	{
		currentHairColour--;
		if (currentHairColour < 0)
			currentHairColour = characters[currentCharacter].hairColours.Length-1;
	}
	/// <summary>
	/// An index at or past the end falls back to suit 0; the suit is recorded as last owned if
	/// owned, and the suit outfit is selected.
	/// </summary>
	public void SetSuit(int suit)
	{
		if (suit >= characters[currentCharacter].suitItems.Length)
			currentSuit = 0;
		else
			currentSuit = suit;
		if (characters[currentCharacter].suitItems[currentSuit].owned)
			lastOwnedSuit = currentSuit;
		
		wearingShorts = false;
	}
	
	/// <summary>
	/// Steps forward with wraparound until it reaches an unlocked suit. For example, with 4 suits,
	/// current 3 and suit 0 locked, it goes 3 to 0, skips 0 and stops at 1. At least one suit must
	/// be unlocked for the loop to end; if the current suit is the only unlocked one, it comes back
	/// to it.
	/// </summary>
	public void IncrementSuits()
	{
		do
		{
			currentSuit++;
			if (currentSuit >= characters[currentCharacter].suitItems.Length)
				currentSuit = 0;
		}
		while(characters[currentCharacter].suitItems[currentSuit].unlocked == false);
		
		if (characters[currentCharacter].suitItems[currentSuit].owned)
			lastOwnedSuit = currentSuit;
		
		wearingShorts = false;
	}
	
	/// <summary>
	/// Same walk as IncrementSuits but backward, wrapping from 0 to the last suit.
	/// </summary>
	public void DecrementSuits()
	{
		do
		{
			currentSuit--;
			if (currentSuit < 0)
				currentSuit = characters[currentCharacter].suitItems.Length-1;
		}
		while(characters[currentCharacter].suitItems[currentSuit].unlocked == false);
		
		if (characters[currentCharacter].suitItems[currentSuit].owned)
			lastOwnedSuit = currentSuit;
		
		wearingShorts = false;
	}
	
	/// <summary>
	/// Indexes below 0 or past the end fall back to 0; ownership is recorded for each item
	/// separately, and the shirt plus shorts outfit is selected.
	/// </summary>
	public void SetShortsShirts(int shorts, int shirt)
	{
		if (shorts >= characters[currentCharacter].shortsItems.Length || shorts < 0)
			currentShorts = 0;
		else
			currentShorts = shorts;
		
		if (characters[currentCharacter].shortsItems[currentShorts].owned)
			lastOwnedShorts = currentShorts;
		
		if (shirt >= characters[currentCharacter].shirtItems.Length || shirt < 0)
			currentShirt = 0;
		else
			currentShirt = shirt;
		
		if (characters[currentCharacter].shirtItems[currentShirt].owned)
			lastOwnedShirt = currentShirt;
		
		
		wearingShorts = true;
	}
	public void SetShorts(int shorts)
	{
		if (shorts >= characters[currentCharacter].shortsItems.Length || shorts < 0)
			currentShorts = 0;
		else
			currentShorts = shorts;
		
		if (characters[currentCharacter].shortsItems[currentShorts].owned)
			lastOwnedShorts = currentShorts;
		
		wearingShorts = true;
	}
	
	/// <summary>
	/// Same unlocked-only walk as the suit methods, over shorts, and it selects the shirt plus
	/// shorts outfit; the shirt versions below match.
	/// </summary>
	public void IncrementShorts()
	{
		do
		{
			currentShorts++;
			if (currentShorts >= characters[currentCharacter].shortsItems.Length)
				currentShorts = 0;
		}
		while(characters[currentCharacter].shortsItems[currentShorts].unlocked == false);
		
		if (characters[currentCharacter].shortsItems[currentShorts].owned)
			lastOwnedShorts = currentShorts;
		
		wearingShorts = true;
	}
	
	public void DecrementShorts()
	{
		do
		{
			currentShorts--;
			if (currentShorts < 0)
				currentShorts = characters[currentCharacter].shortsItems.Length-1;
		}
		while(characters[currentCharacter].shortsItems[currentShorts].unlocked == false);
		
		if (characters[currentCharacter].shortsItems[currentShorts].owned)
			lastOwnedShorts = currentShorts;
		
		wearingShorts = true;
	}
	
	public void SetShirt(int shirt)
	{
		if (shirt >= characters[currentCharacter].shirtItems.Length || shirt < 0)
			currentShirt = 0;
		else
			currentShirt = shirt;
		
		if (characters[currentCharacter].shirtItems[currentShirt].owned)
			lastOwnedShirt = currentShirt;
		
		wearingShorts = true;
	}
	
	public void IncrementShirts()
	{
		do
		{
			currentShirt++;
			if (currentShirt >= characters[currentCharacter].shirtItems.Length)
				currentShirt = 0;
		}
		while(characters[currentCharacter].shirtItems[currentShirt].unlocked == false);
		
		if (characters[currentCharacter].shirtItems[currentShirt].owned)
			lastOwnedShirt = currentShirt;
		
		wearingShorts = true;
	}
	
	public void DecrementShirts()
	{
		do
		{
			currentShirt--;
			if (currentShirt < 0)
				currentShirt = characters[currentCharacter].shirtItems.Length-1;
		}
		while(characters[currentCharacter].shirtItems[currentShirt].unlocked == false);
		
		if (characters[currentCharacter].shirtItems[currentShirt].owned)
			lastOwnedShirt = currentShirt;
		
		wearingShorts = true;
	}
	
	/// <summary>
	/// Marks the selected suit owned and rewrites all of that character's item flags through
	/// SavePrefabInfo; no unlock or hidden check is made.
	/// </summary>
	public void BuyCurrentSuit()
	{
		characters[currentCharacter].suitItems[currentSuit].owned = true;
		characters[currentCharacter].SavePrefabInfo();
	}
	public void BuyCurrentShorts()
	{
		characters[currentCharacter].shortsItems[currentShorts].owned = true;
		characters[currentCharacter].SavePrefabInfo();
	}
	public void BuyCurrentShirt()
	{
		characters[currentCharacter].shirtItems[currentShirt].owned = true;
		characters[currentCharacter].SavePrefabInfo();
	}
	
	/// <summary>
	/// Out-of-range character or item indexes are ignored with no message; valid ones set unlocked
	/// and save the character's flags.
	/// </summary>
	public void UnlockSuit(int characterIndex, int suitIndex)
	{
		if (characterIndex >= 0 && characterIndex < characters.Length && suitIndex >= 0 && suitIndex < characters[characterIndex].suitItems.Length)
		{
			characters[characterIndex].suitItems[suitIndex].unlocked = true;
			characters[characterIndex].SavePrefabInfo();
		}
	}

	public void UnlockShorts(int characterIndex, int shortsIndex)
	{
		if (characterIndex >= 0 && characterIndex < characters.Length && shortsIndex >= 0 && shortsIndex < characters[characterIndex].shortsItems.Length)
		{
			characters[characterIndex].shortsItems[shortsIndex].unlocked = true;
			characters[characterIndex].SavePrefabInfo();
		}
	}
	
	public void UnlockShirt(int characterIndex, int shirtIndex)
	{
		if (characterIndex >= 0 && characterIndex < characters.Length && shirtIndex >= 0 && shirtIndex < characters[characterIndex].shirtItems.Length)
		{
			characters[characterIndex].shirtItems[shirtIndex].unlocked = true;
			characters[characterIndex].SavePrefabInfo();
		}
	}
	
	public ClothingItem GetCurrentSuit()
	{
		return(characters[currentCharacter].suitItems[currentSuit]);
	}
	public ClothingItem GetCurrentShorts()
	{
		return(characters[currentCharacter].shortsItems[currentShorts]);
	}
	public ClothingItem GetCurrentShirt()
	{
		return(characters[currentCharacter].shirtItems[currentShirt]);
	}
	
	/// <summary>
	/// Moves the selection back to the last owned item and leaves wearingShorts unchanged.
	/// </summary>
	public void ResetLastOwnedSuit()
	{
		currentSuit = lastOwnedSuit;
	}
	public void ResetLastOwnedShorts()
	{
		currentShorts = lastOwnedShorts;
	}
	
	public void ResetLastOwnedShirt()
	{
		currentShirt = lastOwnedShirt;
	}
	
	public void ResetLastOwned()
	{
		currentSuit = lastOwnedSuit;
		currentShorts = lastOwnedShorts;
		currentShirt = lastOwnedShirt;
	}
	
	/// <summary>
	/// Resets each out-of-range index to 0 and returns false if any was reset. The character index
	/// is checked first because every later check reads that character's arrays.
	/// </summary>
	public bool ValidateSettings()
	{
			bool retVal = true;
			if (currentCharacter < 0 || currentCharacter >= characters.Length)
			{
				currentCharacter = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid character. Setting to default.");
				
				retVal = false;
			}
			
			// A Unity object reference tests false when unassigned or destroyed; the method then
			// returns false before checking the other indexes.
			if (!characters[currentCharacter])
			{
				if (Debug.isDebugBuild)
               		 Debug.Log("Character is missing.");
				return(false);
			}
			
			if (currentShorts < 0 || currentShorts >= characters[currentCharacter].shortsItems.Length)
			{
				currentShorts = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid shorts. Setting to default.");
			
				retVal = false;
			}
			
			if (currentShirt < 0 || currentShirt >= characters[currentCharacter].shirtItems.Length)
			{
				currentShirt = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid shirt. Setting to default.");
				
				retVal = false;
			}
			
			if ( currentSuit < 0 || currentSuit >= characters[currentCharacter].suitItems.Length)
			{
				currentSuit = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid suit. Setting to default.");
				
				retVal = false;
			}
			
			// The face index must fit both faceMeshes and faceTextures, since GetCurrentCharacter
			// reads both with it.
			if (currentFace < 0 || currentFace >= characters[currentCharacter].faceMeshes.Length
				|| currentFace >= characters[currentCharacter].faceTextures.Length)
			{
				currentFace = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid face. Setting to default.");
				
				retVal = false;
			}
			
			if (currentHair < 0 || currentHair >= characters[currentCharacter].hairMeshes.Length)
			{
				currentHair = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid hair. Setting to default.");
				
				retVal = false;
			}
			if (currentHairColour < 0 || currentHairColour >= characters[currentCharacter].hairColours.Length)
			{
				currentHairColour = 0;
				if (Debug.isDebugBuild)
                	Debug.Log("Invalid hair colour. Setting to default.");
				
				retVal = false;
			}			
		
		return(retVal);
	}
	
	/// <summary>
	/// True only on 25 December by the device's local clock.
	/// </summary>
	private bool IsChristmas()
	{
		var dT = DateTime.Now;
		if (dT.Month == 12)
		{
			var dTT = DateTime.Now;
			if (dTT.Day == 25)
				return(true);
		}
		
		return(false);
	}
}
