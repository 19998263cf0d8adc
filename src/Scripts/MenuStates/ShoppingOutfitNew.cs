/*
 * Runs an outfit shop menu that shows clothing as a grid of sprites, with one row per clothing
 * category and one column per item, next to a 3D avatar that wears the chosen piece. FadeOn reads
 * the current character, keeps only items that are not hidden, builds one sprite per item and sets
 * up the bars. Kick then runs every frame: it animates the grid and bars, rebuilds the purchase
 * state and returns true when the menu should close. Touch, Tap and TouchRelease handle drags,
 * taps and snapping, and FUpdate handles gamepad input. A purchase goes through AskAreYouSure and
 * then either BuyItem followed by FinishAreYouSure, or FinishAreYouSure alone; the balance is kept
 * in PlayerPrefs under "mondoPoints".
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoppingOutfitNew : ControllableMenu  
{
    /// <summary>
    /// FadeOn sizes the sprite array at NumTypes*MaxItems slots. Kick and Kill walk it with one
    /// running index over NumItems, so the filled slots are packed from index 0 in row order.
    /// </summary>
    private const int MaxItems = 8;
    public AssetControlMgr AssetMgr; //access the asset controller
    public FEMaster femaster;
    public AudioClip swipeAudioClip;
	public AudioClip YesAudioClip;
	public AudioClip NoAudioClip;
	
	public GameObject avatar;
	public CharacterManager characterManager;
	public PlayerAnimation playerAnimation;
	public Clothing2d ClothingScript;
	public Character CurrentCharacter;
	
	/// <summary>
	/// The arrows are only shown while no purchase question is open. ArrowPong is the time
	/// accumulator that makes them bob back and forth.
	/// </summary>
	public GUITexture ArrowU, ArrowD, ArrowL, ArrowR;
	private float ArrowPong = 0;
	
	/// <summary>
	/// These are indices into AssetMgr's bars, handed out in order by InitAssets. Bar 0, the
	/// "Finished" bar, has no field and is addressed as 0.
	/// </summary>
	int PurchaseBar;
	int YesBar;
	int NoBar;
	int MoneyBar;
	int TitleBar;
	int InfoBar;
	int SelectBar;
	
	public GameObject[] clothing;
    public GameObject TopObject;
    public GameObject PreFab;
	
	public GUITexture WhiteBar;
	public GUITexture WhiteBar2;
	/// <summary>
	/// Current and target x of the two white bars. Kick eases each current value toward its target,
	/// and FadeOn and FadeOff only change the targets.
	/// </summary>
	private float WhiteBarX;
    private float WhiteBarTargetX;
    private float WhiteBarX2;
    private float WhiteBarTargetX2;
  
	/// <summary>
	/// CheckPurchase rebuilds these three flags every frame while no question is open. A locked
	/// item forces the other two to false, so at most one of the three is true.
	/// </summary>
	private bool canpurchase;
    private bool locked;
    private bool owned;
	
	/// <summary>
	/// This is only written when the item can be bought. The gamepad path checks it before it opens
	/// the purchase question.
	/// </summary>
	private bool canAffordTheItem;
	/// <summary>
	/// While this is true, Touch and TouchRelease do nothing, taps are checked only against Yes and
	/// No, and CheckPurchase stops after updating the money text.
	/// </summary>
	private bool AreYouSureQuestion;
	
	/// <summary>
	/// Money is the real balance. DisplayMoney eases toward it so that the shown figure counts up
	/// or down instead of jumping.
	/// </summary>
	private float Money;
	private float DisplayMoney;
	
	/// <summary>
	/// CurrentType is the selected row. CurrentItem keeps the selected column for each row, so each
	/// row remembers its own position.
	/// </summary>
	public int CurrentType;
    private int[] CurrentItem;
	
	/// <summary>
	/// FadeOn sets NumTypes to 2 or 3 depending on Sex. ClothingX and ClothingY are the pixel
	/// spacing between columns and rows, and Start rescales them to the screen.
	/// </summary>
	int NumTypes=3;
	int[] NumItems;
	int ClothingX=128;
	int ClothingY=260;
	
	public float TapStartX;
    public float TapStartY;
    public GUITexture Logo;
	
	/// <summary>
	/// These hold the drag offsets as fractions of the screen size, with the vertical one doubled.
	/// TapAccess is 0 until the drag picks an axis, 1 for horizontal and 2 for vertical.
	/// </summary>
	public float TapOffsetX;
    public float TapOffsetY;
    public float fadeX;
    public float fadeY;
	/// <summary>
	/// ClothingFade is 0 when the grid is on screen and 1 when it is fully slid away. Kick eases it
	/// toward ClothingFadeTarget.
	/// </summary>
	public float ClothingFade;
	public float ClothingFadeTarget;
	public int TapAccess;
	public bool fadeOff;
    /// <summary>
    /// SuitToDisplay[type, slot] holds the item's index among every item of that type for the
    /// current Sex, so hidden items are skipped. Each row has 20 slots.
    /// </summary>
    public int[,] SuitToDisplay;
	/// <summary>
	/// Read from "currentCharacter" in FadeOn. Sex 0 uses two rows, shown as Bikinis and Suits. Any
	/// other value uses three rows: Shirts, Suits and Shorts.
	/// </summary>
	public int Sex=1;
	
	/// <summary>
	/// Makes sure the swipe sound plays once per gesture. Tap clears it when a new touch begins.
	/// </summary>
	bool swipe;
	
	/// <summary>
	/// The menu state is only used by the gamepad path. It chooses between browsing and answering
	/// the purchase question.
	/// </summary>
	enum MenuState
	{
		SelectOutfit,
		Purchase
	}
	
	MenuState currentState;
	
    void Start()   
	{
		ArrowU.enabled=false;
       	ArrowD.enabled=false;
		ArrowL.enabled=false;
       	ArrowR.enabled=false;
		
		// Converts the layout spacing of 128 by 260 through Mathfx so that the grid follows the
		// screen resolution.
		ClothingX = (int)Mathfx.ScreenX(128.0f);
		ClothingY = (int)Mathfx.ScreenY(260.0f);
		
		characterManager = avatar.GetComponent(typeof(CharacterManager)) as CharacterManager;
		playerAnimation = avatar.GetComponent(typeof(PlayerAnimation)) as PlayerAnimation;
		
		
		WhiteBar.enabled=false;
		// FInit sets the starting menu state and the button tracking used by the gamepad path.
		FInit();
    }
	
	void Update()
	{
	}
	
	public void Touch(float x, float y)
    {
        // Drags are ignored while the Yes/No question is shown.
        if (AreYouSureQuestion)
            return;
		
		fadeX = 0;
        fadeY = 0;
		float OffSetX=0;
		float OffSetY=0;
		
		
        // Locks the drag to one axis. In state 0, the first axis whose offset passes 0.02 and is
        // larger than the other wins. For example, a start at (0.5, 0.5) and a touch at (0.53,
        // 0.505) gives 0.03 against 0.01, so TapAccess becomes 1. In the locked states, the other
        // axis offset decays toward 0 by a deltaTime Lerp step.
        switch (TapAccess)
        {
            case 0:
                TapOffsetX = (x - TapStartX);
                TapOffsetY = (y - TapStartY)*2;
				OffSetX = Mathf.Abs(TapOffsetX);
				OffSetY = Mathf.Abs(TapOffsetY);
				if (OffSetX > 0.02f && OffSetX > OffSetY)
                    TapAccess = 1;
                if (OffSetY > 0.02f && OffSetY > OffSetX)
                    TapAccess = 2;
                break;
            case 1:
                TapOffsetX = (x - TapStartX);
                TapOffsetY = Mathf.Lerp(TapOffsetY, 0, Time.deltaTime);
				OffSetX = Mathf.Abs(TapOffsetX);
				OffSetY = Mathf.Abs(TapOffsetY);
                break;
            case 2:
                TapOffsetX = Mathf.Lerp(TapOffsetX, 0, Time.deltaTime);
                TapOffsetY = (y - TapStartY)*2;
				OffSetX = Mathf.Abs(TapOffsetX);
				OffSetY = Mathf.Abs(TapOffsetY);
                break;
        }
        
		// The swipe sound plays the first time either offset passes 0.1 in a gesture.
		if (swipe==false)
		{
			if (OffSetX>0.1f || OffSetY>0.1f)
			{
				femaster.PlaySound(swipeAudioClip);
				swipe=true;
			}
		}
    }
	
	/// <summary>
	/// Returns -1 when nothing is hit. Otherwise it returns the bar index from
	/// AssetMgr.CheckButtons, or BarToSelect when the gamepad B handler has set it before
	/// SimulateTap.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
    {
        int toret = -1;
		swipe=false;
		
        if (!AreYouSureQuestion)
        {
			// A double tap only puts on the current item, and only when it is owned.
			if (doubleclick)
			{
				if (owned)
					WearClothing();
			}
			else if (AssetMgr.CheckSingleButton(PurchaseBar, x, y) && canpurchase)
			{
				AskAreYouSure();
			}
            else
            {
                TapStartX = x;
                TapStartY = y;
                TapAccess = 0;
				
				// BarToSelect is set to 0 by the gamepad B handler, so a simulated tap reports the
				// "Finished" bar. It is cleared once used.
				if (BarToSelect != null)
				{
					toret = (int)BarToSelect;
					BarToSelect = null;
				}
				else
				{

                	toret = AssetMgr.CheckButtons(x, y);
				}
            }
        }
        else
        {
			TapStartX = x;
            TapStartY = y;
            TapAccess = 0;
			
			if (!doubleclick)
			{
	            // Yes buys the item and closes the question. No only closes it. Both checks run
	            // against the same tap position.
	            if (AssetMgr.CheckSingleButton(YesBar, x, y))
	            {
	                BuyItem();	                
	                FinishAreYouSure();
	            }

	            if (AssetMgr.CheckSingleButton(NoBar, x, y))
	                FinishAreYouSure();
			}
        }

        return toret;
    }
	
	
	

    /// <summary>
    /// Snaps the dragged grid to the nearest item and row. It stores the leftover distance in fadeX
    /// and fadeY, which Kick eases out, so the grid does not jump. For example, with ClothingX 128,
    /// item 2, width 1000 and TapOffsetX -0.2, the centre is 200+256=456. Item 4 at 512 is 56 away
    /// and item 3 at 384 is 72 away, so item 4 is picked and fadeX is 56. Kick then draws the row
    /// at W/2-512+56, which is where it was before release.
    /// </summary>
    public void TouchRelease()
    {
        if (AreYouSureQuestion)
			return;
        float mindist = 100000;
        int mind=-1;
        // The sign is negated here because Kick adds TapOffsetX to the x position while columns
        // move left as the index grows.
        float myCentreX = -TapOffsetX * Screen.width + CurrentItem[CurrentType]*ClothingX;
        for (int j = 0; j < NumItems[CurrentType]; j++)
        {
            float x = j * ClothingX;
            float dist = Mathf.Abs(x - myCentreX);
            if (dist < mindist)
            {
                mindist = dist;
                fadeX = x-myCentreX;
                mind = j;
            }
        }
        CurrentItem[CurrentType] = mind;
        if (CurrentItem[CurrentType] < 0)
            CurrentItem[CurrentType] = 0;
        if (CurrentItem[CurrentType] >= NumItems[CurrentType])
            CurrentItem[CurrentType] = NumItems[CurrentType]-1;

        mindist = 100000;
        mind = -1;
        // Unlike x, the y offset is not negated, because Kick adds both TapOffsetY and
        // CurrentType*ClothingY to the row position.
        float myCentreY = TapOffsetY * Screen.height + CurrentType*ClothingY;
        for (int j = 0; j < NumTypes; j++)
        {
            float y = j * ClothingY;
            float dist = Mathf.Abs(y - myCentreY);
            if (dist < mindist)
            {
                mindist = dist;
                fadeY = y-myCentreY;
                mind = j;
            }
        }
        CurrentType = mind;
        if (CurrentType < 0)
            CurrentType = 0;
        if (CurrentType >= NumTypes)
            CurrentType = NumTypes-1;
        // The drag is cleared after snapping. CheckPurchase treats zero offsets as "not dragging"
        // and only then shows the item info.
        TapOffsetX = 0;
        TapOffsetY = 0;
    }

    /// <summary>
    /// Runs once per frame while the menu is shown. It lays out the arrows, bars, avatar and item
    /// sprites, updates the purchase bars, and returns true when FUpdate reports the back button or
    /// AssetMgr.IsBarAtTarget(0) is true.
    /// </summary>
    public bool Kick()
	{
		ArrowU.enabled=false;
       	ArrowD.enabled=false;
		ArrowL.enabled=false;
       	ArrowR.enabled=false;
		// PingPong(ArrowPong,1) moves between 0 and 1, so FadeOut ranges from -0.005 to 0.005. The
		// up and down arrows and the left and right arrows move apart and together by that amount,
		// and all of them shift down with ClothingFade.
		ArrowPong+=Time.deltaTime*4;
		float FadeOut = (Mathf.PingPong(ArrowPong,1)-0.5f)*0.01f;
		ArrowU.gameObject.transform.localPosition = new Vector3(0.5f,0.5f+FadeOut-ClothingFade,0.4f);
     	ArrowD.gameObject.transform.localPosition = new Vector3(0.5f,0.5f-FadeOut-ClothingFade,0.4f);
		ArrowL.gameObject.transform.localPosition = new Vector3(0.5f-FadeOut,0.5f-ClothingFade,0.4f);
     	ArrowR.gameObject.transform.localPosition = new Vector3(0.5f+FadeOut,0.5f-ClothingFade,0.4f);
		
		
		// Each arrow is enabled only when there is a neighbour in that direction. Left and right
		// compare the column with the row's item count.
		if (AreYouSureQuestion==false)
		{
			if (CurrentType>=1)
	       		ArrowU.enabled=true;
			if (CurrentType<=1)
	       		ArrowD.enabled=true;	
			if (CurrentItem[CurrentType]<NumItems[CurrentType]-1)
	       		ArrowR.enabled=true;
        	if (CurrentItem[CurrentType]>=1)
	       		ArrowL.enabled=true;
		}

        WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime * 5);
        Rect n=WhiteBar.pixelInset;
        n.x = WhiteBarX;
        WhiteBar.pixelInset=n;

        WhiteBarX2 = Mathf.Lerp(WhiteBarX2, WhiteBarTargetX2, Time.deltaTime * 5);
        n=WhiteBar2.pixelInset;
        n.x = WhiteBarX2;
        WhiteBar2.pixelInset=n;

        // The avatar is reset to a fixed angle every frame and slides 4 units left as ClothingFade
        // goes to 1.
        avatar.transform.localRotation =  Quaternion.Euler(0, 150, 0);
		Vector3 avatarPosition=new Vector3(-1.5f+ClothingFade*-4, -1f, -18.5f);
		if (Mathfx.MachineVersion==1)
			avatarPosition.x+=0.1f;
        avatar.transform.localPosition = avatarPosition;
		
        ClothingFade = Mathf.Lerp(ClothingFade, ClothingFadeTarget, Time.deltaTime * 6);
        fadeX = Mathf.Lerp(fadeX, 0, Time.deltaTime * 4);
        fadeY = Mathf.Lerp(fadeY, 0, Time.deltaTime * 4);
        float x;
        // The current row's base y includes the vertical drag and the snap remainder. The next
        // line adds ClothingFade*(-(CurrentType+1)*H), which at fade 1 moves the whole grid down
        // by one screen height more than the current row's offset.
        float y = Screen.height/2 + TapOffsetY * Screen.height + CurrentType*ClothingY-fadeY;
        y += ClothingFade*(-Screen.height*CurrentType - Screen.height);
        int z = 0;
        // Only the selected row follows the horizontal drag and fadeX. The other rows sit at their
        // remembered column. z walks the sprites in the order FadeOn created them, row by row.
        for (int j = 0; j < NumTypes; j++)
        {
            if (j == CurrentType)
                x = Screen.width/2 + TapOffsetX * Screen.width - CurrentItem[j]*ClothingX+fadeX;
            else
                x = Screen.width/2 - CurrentItem[j]*ClothingX;

            for (int i = 0; i < NumItems[j]; i++)
            {
                ClothingItemCtl p = clothing[z].GetComponent(typeof(ClothingItemCtl)) as ClothingItemCtl;
                z++;
                p.SetPos(x, y);
                x += ClothingX;
            }
            y -= ClothingY;
		}
	
		// Bar 2 is used as the category caption and is rewritten each frame from the selected row.
		if (Sex==0)
		{
			if (CurrentType==0)
				AssetMgr.SetBarText(2,Language.Translate("Bikinis"));
			if (CurrentType==1)
				AssetMgr.SetBarText(2,Language.Translate("Suits"));
		}
		else
		{
			if (CurrentType==0)
				AssetMgr.SetBarText(2,Language.Translate("Shirts"));
			if (CurrentType==1)
				AssetMgr.SetBarText(2,Language.Translate("Suits"));
			if (CurrentType==2)
				AssetMgr.SetBarText(2,Language.Translate("Shorts"));
		}

		
		
		// Once FadeOff has run, the purchase bars are no longer moved, so they can slide out.
		if (fadeOff==false)
			CheckPurchase();
        
		bool stopUpdating = FUpdate();
		
        return (stopUpdating || AssetMgr.IsBarAtTarget(0));
    }





    /// <summary>
    /// Maps a grid slot to the character's item. The slot goes through SuitToDisplay to the item
    /// index, then ClothingScript turns it into a rig number, which indexes the matching list. For
    /// Sex 0 both rows read suitItems, as the filter in FadeOn does. Any other type falls back to
    /// shortsItems[0].
    /// </summary>
    ClothingItem GetClothingItem(int type, int num)
    {
        if (Sex==0)
        {
            if (type == 0) return CurrentCharacter.suitItems[ClothingScript.GetTopAnimationRigNumber(Sex, SuitToDisplay[type,num])];
            if (type == 1) return CurrentCharacter.suitItems[ClothingScript.GetSuitAnimationRigNumber(Sex, SuitToDisplay[type,num])];
        }
        else
        {
            if (type == 0) return CurrentCharacter.shirtItems[ClothingScript.GetTopAnimationRigNumber(Sex, SuitToDisplay[type,num])];
            if (type == 1) return CurrentCharacter.suitItems[ClothingScript.GetSuitAnimationRigNumber(Sex, SuitToDisplay[type,num])];
            if (type == 2) return CurrentCharacter.shortsItems[ClothingScript.GetShortAnimationRigNumber(Sex, SuitToDisplay[type,num])];
        }
        return CurrentCharacter.shortsItems[0];
    }

    /// <summary>
    /// Runs each frame from Kick. It eases the shown balance, then unless the question is open it
    /// works out whether the current item is locked, owned or buyable, and moves and labels the
    /// title, info, purchase and select bars to match.
    /// </summary>
    public void CheckPurchase()
    {
        // Lerp with a factor of deltaTime*2 closes a fixed share of the gap each frame, so the
        // shown balance slows down as it nears Money.
        DisplayMoney = Mathf.Lerp(DisplayMoney, Money, Time.deltaTime * 2);
        int MoneyToDisplay=(int)(DisplayMoney);

        AssetMgr.SetBarText(MoneyBar, Language.Translate("Mondos") +" : " + MoneyToDisplay);

        if (AreYouSureQuestion)
            return;

        canpurchase = false;
        locked = false;
        owned = false;

        ClothingItem CI = GetClothingItem(CurrentType, CurrentItem[CurrentType]);

        // The item status is only worked out while the grid is at rest. During a drag all three
        // flags stay false, and the title and info bars slide to x -1.3.
        if (TapOffsetX == 0 && TapOffsetY == 0)
        {
            if (CI.owned==false)
                canpurchase = true;
            else
                owned = true;
            
            if (CI.unlocked==false)
            {
                locked = true;
                owned=false;
                canpurchase=false;
            }

            AssetMgr.SetBarTargetPosition(InfoBar, -0.1f, 0.1f);
            AssetMgr.SetBarTargetPosition(TitleBar, -0.1f, 0.25f);
        }
        else
        {
            AssetMgr.SetBarTargetPosition(InfoBar, -1.3f, 0.1f);
            AssetMgr.SetBarTargetPosition(TitleBar, -1.3f, 0.25f);
            AssetMgr.SetBarTargetPosition(PurchaseBar, 0.06f, -1.1f);
        }
        AssetMgr.SetBarText(TitleBar, CI._name);
		if (owned)
        	AssetMgr.SetBarText(InfoBar, CI._info1 + "\n" + CI._info2 + "\n\n" + Language.Translate("My Threads"));
		else
        	AssetMgr.SetBarText(InfoBar, CI._info1 + "\n" + CI._info2 + "\n\n" +  Language.Translate("Mondos") + " : " + CI.cost);
		
        // A locked item shows "Locked" on the purchase bar and sends the gamepad select bar out to
        // x 2.
        if (locked)
        {
            AssetMgr.SetBarTargetPosition(PurchaseBar, 0.06f, -0.12f);
            AssetMgr.SetBarText(PurchaseBar, Language.Translate("Locked"));
			AssetMgr.SetBarWidth(PurchaseBar,120);
			
			AssetMgr.SetBarTargetPosition(SelectBar,2,-0.4f,true);
			AssetMgr.SetBarText(SelectBar,Language.Translate("Purchase"));
        }
        else
        {
            AssetMgr.SetBarTargetPosition(PurchaseBar, 0, -1.5f);
            // The purchase bar is first parked at y -1.5. It is only brought up, or the gamepad
            // select bar labelled "Purchase", when the item is not owned and its cost is at most
            // Money.
            if (canpurchase)
            {
				
                if (CI.cost <= Money)
                {
						if (ControllerType==ControllerType.GamePad)
						{
							AssetMgr.SetBarTargetPosition(SelectBar,0.74f,-0.4f,false);
							AssetMgr.SetBarText(SelectBar,Language.Translate("Purchase"));
		
						}
						else
						{
							AssetMgr.SetBarTargetPosition(PurchaseBar, 0.06f, -0.1f);
						    AssetMgr.SetBarText(PurchaseBar, Language.Translate("Purchase"));
							AssetMgr.SetBarWidth(PurchaseBar,120);
						}
					canAffordTheItem=true;
                }
                else
				{
					canAffordTheItem=false;
					if (ControllerType==ControllerType.GamePad)
					{
						AssetMgr.SetBarTargetPosition(SelectBar,2,-0.4f,true);
						AssetMgr.SetBarText(SelectBar,Language.Translate("Purchase"));
					}
				}
					
            }
			else
			{
				if (ControllerType==ControllerType.GamePad)
				{
					AssetMgr.SetBarTargetPosition(SelectBar,2,-0.4f,true);
					AssetMgr.SetBarText(SelectBar,Language.Translate("Purchase"));
				}
			}
		}

        // For an owned item, the gamepad select bar reads "Select", while the touch layout moves
        // the purchase bar to y -1.3 with the text "My Ride".
        if (owned)
        {
			if (ControllerType==ControllerType.GamePad)
			{
				AssetMgr.SetBarTargetPosition(SelectBar,0.74f,-0.4f,false);
				AssetMgr.SetBarText(SelectBar,Language.Translate("Select"));
			}
			else
			{
                
            		AssetMgr.SetBarTargetPosition(PurchaseBar, -0.031f, -1.3f);
           			AssetMgr.SetBarText(PurchaseBar, Language.Translate("My Ride"));
					AssetMgr.SetBarWidth(PurchaseBar,120);
			}
        }
    }


    /// <summary>
    /// Opens the confirmation. It plays the yes sound, turns the purchase bar into the question,
    /// brings in Yes and No, pushes the "Finished" bar to x -2 and sends the select bar away.
    /// FinishAreYouSure undoes this layout.
    /// </summary>
    void AskAreYouSure()
    {
		femaster.PlaySound(YesAudioClip);
        AreYouSureQuestion = true;
        AssetMgr.SetBarTargetPosition(PurchaseBar, 0.06f, -0.1f);
        AssetMgr.SetBarText(PurchaseBar, Language.Translate("Are You Sure?"));
		AssetMgr.SetBarWidth(PurchaseBar,190);
        AssetMgr.SetBarTargetPosition(YesBar, 0.74f, -0.4f);
        AssetMgr.SetBarTargetPosition(NoBar, -0.8f, -0.4f);
        AssetMgr.SetBarTargetPosition(0, -2.0f, -0.4f);
		AssetMgr.SetBarTargetPosition(SelectBar,2,-0.4f,true);
		AssetMgr.SetBarText(SelectBar,Language.Translate("Purchase"));
    }

    /// <summary>
    /// Callers only reach this after the confirmation, and it does not check the price again. It
    /// marks the item owned, takes the cost off Money, saves the balance as an int, puts the item
    /// on the avatar and saves the character's item info.
    /// </summary>
    void BuyItem()
    {
        ClothingItem CI = GetClothingItem(CurrentType, CurrentItem[CurrentType]);
        CI.owned = true;
        Money -= CI.cost;
        PlayerPrefs.SetInt("mondoPoints", (int)Money);
        AssetMgr.SetBarTargetPosition(PurchaseBar, 0.0f, -0.7f);
        WearClothing();
		
		CurrentCharacter.SavePrefabInfo();
		
		// Once every outfit for this Sex is owned, femaster is told through Crystal_AllOutfits.
		if (CurrentCharacter.iOwnEmAll(Sex))
			femaster.Crystal_AllOutfits();

		femaster.PlaySound(YesAudioClip);
    }


    /// <summary>
    /// Also runs after a purchase. In that case YesAudioClip from BuyItem is followed by
    /// NoAudioClip here.
    /// </summary>
    void FinishAreYouSure()
    {
        AreYouSureQuestion = false;
        AssetMgr.SetBarText(PurchaseBar, Language.Translate("Purchase"));
		AssetMgr.SetBarWidth(PurchaseBar,100);
        AssetMgr.SetBarTargetPosition(PurchaseBar, 0f, -0.32f);
		
		AssetMgr.SetBarTargetPosition(SelectBar,0.74f,-0.4f,false);
        AssetMgr.SetBarTargetPosition(YesBar, 2.0f, -1.4f);
        AssetMgr.SetBarTargetPosition(NoBar, -2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(0, -0.8f, -0.4f);
		
		femaster.PlaySound(NoAudioClip);        
    }


    /// <summary>
    /// Puts the selected piece of the current row on the avatar. For Sex 0 both rows use SetSuit.
    /// The animation data is then refreshed from characterManager so the change shows.
    /// </summary>
    public void WearClothing()
    {
		if (Sex==0)
		{
			switch (CurrentType)
			{
				case 0: 
						characterManager.SetSuit(ClothingScript.GetTopAnimationRigNumber(Sex, SuitToDisplay[0,CurrentItem[0]]));
						break;
				case 1: 
						characterManager.SetSuit(ClothingScript.GetSuitAnimationRigNumber(Sex, SuitToDisplay[1,CurrentItem[1]]));
						break;
			}
			playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
		}
		else
		{
			switch (CurrentType)
			{
				case 0: 
						characterManager.SetShirt(ClothingScript.GetTopAnimationRigNumber(Sex, SuitToDisplay[0,CurrentItem[0]]));
						break;
				case 1: 
						characterManager.SetSuit(ClothingScript.GetSuitAnimationRigNumber(Sex, SuitToDisplay[1,CurrentItem[1]]));
						break;
				case 2: 
						characterManager.SetShorts(ClothingScript.GetShortAnimationRigNumber(Sex, SuitToDisplay[2,CurrentItem[2]]));
						break;
			}
			playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
		}
    }
	
	
	
	
	
	/// <summary>
	/// Builds the menu each time it is entered. Sex must be read before NumTypes is set, and
	/// NumTypes before the arrays are sized. LoadAllClothing must run before the counts and
	/// textures are read, and InitAssets must run before BecameActive, which uses the bar indices.
	/// </summary>
	public void FadeOn()
	{
		AreYouSureQuestion = false;
		ClothingFade = 1;
		ClothingFadeTarget = 0;
		
        // The balance is read from PlayerPrefs, with 0 when the key is missing, and the shown
        // value starts equal to it so there is no count-up.
        DisplayMoney = Money = PlayerPrefs.GetInt("mondoPoints", 0);
		
        WhiteBarX = Mathfx.ScreenX(600.0f);
        WhiteBarTargetX = Mathfx.ScreenX(40.0f);
		WhiteBar.enabled=true;
        WhiteBarX2 = Mathfx.ScreenX(-200.0f);
        WhiteBarTargetX2 = 0;
		WhiteBar2.enabled=true;
		
		Sex=PlayerPrefs.GetInt("currentCharacter",0);
		CurrentCharacter = characterManager.characters[Sex];
		CurrentCharacter.LoadPrefabInfo();
		if (Sex==0)
			NumTypes=2;
		else
			NumTypes=3;
		
		CurrentItem=new int[NumTypes];
		NumItems=new int[NumTypes];
        SuitToDisplay=new int[NumTypes,20];
		
		ClothingScript.LoadAllClothing(Sex);
        avatar.SetActiveRecursively(true);
		avatar.transform.Rotate (0,Time.deltaTime*40,0);
		avatar.transform.localPosition = new Vector3(-200.8f+ClothingFade*-4, -1f, -1.5f);
		
		
		characterManager.SaveCharacter();
		playerAnimation.InitialiseCharacter(true);
		if (Sex==0)
		{
			avatar.animation["menu_idle_female"].wrapMode = WrapMode.Loop;
		    avatar.animation.Play("menu_idle_female", PlayMode.StopAll);
		}
		else
		{
			avatar.animation["menu_idle1"].wrapMode = WrapMode.Loop;
		    avatar.animation.Play("menu_idle1", PlayMode.StopAll);
		}

        // Keeps only the items that are not hidden, in order. For example, if items 0 to 4 exist
        // and 1 and 3 are hidden, the row becomes 0, 2, 4 and NumItems is 3. crapV is the next
        // free slot in that row.
        for (int k = 0; k < NumTypes; k++)
        {
            int crapV=0;
            for (int j = 0; j < (ClothingScript.GetNumItems(Sex,k)); j++)
            {
				if (Sex==0)
				{
	                if (k==0 && !CurrentCharacter.suitItems[ClothingScript.GetTopAnimationRigNumber(Sex, j)].hidden)
	                {
	                    SuitToDisplay[k,crapV]= j;
	                    crapV++;
	                }
	                
	                if (k==1 && !CurrentCharacter.suitItems[ClothingScript.GetSuitAnimationRigNumber(Sex, j)].hidden)
	                {
	                    SuitToDisplay[k,crapV]= j;
	                    crapV++;
	                }
				}
				else
				{
	                if (k==0 && !CurrentCharacter.shirtItems[ClothingScript.GetTopAnimationRigNumber(Sex, j)].hidden)
	                {
	                    SuitToDisplay[k,crapV]= j;
	                    crapV++;
	                }
	                
	                if (k==1 && !CurrentCharacter.suitItems[ClothingScript.GetSuitAnimationRigNumber(Sex, j)].hidden)
	                {
	                    SuitToDisplay[k,crapV]= j;
	                    crapV++;
	                }
					if (k==2 && !CurrentCharacter.shortsItems[ClothingScript.GetShortAnimationRigNumber(Sex, j)].hidden)
	                {
	                    SuitToDisplay[k,crapV]= j;
	                    crapV++;
	                }
				}
            }


            NumItems[k] = crapV;
        }

		// Each visit starts at the first item of the first row.
		CurrentType = 0;
        for (int j = 0; j < NumTypes; j++)
            CurrentItem[j] = 0;



        clothing = new GameObject[NumTypes*MaxItems];

        int z = 0;
        // One sprite is made per visible item, in the same row-by-row order that Kick and Kill
        // walk. Each is named T<row>I<item> and sized to its texture.
        for (int j = 0; j < NumTypes; j++)
        {
            for (int i = 0; i < NumItems[j]; i++)
            {
                clothing[z] = (GameObject)Instantiate(PreFab, new Vector3(0.05f, -0.03f, -0.1f), Quaternion.identity);
                clothing[z].transform.parent = TopObject.transform;
                clothing[z].name = "T" + j + "I" + i;

                ClothingItemCtl p = clothing[z].GetComponent(typeof(ClothingItemCtl)) as ClothingItemCtl;
                z++;

                Texture tex = ClothingScript.GetTexture(Sex,j, SuitToDisplay[j,i]);

                float TexSize_X = tex.width;
                float TexSize_Y = tex.height;
                p.SetSize(TexSize_X, TexSize_Y);
                p.SetTexture(tex);
            }
        }
		
		InitAssets();
		BecameActive();
    }
	
	
	
	
	

	
	/// <summary>
	/// Sends the grid, bars, logo and white bars back off screen. Setting fadeOff stops
	/// CheckPurchase from pulling the purchase bars back in.
	/// </summary>
	public void FadeOff()
	{
		fadeOff = true;
		ClothingFade = 0;
		ClothingFadeTarget = 1;
		FadeOffAssets();
		WhiteBarTargetX = Mathfx.ScreenX(600.0f);
        WhiteBarTargetX2 = Mathfx.ScreenX(-200.0f);
		
		BecameInactive();
	}
	
	/// <summary>
	/// Final teardown after fading out. It saves the character, destroys every sprite FadeOn made,
	/// clears the clothing data and turns off the avatar and the ten bars set up by InitAssets.
	/// </summary>
	public void Kill()
	{
		ArrowU.enabled=false;
       	ArrowD.enabled=false;
		ArrowL.enabled=false;
       	ArrowR.enabled=false;
		WhiteBar.enabled=false;
		WhiteBar2.enabled=false;
		fadeOff = false;
		characterManager.SaveCharacter();
        
		int z = 0;
        for (int j = 0; j < NumTypes; j++)
        {
            for (int i = 0; i < NumItems[j]; i++)
            {
                int iDestroy = z;
				Destroy(clothing[iDestroy]);
				z++;
            }
        }
		
		if (Debug.isDebugBuild)
			Debug.Log ("DESTROY SHOPPING NEW");
		
        ClothingScript.DestroyAll();
        clothing=null;
		
		
        avatar.SetActiveRecursively(false);
		
		
		for (int i=0;i<10;i++)
			AssetMgr.SetBarActive(i,false);	
	}
	
	
	/// <summary>
	/// Sets up bars 0 to 9 in order, storing the indices that the rest of the class uses. Each bar
	/// starts at SetBarPosition, usually off screen, and eases to its target position.
	/// </summary>
	private void InitAssets()
    {
        int iAsset = 0;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, -2f, -0.4f);
        AssetMgr.SetBarTargetPosition(iAsset, -0.8f, -0.4f);
        AssetMgr.SetFont(iAsset, 1);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, "   " + Language.Translate("Finished"));
		AssetMgr.SetBarWidth(iAsset,256);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, 5.0f);
		AssetMgr.SetBarColour(iAsset,Color.black);


        iAsset++;
		
		MoneyBar = iAsset;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, 2f, 0.3f);
        AssetMgr.SetBarTargetPosition(iAsset, 0.68f, 0.3f);
        AssetMgr.SetFont(iAsset, 0);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("subtitle"));
		AssetMgr.SetBarWidth(iAsset,256);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, -6.3f);
		AssetMgr.SetBarColour(iAsset,new Color(0.16f,0.345f,0.435f));
		AssetMgr.SetAlignment(iAsset,1);
		AssetMgr.SetZ(iAsset,0.1f);
		
        // Bar 2 starts as "Boards", but Kick replaces its text every frame with the category name.
        iAsset++;
		AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, 2f, 0.3f);
        AssetMgr.SetBarTargetPosition(iAsset, 2.7f, 0.3f);
        AssetMgr.SetFont(iAsset, 2);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("Boards"));
		AssetMgr.SetBarWidth(iAsset,256);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, -4);
		AssetMgr.SetBarColour(iAsset,new Color(0.16f,0.345f,0.435f));

        iAsset++;
		PurchaseBar = iAsset;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, 0f, -1.4f);
        AssetMgr.SetBarTargetPosition(iAsset, 0f, -0.35f);
        AssetMgr.SetFont(iAsset, 2);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.black);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("Purchase"));
		AssetMgr.SetBarWidth(iAsset,150);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, 0f);
		AssetMgr.SetBarColour(iAsset,new Color(0.16f,0.345f,0.435f));
		AssetMgr.SetBarHeight(iAsset,0.6f);
		AssetMgr.SetZ(iAsset,2);


        iAsset++;
		YesBar = iAsset;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, -0.15f, -2f);
        AssetMgr.SetBarTargetPosition(iAsset, -0.15f, -0.8f);
        AssetMgr.SetFont(iAsset, 2);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("Yes")+ "  ");
		AssetMgr.SetBarWidth(iAsset,90);
        AssetMgr.SetTextOffset(iAsset, -2.0f);
		AssetMgr.SetBarColour(iAsset,Color.black);
		AssetMgr.SetBarHeight(iAsset,0.8f);

        // With a gamepad connected, Yes and No switch to a wider layout before their coroutine
        // starts, so they move to that layout instead of the touch one.
        if (GamePadController.Instance.CurrentDevice != null)
        {
            AssetMgr.SetBarPosition(iAsset, 2.0f, -1.4f);
            AssetMgr.SetBarTargetPosition(iAsset, 2.74f, -1.4f);
            AssetMgr.SetBarWidth(iAsset,256);
            AssetMgr.SetTextOffset(iAsset, -5.0f);
        }

        AssetMgr.Start_Coroutine(iAsset);


        iAsset++;
		NoBar = iAsset;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, 0.15f, -2f);
        AssetMgr.SetBarTargetPosition(iAsset, 0.15f, -0.8f);
        AssetMgr.SetFont(iAsset, 2);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("No"));
		AssetMgr.SetBarWidth(iAsset,90);
        AssetMgr.SetTextOffset(iAsset, 0);
		AssetMgr.SetBarColour(iAsset,Color.black);
		AssetMgr.SetBarHeight(iAsset,0.8f);

        if (GamePadController.Instance.CurrentDevice != null)
        {
            AssetMgr.SetBarPosition(iAsset, -2.0f, -1.4f);
            AssetMgr.SetBarTargetPosition(iAsset, -2.8f, -1.4f);
            AssetMgr.SetBarWidth(iAsset,256);
            AssetMgr.SetTextOffset(iAsset, 5.0f);
        }

        AssetMgr.Start_Coroutine(iAsset);


        iAsset++;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, 2f, 0.4f);
        AssetMgr.SetBarTargetPosition(iAsset, 0.54f, 0.4f);
        AssetMgr.SetFont(iAsset, 2);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("Outfits"));
		AssetMgr.SetBarWidth(iAsset,256);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, -6.3f);
		AssetMgr.SetBarColour(iAsset,Color.black);
		AssetMgr.SetAlignment(iAsset,1);
		AssetMgr.SetZ(iAsset,0.3f);
		


        iAsset++;
		TitleBar = iAsset;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, -1.3f, 0.2f);
        AssetMgr.SetBarTargetPosition(iAsset, -0.25f, 0.2f);
        AssetMgr.SetFont(iAsset, 2);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 0);
        AssetMgr.SetColour(iAsset, Color.black);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("title"));
        AssetMgr.SetTextOffset(iAsset, 0f);
		AssetMgr.SetAlignment(iAsset,2);
		
        iAsset++;
		InfoBar = iAsset;
        AssetMgr.SetBarActive(iAsset, true);
        AssetMgr.SetBarPosition(iAsset, -1.5f, 0.1f);
        AssetMgr.SetBarTargetPosition(iAsset, 0, 0.1f);
        AssetMgr.SetFont(iAsset, 0);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 0);
        AssetMgr.SetColour(iAsset, Color.black);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("info"));
		AssetMgr.SetBarWidth(iAsset,256);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, 0f);
		AssetMgr.SetBarColour(iAsset,new Color(0.16f,0.345f,0.435f));
		AssetMgr.SetAlignment(iAsset,2);
		
		
		iAsset++;
		SelectBar=iAsset;
		AssetMgr.SetBarActive(iAsset,true);
        AssetMgr.SetBarPosition(iAsset, 2f, -0.4f);
        AssetMgr.SetBarTargetPosition(iAsset, 0.74f, -0.4f);
        AssetMgr.SetFont(iAsset, 1);
        AssetMgr.SetRotation(iAsset, Vector3.zero);
        AssetMgr.SetGuiTexture(iAsset, 1);
        AssetMgr.SetColour(iAsset, Color.white);
        AssetMgr.SetMargin(iAsset, 120.0f);
        AssetMgr.SetBarText(iAsset, Language.Translate("Select") + " ");
		AssetMgr.SetBarWidth(iAsset,256);
        AssetMgr.Start_Coroutine(iAsset);
        AssetMgr.SetTextOffset(iAsset, -5.0f);
		AssetMgr.SetBarColour(iAsset,Color.black);

        iAsset++;

        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100, 80);
        AssetMgr.SetLogoPosition(-1, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
       
    }

    /// <summary>
    /// Returns each of the ten bars to its start position, stops its coroutine and sends the logo
    /// back to x -1.
    /// </summary>
    private void FadeOffAssets()
    {
	
		for (int i = 0; i < 10; i++)
		{
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1, 0.35f);
	
    }	
	
	
	/// <summary>
	/// The gamepad Bars list holds Yes and No. Both tracked buttons start as "down", so a press
	/// that is still held when the menu opens does not count as a new press.
	/// </summary>
	protected override void FInit()
    {
        currentState = MenuState.SelectOutfit;
        Bars = new List<int>() { YesBar, NoBar};
        LastButtonState = new Dictionary<GamePadButton, bool>()
        {{GamePadButton.Button_A, true},
        {GamePadButton.Button_B, true}};
    }
	
	/// <summary>
	/// Only with a gamepad, this puts the B button glyph on the "Finished" and No bars and the A
	/// glyph on the Select and Yes bars.
	/// </summary>
	protected override void BecameActive()
    {
        base.BecameActive();
        base.FBeforeUpdate();
        base.FUpdate();

        SelectedBarIndex = 0;
        if (ControllerType != ControllerType.GamePad)
            return;

        BarControl barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
        barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);

        barControl = AssetMgr.BarComponent[SelectBar].GetComponent(typeof(BarControl)) as BarControl;
        barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);

        barControl = AssetMgr.BarComponent[YesBar].GetComponent(typeof(BarControl)) as BarControl;
        barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);

        barControl = AssetMgr.BarComponent[NoBar].GetComponent(typeof(BarControl)) as BarControl;
        barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
    }
	
	/// <summary>
	/// Gamepad only. A press counts when the button is down now and LastButtonState shows it was
	/// not, which is read before base.FUpdate runs. Returns true on a new B press, which makes Kick
	/// report that the menu should close.
	/// </summary>
	protected override bool FUpdate()
    {
        base.FBeforeUpdate();
		
		if (ControllerType == ControllerType.GamePad)
        {
            UpdateMenuState(currentState);

            bool isBackButtonPressed = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];

            base.FUpdate();

            return isBackButtonPressed;
        }
        return false;
    }
	
	 private void UpdateMenuState(MenuState currentState)
    {
        switch (currentState)
        {
            case MenuState.SelectOutfit:

                UpdateSelectBoard();
                break;
            case MenuState.Purchase:
                UpdatePurchaseBoard();
                break;
        }
    }
	
	 /// <summary>
	 /// Moves through the grid with the left stick, with one step at most every 0.2 seconds. The
	 /// same LastChangeTime serves both axes, so a horizontal step also delays the next vertical
	 /// one. Pushing up moves to the previous row.
	 /// </summary>
	 private void UpdateSelectBoard()
    {
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5)
            {
                CurrentItem[CurrentType]++;
                LastChangeTime = Time.time;
            }
            else if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5)
            {
                CurrentItem[CurrentType]--;
                LastChangeTime = Time.time;
            }
        }
		
		if (CurrentItem[CurrentType] < 0)
            CurrentItem[CurrentType] = 0;
        if (CurrentItem[CurrentType] >= NumItems[CurrentType])
            CurrentItem[CurrentType] = NumItems[CurrentType]-1;

		
		if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5)
            {
                CurrentType--;
                LastChangeTime = Time.time;
            }
            else if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5)
            {
                CurrentType++;
                LastChangeTime = Time.time;
            }
        }
        if (CurrentType < 0)
            CurrentType = 0;
        if (CurrentType >= NumTypes)
            CurrentType = NumTypes-1;
		
		
		
		
        // A puts on an owned item, or opens the purchase question when the item is unlocked,
        // buyable and affordable.
        if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
        {
            if (owned)
            {
				WearClothing();
			}
            else if (!locked && canpurchase && canAffordTheItem)
            {
                AskAreYouSure();
                currentState = MenuState.Purchase;
            }
        }
		
		// B does not close the menu directly. It queues bar 0 and simulates a tap, so Tap reports
		// the "Finished" bar as if it had been touched.
		if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
        {
			BarToSelect=0;
			femaster.SimulateTap();
        }
    }
	/// <summary>
	/// While the question is open, A confirms the purchase and B cancels it. Both return to
	/// browsing.
	/// </summary>
	private void UpdatePurchaseBoard()
    {
        if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
        {
			BuyItem();	                
            FinishAreYouSure();
			
			currentState = MenuState.SelectOutfit;
        }

        if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
        {
			FinishAreYouSure();
			currentState = MenuState.SelectOutfit;
        }
    }
	
	 protected override void BecameInactive()
    {
    }
}
