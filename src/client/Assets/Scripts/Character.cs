/*
 * Holds one character's wardrobe and appearance options and saves each clothing item's owned,
 * unlocked and hidden flags to PlayerPrefs as 0 or 1. Each key joins the GameObject name, the
 * category word, the item index and the flag name, so an object named A stores its third shirt's
 * hidden flag under "Ashirt2hidden", and saved values are found again only under the same name.
 * The single-item unlock and unhide methods change one flag and write just that key.
 * SavePrefabInfo writes every flag from memory, LoadPrefabInfo reads them back, and
 * ResetPrefabInfo copies each item's default_ values into memory and storage.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	// The Body.
	public Mesh bodyMesh;
	public Mesh shortsMesh;
	
	// The Wardrobe
	public ClothingItem[] shortsItems;
	public ClothingItem[] shirtItems;
	public ClothingItem[] suitItems;
	
	/// <summary>
	/// Paired by index: CharacterManager reads the face mesh and the texture name with the same
	/// index, so faceTextures must be at least as long as faceMeshes.
	/// </summary>
	public Mesh[] faceMeshes;
	public string[] faceTextures;
	
	public Mesh[] hairMeshes;
	
	public Color[] hairColours;
	
	private void Awake()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
	
	}
	
	/// <summary>
	/// Clears the hidden flag in memory and writes only that key; because the flag was just
	/// cleared, the stored value is always 0.
	/// </summary>
	public void UnhideSuit(int i)
	{
		suitItems[i].hidden = false;
			
			int isHidden = 0;
			if (suitItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"hidden",isHidden);
	}
	public void UnhideShirt(int i)
	{
		shirtItems[i].hidden = false;
			
			int isHidden = 0;
			if (shirtItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"hidden",isHidden);
	}
	
	/// <summary>
	/// Sets one shorts item unlocked and writes 1 under its unlocked key; an index outside the
	/// array throws before anything is written.
	/// </summary>
	public void UnlockShorts(int i)
	{
		shortsItems[i].unlocked = true;
			
			int isUnlocked = 0;
			if (shortsItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"unlocked",isUnlocked);
	}
	
	
	public void UnlockShirt(int i)
	{
		shirtItems[i].unlocked = true;
			
			int isUnlocked = 0;
			if (shirtItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"unlocked",isUnlocked);
	}
	
	// Unlocks one item
	public void UnlockSuit(int i)
	{
		suitItems[i].unlocked = true;
			
			int isUnlocked = 0;
			if (suitItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"unlocked",isUnlocked);
	}
	
	// Unlock them all
	public void UnlockAll()
	{
		
		// Marks every item in all three categories unlocked and writes each unlocked key, leaving
		// owned and hidden untouched; an empty array just skips its loop.
		for(int i = 0; i < shortsItems.Length; i++)
		{
			shortsItems[i].unlocked = true;
			
			int isUnlocked = 0;
			if (shortsItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"unlocked",isUnlocked);
		}
		
		for(int i = 0; i < shirtItems.Length; i++)
		{
			shirtItems[i].unlocked = true;
			
			int isUnlocked = 0;
			if (shirtItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"unlocked",isUnlocked);
		}
		
		for(int i = 0; i < suitItems.Length; i++)
		{
			suitItems[i].unlocked = true;
			
			int isUnlocked = 0;
			if (suitItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"unlocked",isUnlocked);
		}
		
	}
	
	/// <summary>
	/// Restores each item's owned, unlocked and hidden flags from its default_ fields and writes
	/// all three keys, so storage and memory hold the defaults afterwards.
	/// </summary>
	public void ResetPrefabInfo()
	{
		for(int i = 0; i < shortsItems.Length; i++)
		{
			shortsItems[i].owned = shortsItems[i].default_owned;
			
			int isOwned = 0;
			if (shortsItems[i].owned == true) isOwned = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"owned",isOwned);
			
			//----------
			
			shortsItems[i].unlocked = shortsItems[i].default_unlocked;
			
			int isUnlocked = 0;
			if (shortsItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"unlocked",isUnlocked);
			
			//----------
			
			shortsItems[i].hidden = shortsItems[i].default_hidden;
			
			int isHidden = 0;
			if (shortsItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"hidden",isHidden);
		}
		
		for(int i = 0; i < shirtItems.Length; i++)
		{
			shirtItems[i].owned = shirtItems[i].default_owned;
			
			int isOwned = 0;
			if (shirtItems[i].owned == true) isOwned = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"owned",isOwned);
			
			//--------------
			
			shirtItems[i].unlocked = shirtItems[i].default_unlocked;
			
			int isUnlocked = 0;
			if (shirtItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"unlocked",isUnlocked);
			
			//------------
			
			shirtItems[i].hidden = shirtItems[i].default_hidden;
			
			int isHidden = 0;
			if (shirtItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"hidden",isHidden);
		}
		
		for(int i = 0; i < suitItems.Length; i++)
		{
			suitItems[i].owned = suitItems[i].default_owned;
			
			int isOwned = 0;
			if (suitItems[i].owned == true) isOwned = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"owned",isOwned);
			
			//-----
			
			suitItems[i].unlocked = suitItems[i].default_unlocked;
			
			int isUnlocked = 0;
			if (suitItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"unlocked",isUnlocked);
			
			//-------
			
			suitItems[i].hidden = suitItems[i].default_hidden;
			
			int isHidden = 0;
			if (suitItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"hidden",isHidden);
		}
	}
	
	/// <summary>
	/// Returns true when every non-hidden item in the checked categories is owned; hidden items
	/// never count against the result, and empty arrays leave it true.
	/// </summary>
	public bool iOwnEmAll(int Sex)
	{
		bool retValue = true;
		
		// Sex 0 checks suits alone; any other value checks shirts, shorts and suits.
		if (Sex == 0)
		{
			for(int i = 0; i < suitItems.Length; i++)
			{
				if (suitItems[i].hidden == true )
					continue;
					
				if (suitItems[i].owned == false) 
					retValue = false;
			}
		}
		else
		{
			for(int i = 0; i < shirtItems.Length; i++)
			{
				if (shirtItems[i].hidden == true )
					continue;
					
				if (shirtItems[i].owned == false) 
					retValue = false;
			}
			for(int i = 0; i < shortsItems.Length; i++)
			{
				if (shortsItems[i].hidden == true )
					continue;
					
				if (shortsItems[i].owned == false) 
					retValue = false;
			}
			for(int i = 0; i < suitItems.Length; i++)
			{
				if (suitItems[i].hidden == true )
					continue;
					
				if (suitItems[i].owned == false) 
					retValue = false;
			}
		}
		
		
		return retValue;
	}
	
	/// <summary>
	/// Writes all three flags for every item from current memory; CharacterManager's buy and unlock
	/// methods call this after changing a single flag, so one change rewrites the whole character's
	/// keys.
	/// </summary>
	public void SavePrefabInfo()
	{
		for(int i = 0; i < shortsItems.Length; i++)
		{
			int isOwned = 0;
			if (shortsItems[i].owned == true) isOwned = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"owned",isOwned);	
			
			//----------
			
			int isUnlocked = 0;
			if (shortsItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"unlocked",isUnlocked);
			
			//----------
			
			int isHidden = 0;
			if (shortsItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"shorts"+i+"hidden",isHidden);
		}
		
		for(int i = 0; i < shirtItems.Length; i++)
		{
			int isOwned = 0;
			if (shirtItems[i].owned == true) isOwned = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"owned",isOwned);
			
			//--------------
			
			
			int isUnlocked = 0;
			if (shirtItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"unlocked",isUnlocked);
			
			//------------
			
			int isHidden = 0;
			if (shirtItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"shirt"+i+"hidden",isHidden);
		}
		
		for(int i = 0; i < suitItems.Length; i++)
		{
			int isOwned = 0;
			if (suitItems[i].owned == true) isOwned = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"owned",isOwned);
			
			//-----
			
			int isUnlocked = 0;
			if (suitItems[i].unlocked == true) isUnlocked = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"unlocked",isUnlocked);
		
			
			//-------
			
			int isHidden = 0;
			if (suitItems[i].hidden == true) isHidden = 1;
			PlayerPrefs.SetInt(name+"suit"+i+"hidden",isHidden);
		}
	}
	
	
	/// <summary>
	/// Missing keys default to owned 0, unlocked 1 and hidden 0, so with no saved data every item
	/// loads unlocked, not owned and visible, whatever its default_ fields say.
	/// </summary>
	public void LoadPrefabInfo()
	{
		for(int i = 0; i < shortsItems.Length; i++)
		{
			int isOwned = PlayerPrefs.GetInt(name+"shorts"+i+"owned",0);
			// Any nonzero stored value counts as true, so a stored 2 also loads as owned.
			if (isOwned == 0) shortsItems[i].owned =  false;
			else shortsItems[i].owned = true;
			
			//----------
			
			int isUnlocked = PlayerPrefs.GetInt(name+"shorts"+i+"unlocked",1);
			if (isUnlocked == 0) shortsItems[i].unlocked =  false;
			else shortsItems[i].unlocked = true;
			
			//----------
			
			int isHidden = PlayerPrefs.GetInt(name+"shorts"+i+"hidden",0);
			if (isHidden == 0) shortsItems[i].hidden =  false;
			else shortsItems[i].hidden = true;
		}
		
		for(int i = 0; i < shirtItems.Length; i++)
		{
			int isOwned = PlayerPrefs.GetInt(name+"shirt"+i+"owned",0);
			if (isOwned == 0) shirtItems[i].owned =  false;
			else shirtItems[i].owned = true;
			//--------------
			
			
			int isUnlocked = PlayerPrefs.GetInt(name+"shirt"+i+"unlocked",1);
			if (isUnlocked == 0) shirtItems[i].unlocked =  false;
			else shirtItems[i].unlocked = true;
			
			//------------
			
			int isHidden = PlayerPrefs.GetInt(name+"shirt"+i+"hidden",0);
			if (isHidden == 0) shirtItems[i].hidden =  false;
			else shirtItems[i].hidden = true;
		}
		
		for(int i = 0; i < suitItems.Length; i++)
		{
			int isOwned = PlayerPrefs.GetInt(name+"suit"+i+"owned",0);
			if (isOwned == 0) suitItems[i].owned =  false;
			else suitItems[i].owned = true;
			//-----
			
			int isUnlocked = PlayerPrefs.GetInt(name+"suit"+i+"unlocked",1);
			if (isUnlocked == 0) suitItems[i].unlocked =  false;
			else suitItems[i].unlocked = true;
			
			//-------
			
			int isHidden = PlayerPrefs.GetInt(name+"suit"+i+"hidden",0);
			if (isHidden == 0) suitItems[i].hidden =  false;
			else suitItems[i].hidden = true;
		}
	}
}
