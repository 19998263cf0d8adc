/*
 * Holds the clothing and surfboard catalogues as ShopItem arrays that are set on the component in
 * the Inspector, and loads their textures on demand. LoadAllClothing and LoadAllBoards fill each
 * entry's _texture and set _loaded, using a resource folder picked by screen width and the entry's
 * _textureName. The getters pick an array by sex (0 gives the FeMale_* arrays, any other value
 * gives the Male_* arrays) and by an EM_DressUp_Type value cast to int, then index it by item
 * number. Texture getters fall back to ErrorTex._texture for bad indices or unmatched types, and
 * GetTop and GetBoard also fall back for entries not loaded. DestroyAll clears the loaded state of
 * every entry.
 */
using UnityEngine;

public class Clothing2d : MonoBehaviour {
		
	/// <summary>
	/// The array index is the item number every getter takes, so reordering entries in the
	/// Inspector changes which item a stored number refers to.
	/// </summary>
	public ShopItem [] FeMale_Bikini;
	public ShopItem [] FeMale_Suits;
	public ShopItem [] FeMale_Shorts;
	public ShopItem [] Male_Tops;
	public ShopItem [] Male_Suits;
	public ShopItem [] Male_Shorts;
	
	/// <summary>
	/// Fallback entry; only its _texture is read, and it is returned whenever a lookup cannot
	/// produce a usable texture.
	/// </summary>
	public ShopItem ErrorTex;
	
	public ShopItem [] Boards;
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Loads only the three arrays for the given sex, so the other sex's textures stay as they were
	/// until it is loaded too.
	/// </summary>
	public void LoadAllClothing(int sex){
		
		LoadTops(sex);
		LoadShorts(sex);
		LoadSuits(sex);
	}
	
	public void LoadAllBoards(){
		LoadBoards();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Unlike the texture getters there is no range check here, so an item outside the array throws
	/// IndexOutOfRangeException; for example sex 1 with item 2 reads Male_Tops[2].
	/// </summary>
	public int GetTopAnimationRigNumber(int sex, int item){
		if(sex == 0){
			return FeMale_Bikini[item]._animantionRigNumber;
		}
		return Male_Tops[item]._animantionRigNumber;
	}
	
	public int GetSuitAnimationRigNumber(int sex, int item){
		if(sex == 0){
			return FeMale_Suits[item]._animantionRigNumber;
		}
		return Male_Suits[item]._animantionRigNumber;
		
	}
	
	public int GetShortAnimationRigNumber(int sex, int item){
		if(sex == 0){
			return FeMale_Shorts[item]._animantionRigNumber;
		}
		return Male_Shorts[item]._animantionRigNumber;
	}
	
	public int GetBoardAnimationRigNumber(int item){
		return Boards[item]._animantionRigNumber;
	}
	public int GetNumBoards(){
		return Boards.Length;
	}
	/// <summary>
	/// Falls through to 0 when typ matches none of TOP, SUIT or SHORTS, so callers iterating by
	/// this count simply see an empty category.
	/// </summary>
	public int GetNumItems(int sex, int typ){
		
		if(sex == 0){
			if(typ == (int)EM_DressUp_Type.TOP){
			return FeMale_Bikini.Length;}
			
			if(typ == (int)EM_DressUp_Type.SUIT){
			return FeMale_Suits.Length;}
			
			if(typ == (int)EM_DressUp_Type.SHORTS){
			return FeMale_Shorts.Length;}
			
			}
		else{
			if(typ == (int)EM_DressUp_Type.TOP){
			return Male_Tops.Length;}
			
			if(typ == (int)EM_DressUp_Type.SUIT){
			return Male_Suits.Length;}
			
			if(typ == (int)EM_DressUp_Type.SHORTS){
			return Male_Shorts.Length;}
		}
		return 0;
	}
	
	/// <summary>
	/// Section label for the category; only the TOP label differs by sex, and an unmatched typ
	/// yields "Error".
	/// </summary>
	public string GetName(int sex, int typ){
		
		if(sex == 0){
			if(typ == (int)EM_DressUp_Type.TOP){
			return "Bikinis";}
			
			if(typ == (int)EM_DressUp_Type.SUIT){
			return "WetSuits";}
			
			if(typ == (int)EM_DressUp_Type.SHORTS){
			return "Shorts";}
			
			}
		else{
			if(typ == (int)EM_DressUp_Type.TOP){
			return "Tops";}
			
			if(typ == (int)EM_DressUp_Type.SUIT){
			return "WetSuits";}
			
			if(typ == (int)EM_DressUp_Type.SHORTS){
			return "Shorts";}
		}
		return "Error";
	}
	
	/// <summary>
	/// Both sex branches call the same helpers with sex passed on, and each helper branches on sex
	/// again; an unmatched typ ends at ErrorTex.
	/// </summary>
	public Texture GetTexture (int sex, int typ, int num){
		
		
		if(sex == 0){
			if(typ == (int)EM_DressUp_Type.TOP){
			return GetTop(sex, num);}
			
			if(typ == (int)EM_DressUp_Type.SUIT){
			return GetSuit(sex, num);}
			
			if(typ == (int)EM_DressUp_Type.SHORTS){
			return GetShort(sex, num);}
			
			}
		else{
			if(typ == (int)EM_DressUp_Type.TOP){
			return GetTop(sex, num);}
			
			if(typ == (int)EM_DressUp_Type.SUIT){
			return GetSuit(sex, num);}
			
			if(typ == (int)EM_DressUp_Type.SHORTS){
			return GetShort(sex, num);}
		}
		

		
	
		return ErrorTex._texture;
		
	}
	/// <summary>
	/// Two failure cases both return ErrorTex: an index outside 0..Length-1 (e.g. num 4 with four
	/// boards), which also logs in debug builds, and a valid index whose load failed or was cleared
	/// by DestroyAll.
	/// </summary>
	public Texture GetBoard(int num){
		
		if(num >= Boards.Length || num < 0){
			if (Debug.isDebugBuild){
				Debug.Log("Clothing number out of range!");
			}
			return ErrorTex._texture;
		}
		
		if(!Boards[ num ]._loaded){
			return ErrorTex._texture;
		}
		
		return Boards[ num ]._texture;
		
	}
	
	/// <summary>
	/// Range check first, then the _loaded check, so before LoadTops has run for this sex every
	/// valid index returns ErrorTex.
	/// </summary>
	public Texture GetTop (int sex, int num){
		
		if(sex == 0){
			if(num >= FeMale_Bikini.Length || num < 0){
				if (Debug.isDebugBuild){
					Debug.Log("Clothing number out of range!");
				}
				return ErrorTex._texture;
			}
			
			if(!FeMale_Bikini[ num ]._loaded){
				return ErrorTex._texture;
			}
			return FeMale_Bikini[ num ]._texture;
		}
		else{
			if(num >= Male_Tops.Length || num < 0){
				if (Debug.isDebugBuild){
					Debug.Log("Clothing number out of range!");
				}
				return ErrorTex._texture;
			}
			if(!Male_Tops[ num ]._loaded){
				return ErrorTex._texture;
			}
			return Male_Tops[ num ]._texture;
		}	
	}
	
	/// <summary>
	/// Checks only the range and returns whatever _texture holds for an in-range index, whatever
	/// _loaded says.
	/// </summary>
	public Texture GetSuit (int sex, int num){
		
		
	
		if(sex == 0){
			if(num >= FeMale_Suits.Length || num < 0){
				if (Debug.isDebugBuild){
					Debug.Log("Clothing number out of range!");
				}
				return ErrorTex._texture;
			}
			return FeMale_Suits[ num ]._texture;
		}
		else{
			if(num >= Male_Suits.Length || num < 0){
				if (Debug.isDebugBuild){
					Debug.Log("Clothing number out of range!");
				}
				return ErrorTex._texture;
			}
			return Male_Suits[ num ]._texture;
		}	
	}
	
	/// <summary>
	/// Same shape as GetSuit: range check only, then the stored _texture for an in-range index.
	/// </summary>
	public Texture GetShort (int sex, int num){
		
		
		if(sex == 0){
			if(num >= FeMale_Shorts.Length || num < 0){
				if (Debug.isDebugBuild){
					Debug.Log("Clothing number out of range!");
				}
				return ErrorTex._texture;
			}
			return FeMale_Shorts[ num ]._texture;
		}
		else{
			if(num >= Male_Shorts.Length || num < 0){
				if (Debug.isDebugBuild){
					Debug.Log("Clothing number out of range!");
				}
				return ErrorTex._texture;
			}
			return Male_Shorts[ num ]._texture;
		}	
	}
	
	private void Init(){
	}
	
	/// <summary>
	/// Only entries flagged as loaded are touched; each loses its texture reference and flag, so
	/// GetTop and GetBoard return ErrorTex for them until the matching Load method runs again.
	/// </summary>
	public void DestroyAll(){
		for( int i = 0;i < FeMale_Bikini.Length; i++ ){
			if(FeMale_Bikini[ i ]._loaded){
				FeMale_Bikini[ i ]._loaded = false;
				FeMale_Bikini[ i ]._texture = null;
			}
		}
		for( int i = 0;i < FeMale_Suits.Length; i++ ){
			if(FeMale_Suits[ i ]._loaded){
				FeMale_Suits[ i ]._loaded = false;
				FeMale_Suits[ i ]._texture = null;
			}
		}
		for( int i = 0;i < FeMale_Shorts.Length; i++ ){
			if(FeMale_Shorts[ i ]._loaded){
				FeMale_Shorts[ i ]._loaded = false;
				FeMale_Shorts[ i ]._texture = null;
			}
		}
		
		for( int i = 0;i < Male_Tops.Length; i++ ){
			if(Male_Tops[ i ]._loaded){
				Male_Tops[ i ]._loaded = false;
				Male_Tops[ i ]._texture = null;
			}
		}
		for( int i = 0;i < Male_Suits.Length; i++ ){
			if(Male_Suits[ i ]._loaded){
				Male_Suits[ i ]._loaded = false;
				Male_Suits[ i ]._texture = null;
			}
		}
		for( int i = 0;i < Male_Shorts.Length; i++ ){
			if(Male_Shorts[ i ]._loaded){
				Male_Shorts[ i ]._loaded = false;
				Male_Shorts[ i ]._texture = null;
			}
		}
		for( int i = 0;i < Boards.Length; i++ ){
			if(Boards[ i ]._loaded){
				Boards[ i ]._loaded = false;
				Boards[ i ]._texture = null;
			}
		}

	}
	
	/// <summary>
	/// Each entry's path is a folder chosen by screen width plus its _textureName; a successful
	/// load stores the texture and sets _loaded, and a failed one leaves the entry's previous
	/// _texture and _loaded untouched and logs in debug builds.
	/// </summary>
	private void LoadTops(int sex){
		Texture2D text;
		
		if(sex == 0){
			//--Load FeMale Tops
			for(int i = 0; i < FeMale_Bikini.Length; i++ ){
				
				// Screen width picks the asset set: at 640 px wide the path is
				// "clothing/female/bikini/" plus the name, and at 1024 px it is
				// "clothing/femaleipad/bikini/" plus the name.
				if(Screen.width < 700)
				{
					text = (Texture2D) CKResources.Load(
							"clothing/female/bikini/" + FeMale_Bikini[i]._textureName);
				} else {
					text = (Texture2D) CKResources.Load(
							"clothing/femaleipad/bikini/" + FeMale_Bikini[i]._textureName);
				}
				// Unity's implicit bool on a UnityEngine.Object is false for null or destroyed
				// objects, so only a real texture marks the entry loaded.
				if(text){
					FeMale_Bikini[ i ]._texture = text;
					FeMale_Bikini[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + FeMale_Bikini[i]._name);
					}
				}
			}
		}
		else{//--Male
			for(int i = 0; i < Male_Tops.Length; i++ ){
				if(Screen.width < 700)
				{
				text = (Texture2D) CKResources.Load(
							"clothing/male/tops/" + Male_Tops[i]._textureName);
				} else {
				text = (Texture2D) CKResources.Load(
							"clothing/maleipad/tops/" + Male_Tops[i]._textureName);
				}
				if(text){
					Male_Tops[ i ]._texture = text;
					Male_Tops[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + Male_Tops[i]._name);
					}
				}
			}		
		}
	}
	/// <summary>
	/// Same load pattern as LoadTops, reading from the "suits" subfolder of the width-selected
	/// female or male folder.
	/// </summary>
	private void LoadSuits(int sex){
		Texture2D text;
		if(sex == 0){
		//--Load Suits
			for(int i = 0; i < FeMale_Suits.Length; i++ ){
				if(Screen.width < 700)
				{
					text = (Texture2D) CKResources.Load(
							"clothing/female/suits/" + FeMale_Suits[ i ]._textureName);
				} else {
					text = (Texture2D) CKResources.Load(
							"clothing/femaleipad/suits/" + FeMale_Suits[ i ]._textureName);
				}
				if(text){
					FeMale_Suits[ i ]._texture = text;
					FeMale_Suits[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + FeMale_Suits[i]._name);
				}
			}
		}
		}
		else{//--Male
			for(int i = 0; i < Male_Suits.Length; i++ ){
				if(Screen.width < 700)
				{
				text = (Texture2D) CKResources.Load(
							"clothing/male/suits/" + Male_Suits[ i ]._textureName);
				} else {
				text = (Texture2D) CKResources.Load(
							"clothing/maleipad/suits/" + Male_Suits[ i ]._textureName);
				}
				if(text){
					Male_Suits[ i ]._texture = text;
					Male_Suits[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + Male_Suits[i]._name);
				}
			}		
		}
		}
		
	}
	/// <summary>
	/// Same load pattern as LoadTops, reading from the "shorts" subfolder of the width-selected
	/// female or male folder.
	/// </summary>
	private void LoadShorts(int sex){
		Texture2D text;
		if(sex == 0){
		//--Load shorts
			for(int i = 0; i < FeMale_Shorts.Length; i++ ){
				if(Screen.width < 700)
				{
					text = (Texture2D) CKResources.Load(
							"clothing/female/shorts/" + FeMale_Shorts[ i ]._textureName);
				} else {
					text = (Texture2D) CKResources.Load(
							"clothing/femaleipad/shorts/" + FeMale_Shorts[ i ]._textureName);
				}
				if(text){
					FeMale_Shorts[ i ]._texture = text;
					FeMale_Shorts[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + FeMale_Shorts[i]._name);
				}
			}
		}
		}
		else{//--Male
			for(int i = 0; i < Male_Shorts.Length; i++ ){
				if(Screen.width < 700)
				{
				text = (Texture2D) CKResources.Load(
							"clothing/male/shorts/" + Male_Shorts[ i ]._textureName);
				} else {
				text = (Texture2D) CKResources.Load(
							"clothing/maleipad/shorts/" + Male_Shorts[ i ]._textureName);
				}
				if(text){
					Male_Shorts[ i ]._texture = text;
					Male_Shorts[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + Male_Shorts[i]._name);
				}
			}		
		}
		}
		
	}
	
	/// <summary>
	/// Boards do not depend on sex; the folder is "surfboards/" below 700 px screen width and
	/// "surfboardsipad/" otherwise.
	/// </summary>
	private void LoadBoards(){
		
		Texture2D text;
		for(int i = 0; i < Boards.Length; i++){
			if(Screen.width < 700)
			{
				text = (Texture2D)CKResources.Load("surfboards/" + Boards[ i ]._textureName);
			} else {
				text = (Texture2D)CKResources.Load("surfboardsipad/" + Boards[ i ]._textureName);
			}
			if(text){
					Boards[ i ]._texture = text;
					Boards[ i ]._loaded = true;
				}else{
					if(Debug.isDebugBuild){
					Debug.Log("Load Failed " + Boards[i]._name);
				}
		}
		 }
	}
}
