/*
 * A board shop carousel for picking and buying boards, driven by touch (Touch, Tap, TouchRelease)
 * and by gamepad (FUpdate and the menu-state methods). FadeOn builds BoardToDisplay from the
 * non-hidden entries of boardManager.boards, creates one PreFab instance per entry and sets up ten
 * AssetMgr bars. Kick uses Time.deltaTime to ease positions, so it expects repeated calls: each
 * call lays out the row, refreshes bar texts through CheckPurchase and polls the pad. Buying is
 * two-step: AskAreYouSure sets AreYouSureQuestion, which freezes swiping, and BuyItem or
 * FinishAreYouSure resolve it. FadeOff saves CurrentBoard and slides bars back; Kill destroys the
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoppingBoardsNew : ControllableMenu
{
	/// <summary>
	/// Number of carousel rows laid out by Kick; FadeOn sets it to 1, so Kick's row loop and Kill's
	/// outer loop each run once.
	/// </summary>
	private int NumTypes = 3;

	/// <summary>
	/// Pixel spacing between neighbouring items; Start rescales it with Mathfx.ScreenX.
	/// </summary>
	private int ClothingX = 128;

	/// <summary>
	/// Pixel spacing between rows; Start rescales it with Mathfx.ScreenY.
	/// </summary>
	private int ClothingY = 260;

	public int Sex = 1;

	public AssetControlMgr AssetMgr;

	public FEMaster femaster;

	public AudioClip swipeAudioClip;

	public AudioClip YesAudioClip;

	public AudioClip NoAudioClip;

	public AudioClip FailAudioClip;

	public float PopupBarsX;

	public GameObject avatar;

	public CharacterManager characterManager;

	public PlayerAnimation playerAnimation;

	public Clothing2d ClothingScript;

	public Character CurrentCharacter;

	public GUITexture CurBoard;

	public Color yesnocol;

	public GUITexture ArrowL;

	public GUITexture ArrowR;

	/// <summary>
	/// Growing time value fed to Mathf.PingPong in Kick to bob the arrows.
	/// </summary>
	private float ArrowPong;

	public BoardManager boardManager;

	/// <summary>
	/// PurchaseBar through SelectBar are AssetMgr bar indices, assigned in InitAssets in the order
	/// 3, 4, 5, 1, 7, 8, 9.
	/// </summary>
	private int PurchaseBar;

	private int YesBar;

	private int NoBar;

	private int MoneyBar;

	private int TitleBar;

	private int InfoBar;

	private int SelectBar;

	/// <summary>
	/// An index into boardManager.boards, not a carousel position: the board drawn in CurBoard and
	/// saved by FadeOff.
	/// </summary>
	private int CurrentBoard;

	public GameObject[] clothing;

	public GameObject TopObject;

	public GameObject PreFab;

	public GUITexture WhiteBar;

	public GUITexture WhiteBar2;

	/// <summary>
	/// WhiteBarX/WhiteBarX2 are current x offsets; Kick eases each toward its Target field.
	/// </summary>
	private float WhiteBarX;

	private float WhiteBarTargetX;

	private float WhiteBarX2;

	private float WhiteBarTargetX2;

	/// <summary>
	/// canpurchase, locked and owned are recomputed by CheckPurchase and read by Tap and
	/// UpdateSelectBoard.
	/// </summary>
	private bool canpurchase;

	private bool locked;

	private bool owned;

	private bool canAffordTheBoard;

	/// <summary>
	/// While true, Touch and TouchRelease return at once, and Tap only tests the Yes and No bars.
	/// </summary>
	private bool AreYouSureQuestion;

	/// <summary>
	/// Money is the real balance; DisplayMoney eases toward it so the on-screen counter rolls.
	/// </summary>
	private float Money;

	private float DisplayMoney;

	public int CurrentType;

	/// <summary>
	/// Carousel position; indexes BoardToDisplay and clothing, and Kick places this item at 0.6 of
	/// the screen width.
	/// </summary>
	private int CurrentItem;

	private int NumItems;

	/// <summary>
	/// Set on each single tap; Touch measures the horizontal drag from here.
	/// </summary>
	public float TapStartX;

	public float TapStartY;

	public GUITexture Logo;

	/// <summary>
	/// Drag offset in screen widths: TouchRelease and Kick multiply it by Screen.width.
	/// </summary>
	public float TapOffsetX;

	public float TapOffsetY;

	/// <summary>
	/// Leftover pixel gap after a snap; Kick eases it to 0 so the row slides into place.
	/// </summary>
	public float fadeX;

	public float fadeY;

	/// <summary>
	/// Runs from 1 (off screen) toward ClothingFadeTarget; FadeOn heads it to 0, FadeOff to 1.
	/// </summary>
	public float ClothingFade;

	public float ClothingFadeTarget;

	public int TapAccess;

	public bool fadeOff;

	/// <summary>
	/// Maps carousel position to boardManager.boards index, listing only boards that are not
	/// hidden.
	/// </summary>
	public int[] BoardToDisplay;

	private bool swipe;

	private MenuState currentState;

	private void Start()
	{
		ArrowL.enabled = false;
		ArrowR.enabled = false;
		// Spacing from the 128×260 layout is rescaled to the real screen before any item is
		// placed.
		ClothingX = (int)Mathfx.ScreenX(128f);
		ClothingY = (int)Mathfx.ScreenY(260f);
		CurrentBoard = 0;
		characterManager = (CharacterManager)avatar.GetComponent(typeof(CharacterManager));
		WhiteBar.enabled = false;
		// FInit runs here, before InitAssets has assigned YesBar and NoBar.
		FInit();
	}

	private void Update()
	{
	}

	public void Touch(float x, float y)
	{
		if (AreYouSureQuestion)
		{
			return;
		}
		fadeX = 0f;
		fadeY = 0f;
		float swipeDistance = 0f;
		// Only horizontal drag is tracked; TapOffsetY is held at 0.
		TapOffsetX = x - TapStartX;
		TapOffsetY = 0f;
		swipeDistance = Mathf.Abs(TapOffsetX);
		// Plays the swipe sound once per gesture; Tap clears swipe on the next press. The 0.1
		// threshold is a tenth of the screen width.
		if (!swipe && swipeDistance > 0.1f)
		{
			femaster.PlaySound(swipeAudioClip);
			swipe = true;
		}
	}

	public int Tap(float x, float y, bool doubleclick)
	{
		// -1 means no bar was hit; any other value is a bar index for the caller.
		int result = -1;
		swipe = false;
		if (!AreYouSureQuestion)
		{
			// A double tap only equips the board, and only if it is owned.
			if (doubleclick)
			{
				if (owned)
				{
					WearClothing();
				}
			}
			else
			{
				TapStartX = x;
				TapStartY = y;
				TapAccess = 0;
				// A hit on the purchase bar counts only when the current board can be bought;
				// otherwise the tap falls through to the other checks.
				if (AssetMgr.CheckSingleButton(PurchaseBar, x, y) && canpurchase)
				{
					AskAreYouSure();
				}
				else if (BarToSelect.HasValue)
				{
					result = BarToSelect.Value;
					BarToSelect = null;
				}
				else
				{
					result = AssetMgr.CheckButtons(x, y);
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
				// Yes buys and closes the prompt; No only closes it. The two checks are separate
				// ifs, not else-if.
				if (AssetMgr.CheckSingleButton(YesBar, x, y))
				{
					BuyItem();
					FinishAreYouSure();
				}
				if (AssetMgr.CheckSingleButton(NoBar, x, y))
				{
					FinishAreYouSure();
				}
			}
		}
		return result;
	}

	public void TouchRelease()
	{
		if (AreYouSureQuestion)
		{
			return;
		}
		float closestDistance = 100000f;
		int closestItem = -1;
		// Scroll position in pixels. Example: CurrentItem 2, ClothingX 128, TapOffsetX -0.25 on an
		// 800 px screen gives 200 + 256 = 456. Items 3 and 4 sit at 384 and 512, and 512 is
		// closer, so item 4 is picked and fadeX becomes 56.
		float scrollPosition = (0f - TapOffsetX) * (float)Screen.width + (float)(CurrentItem * ClothingX);
		for (int i = 0; i < NumItems; i++)
		{
			float itemPosition = i * ClothingX;
			float distance = Mathf.Abs(itemPosition - scrollPosition);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				// Keeps the signed gap to the chosen item so Kick can animate the snap instead of
				// jumping.
				fadeX = itemPosition - scrollPosition;
				closestItem = i;
			}
		}
		CurrentItem = closestItem;
		// With NumItems 0 the loop never runs and closestItem stays -1; these clamps hold the
		// index in 0..NumItems-1 only when NumItems is at least 1.
		if (CurrentItem < 0)
		{
			CurrentItem = 0;
		}
		if (CurrentItem >= NumItems)
		{
			CurrentItem = NumItems - 1;
		}
		TapOffsetX = 0f;
		TapOffsetY = 0f;
	}

	public bool Kick()
	{
		// PopupBarsX is the x used for the purchase bar's target positions.
		if (Mathfx.MachineVersion >= 1)
		{
			PopupBarsX = 0.13f;
		}
		ArrowL.enabled = false;
		ArrowR.enabled = false;
		ArrowPong += Time.deltaTime * 4f;
		// Bob offset swings between -0.005 and +0.005; the arrows move in opposite directions
		// about x 0.6.
		float arrowOffset = (Mathf.PingPong(ArrowPong, 1f) - 0.5f) * 0.01f;
		ArrowL.gameObject.transform.localPosition = new Vector3(0.6f - arrowOffset, 0.5f - ClothingFade, 0.4f);
		ArrowR.gameObject.transform.localPosition = new Vector3(0.6f + arrowOffset, 0.5f - ClothingFade, 0.4f);
		// An arrow shows only when there is a neighbour in that direction and no purchase prompt
		// is open.
		if (!AreYouSureQuestion)
		{
			if (CurrentItem < NumItems - 1)
			{
				ArrowR.enabled = true;
			}
			if (CurrentItem >= 1)
			{
				ArrowL.enabled = true;
			}
		}
		// Frame-rate independent easing: each call closes about 5·deltaTime of the gap to the
		// target.
		WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime * 5f);
		Rect pixelInset = WhiteBar.pixelInset;
		pixelInset.x = WhiteBarX;
		WhiteBar.pixelInset = pixelInset;
		WhiteBarX2 = Mathf.Lerp(WhiteBarX2, WhiteBarTargetX2, Time.deltaTime * 5f);
		pixelInset = WhiteBar2.pixelInset;
		pixelInset.x = WhiteBarX2;
		WhiteBar2.pixelInset = pixelInset;
		CurBoard.texture = ClothingScript.GetBoard(CurrentBoard);
		pixelInset = CurBoard.pixelInset;
		// The current-board picture slides left by up to 100 scaled pixels as ClothingFade rises
		// toward 1.
		pixelInset.x = Mathfx.ScreenX(-230f) - ClothingFade * Mathfx.ScreenX(100f);
		CurBoard.pixelInset = pixelInset;
		ClothingFade = Mathf.Lerp(ClothingFade, ClothingFadeTarget, Time.deltaTime * 6f);
		fadeX = Mathf.Lerp(fadeX, 0f, Time.deltaTime * 4f);
		fadeY = Mathf.Lerp(fadeY, 0f, Time.deltaTime * 4f);
		float itemX;
		// Row y: screen centre plus the row offset. The next line adds
		// -Screen.height·(CurrentType+1) scaled by ClothingFade, so the row sits off screen at
		// fade 1 and in place at fade 0.
		float itemY = (float)(Screen.height / 2) + TapOffsetY * (float)Screen.height + (float)(CurrentType * ClothingY) - fadeY;
		itemY += ClothingFade * (float)(-Screen.height * CurrentType - Screen.height);
		for (int i = 0; i < NumTypes; i++)
		{
			// Only the active row follows the finger and the snap offset; other rows stay at their
			// resting spot.
			if (i == CurrentType)
			{
				// Example: width 800, CurrentItem 2, ClothingX 128, no drag: item 0 lands at 480 -
				// 256 = 224, so item 2 lands at 480.
				itemX = (float)Screen.width * 0.6f + TapOffsetX * (float)Screen.width - (float)(CurrentItem * ClothingX) + fadeX;
			}
			else
			{
				itemX = (float)Screen.width * 0.6f - (float)(CurrentItem * ClothingX);
			}
			if (Mathfx.MachineVersion == 2)
			{
				itemX += 50f;
			}
			for (int j = 0; j < NumItems; j++)
			{
				// Each row pass positions the same clothing objects, stepping x by ClothingX.
				ClothingItemCtl clothingItemCtl = (ClothingItemCtl)clothing[j].GetComponent(typeof(ClothingItemCtl));
				clothingItemCtl.SetPos(itemX, itemY);
				itemX += (float)ClothingX;
			}
			itemY -= (float)ClothingY;
		}
		// After FadeOff, purchase bars stop being updated so they can slide out.
		if (!fadeOff)
		{
			CheckPurchase();
		}
		// Returns true on a fresh B press or when AssetMgr.IsBarAtTarget(0) holds; bar 0 is the
		// "Finished" bar.
		bool backPressed = FUpdate();
		return backPressed || AssetMgr.IsBarAtTarget(0);
	}

	private BoardInfo GetBoardItem(int num)
	{
		// Two-step lookup: carousel position to board index to BoardInfo.
		int boardIndex = BoardToDisplay[num];
		return boardManager.boards[boardIndex];
	}

	public void CheckPurchase()
	{
		// The counter eases toward Money at 2·deltaTime, and the shown value is truncated to an
		// int.
		DisplayMoney = Mathf.Lerp(DisplayMoney, Money, Time.deltaTime * 2f);
		int shownMoney = (int)DisplayMoney;
		AssetMgr.SetBarText(MoneyBar, Language.Translate("Mondos") + " : " + shownMoney);
		// While the prompt is open only the money text changes, so the flags keep the values that
		// opened it.
		if (AreYouSureQuestion)
		{
			return;
		}
		canpurchase = false;
		locked = false;
		owned = false;
		BoardInfo boardItem = GetBoardItem(CurrentItem);
		// Flags are set only when no drag is in progress; during a drag all stay false and the
		// title and info bars slide out to x -1.3.
		if (TapOffsetX == 0f && TapOffsetY == 0f)
		{
			if (!boardItem.owned)
			{
				canpurchase = true;
			}
			else
			{
				owned = true;
			}
			// Locked overrides the rest: a locked board is neither owned nor purchasable.
			if (!boardItem.unlocked)
			{
				locked = true;
				owned = false;
				canpurchase = false;
			}
			if (Mathfx.MachineVersion == 2)
			{
				AssetMgr.SetBarTargetPosition(InfoBar, -0.08f, 0.08f);
				AssetMgr.SetBarTargetPosition(TitleBar, -0.08f, 0.25f);
			}
			else
			{
				AssetMgr.SetBarTargetPosition(InfoBar, -0.12f, 0.08f);
				AssetMgr.SetBarTargetPosition(TitleBar, -0.12f, 0.25f);
			}
			if (owned)
			{
				// Passes CurrentItem, the carousel position, to SetBoard.
				boardManager.SetBoard(CurrentItem);
			}
		}
		else
		{
			AssetMgr.SetBarTargetPosition(InfoBar, -1.3f, 0.08f);
			AssetMgr.SetBarTargetPosition(TitleBar, -1.3f, 0.25f);
			AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -1.1f);
		}
		AssetMgr.SetBarText(TitleBar, boardItem.boardName);
		if (owned)
		{
			AssetMgr.SetBarText(InfoBar, boardItem._tx + "\n\n" + Language.Translate("My Ride"));
		}
		else
		{
			AssetMgr.SetBarText(InfoBar, boardItem._tx + "\n\n" + Language.Translate("Mondos") + " : " + boardItem.cost);
		}
		// Locked boards show a "Locked" label and push SelectBar off to x 2.
		if (locked)
		{
			AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -0.1f);
			AssetMgr.SetBarText(PurchaseBar, Language.Translate("Locked"));
			AssetMgr.SetBarWidth(PurchaseBar, 120f);
			AssetMgr.SetBarTargetPosition(SelectBar, 2f, -0.4f, true);
			AssetMgr.SetBarText(SelectBar, Language.Translate("Purchase"));
		}
		else
		{
			AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -1.3f);
			if (canpurchase)
			{
				// Compared against the real Money, not the eased DisplayMoney.
				if (boardItem.cost <= Money)
				{
					// A gamepad uses SelectBar as its action prompt; touch uses PurchaseBar as the
					// tap target.
					if (ControllerType == ControllerType.GamePad)
					{
						AssetMgr.SetBarTargetPosition(SelectBar, 0.74f, -0.4f, false);
						AssetMgr.SetBarText(SelectBar, Language.Translate("Purchase"));
					}
					else
					{
						AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -0.1f);
						AssetMgr.SetBarText(PurchaseBar, Language.Translate("Purchase"));
						AssetMgr.SetBarWidth(PurchaseBar, 120f);
					}
					canAffordTheBoard = true;
				}
				else
				{
					canAffordTheBoard = false;
					if (ControllerType == ControllerType.GamePad)
					{
						AssetMgr.SetBarTargetPosition(SelectBar, 2f, -0.4f, true);
						AssetMgr.SetBarText(SelectBar, Language.Translate("Purchase"));
					}
				}
			}
			else if (ControllerType == ControllerType.GamePad)
			{
				AssetMgr.SetBarTargetPosition(SelectBar, 2f, -0.4f, true);
				AssetMgr.SetBarText(SelectBar, Language.Translate("Purchase"));
			}
		}
		// For owned boards this block sets the prompt to "Select" on gamepad and the label to "My
		// Ride" on touch.
		if (owned)
		{
			if (ControllerType == ControllerType.GamePad)
			{
				AssetMgr.SetBarTargetPosition(SelectBar, 0.74f, -0.4f, false);
				AssetMgr.SetBarText(SelectBar, Language.Translate("Select"));
			}
			else
			{
				AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -1.3f);
				AssetMgr.SetBarText(PurchaseBar, Language.Translate("My Ride"));
				AssetMgr.SetBarWidth(PurchaseBar, 120f);
			}
		}
	}

	private void AskAreYouSure()
	{
		// Plays YesAudioClip only when Mathfx.MachineVersion is 1 or more.
		if (Mathfx.MachineVersion >= 1)
		{
			femaster.PlaySound(YesAudioClip);
		}
		// The Yes and No bars slide in, while bar 0 ("Finished") and SelectBar slide off to the
		// sides.
		AreYouSureQuestion = true;
		AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -0.1f);
		AssetMgr.SetBarText(PurchaseBar, Language.Translate("Are You Sure?"));
		AssetMgr.SetBarWidth(PurchaseBar, 190f);
		AssetMgr.SetBarTargetPosition(YesBar, 0.8f, -0.4f);
		AssetMgr.SetBarTargetPosition(NoBar, -0.8f, -0.4f);
		AssetMgr.SetBarTargetPosition(0, -2f, -0.4f);
		AssetMgr.SetBarTargetPosition(SelectBar, 2f, -0.4f, true);
		AssetMgr.SetBarText(SelectBar, Language.Translate("Purchase"));
	}

	private void BuyItem()
	{
		// Deducts cost with no balance check here; the callers gate on canpurchase, and the
		// gamepad path also on canAffordTheBoard.
		BoardInfo boardItem = GetBoardItem(CurrentItem);
		boardItem.owned = true;
		Money -= boardItem.cost;
		// The balance is stored under "mondoPoints" as an int, the same key FadeOn reads.
		PlayerPrefs.SetInt("mondoPoints", (int)Money);
		// When every board is owned, femaster.Crystal_AllBoards is called before ownership is
		// saved.
		if (boardManager.iOwnEmAll())
		{
			femaster.Crystal_AllBoards();
		}
		boardManager.SavePrefabInfo();
		AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -0.7f);
		// A new purchase is equipped at once.
		WearClothing();
		femaster.PlaySound(YesAudioClip);
	}

	private void FinishAreYouSure()
	{
		// Puts the bars back to browsing layout. NoAudioClip plays here on every close, so a
		// confirmed purchase plays both the yes and no clips.
		AreYouSureQuestion = false;
		AssetMgr.SetBarText(PurchaseBar, Language.Translate("Purchase"));
		AssetMgr.SetBarWidth(PurchaseBar, 100f);
		AssetMgr.SetBarTargetPosition(PurchaseBar, PopupBarsX, -0.32f);
		AssetMgr.SetBarTargetPosition(SelectBar, 0.74f, -0.4f, false);
		AssetMgr.SetBarTargetPosition(YesBar, 2f, -1.4f);
		AssetMgr.SetBarTargetPosition(NoBar, -2f, -0.4f);
		AssetMgr.SetBarTargetPosition(0, -0.8f, -0.4f);
		femaster.PlaySound(NoAudioClip);
	}

	public void WearClothing()
	{
		// Converts carousel position to a board index; boardManager only receives it on FadeOff.
		CurrentBoard = BoardToDisplay[CurrentItem];
		femaster.PlaySound(YesAudioClip);
	}

	public void FadeOn()
	{
		// The saved board becomes CurrentBoard, which the loops below turn into a carousel
		// position.
		boardManager.LoadCurrentBoard();
		CurrentBoard = boardManager.GetBoardIndex();
		CurrentItem = 0;
		AreYouSureQuestion = false;
		ClothingFade = 1f;
		ClothingFadeTarget = 0f;
		// The balance is read from "mondoPoints", 0 if absent, with no counter roll on entry.
		DisplayMoney = (Money = PlayerPrefs.GetInt("mondoPoints", 0));
		// Both white bars start off screen and ease in through Kick.
		WhiteBarX = Mathfx.ScreenX(600f);
		WhiteBarTargetX = Mathfx.ScreenX(40f);
		WhiteBar.enabled = true;
		WhiteBarX2 = Mathfx.ScreenX(-200f);
		WhiteBarTargetX2 = 0f;
		WhiteBar2.enabled = true;
		CurBoard.enabled = true;
		NumTypes = 1;
		ClothingScript.LoadAllBoards();
		// Two passes: the first counts visible boards to size BoardToDisplay, the second fills it.
		// Both index boardManager.boards up to ClothingScript.GetNumBoards(), so that list must be
		// at least as long.
		int visibleCount = 0;
		for (int i = 0; i < ClothingScript.GetNumBoards(); i++)
		{
			if (!boardManager.boards[i].hidden)
			{
				if (Debug.isDebugBuild)
				{
					Debug.Log(boardManager.boards[i].boardName);
				}
				visibleCount++;
			}
		}
		NumItems = visibleCount;
		BoardToDisplay = new int[visibleCount];
		visibleCount = 0;
		for (int j = 0; j < ClothingScript.GetNumBoards(); j++)
		{
			if (!boardManager.boards[j].hidden)
			{
				// Example: boards 0–4 with 1 and 3 hidden give BoardToDisplay {0, 2, 4};
				// CurrentBoard 2 puts CurrentItem at 1. If the current board is hidden,
				// CurrentItem stays 0.
				if (CurrentBoard == j)
				{
					CurrentItem = visibleCount;
				}
				BoardToDisplay[visibleCount] = j;
				visibleCount++;
			}
		}
		avatar.SetActiveRecursively(false);
		clothing = new GameObject[NumItems];
		for (int k = 0; k < NumItems; k++)
		{
			int boardIndex = BoardToDisplay[k];
			// One instance per visible board, parented to TopObject and named "I" plus its
			// position.
			clothing[k] = (GameObject)Object.Instantiate(PreFab, new Vector3(0f, -0.02f, -0.1f), Quaternion.identity);
			clothing[k].transform.parent = TopObject.transform;
			clothing[k].name = "I" + k;
			ClothingItemCtl clothingItemCtl = (ClothingItemCtl)clothing[k].GetComponent(typeof(ClothingItemCtl));
			Texture board = ClothingScript.GetBoard(boardIndex);
			// Each item is sized 54×180 through Mathfx.KeepAspectScreen, then given that board's
			// texture.
			float width = Mathfx.KeepAspectScreen(54f);
			float height = Mathfx.KeepAspectScreen(180f);
			clothingItemCtl.SetSize(width, height);
			clothingItemCtl.SetTexture(board);
		}
		// InitAssets must run first: BecameActive attaches gamepad icons to bars it set up.
		InitAssets();
		BecameActive();
	}

	public void FadeOff()
	{
		// Stops Kick from calling CheckPurchase while everything slides out.
		fadeOff = true;
		ClothingFade = 0f;
		ClothingFadeTarget = 1f;
		// The equipped board is committed and saved here, when the shop is left.
		boardManager.SetBoard(CurrentBoard);
		boardManager.SaveCurrentBoard();
		boardManager.SavePrefabInfo();
		FadeOffAssets();
		WhiteBarTargetX = Mathfx.ScreenX(600f);
		WhiteBarTargetX2 = Mathfx.ScreenX(-200f);
		BecameInactive();
	}

	public void Kill()
	{
		ArrowL.enabled = false;
		ArrowR.enabled = false;
		WhiteBar.enabled = false;
		WhiteBar2.enabled = false;
		fadeOff = false;
		CurBoard.enabled = false;
		// Frees every instance from FadeOn; with NumTypes 1 each is destroyed once.
		for (int i = 0; i < NumTypes; i++)
		{
			for (int j = 0; j < NumItems; j++)
			{
				int itemIndex = j;
				Object.Destroy(clothing[itemIndex]);
			}
		}
		ClothingScript.DestroyAll();
		clothing = null;
		avatar.SetActiveRecursively(false);
		// Ten bars are turned off, matching indices 0–9 made by InitAssets.
		for (int k = 0; k < 10; k++)
		{
			AssetMgr.SetBarActive(k, false);
		}
	}

	private void InitAssets()
	{
		// Bars are numbered in creation order, 0 to 9: Finished, money, "Boards", purchase, Yes,
		// No, "Surfboards", title, info, select. BecameActive relies on select being 9.
		int bar = 0;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, -2f, -0.4f);
		AssetMgr.SetBarTargetPosition(bar, -0.8f, -0.4f);
		AssetMgr.SetFont(bar, 1);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, "   " + Language.Translate("Finished"));
		AssetMgr.SetBarWidth(bar, 256f);
		// Start_Coroutine is called on most bars, but not on the title bar.
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, 5f);
		AssetMgr.SetBarColour(bar, Color.black);
		bar++;
		MoneyBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, 2f, 0.3f);
		AssetMgr.SetBarTargetPosition(bar, 0.68f, 0.3f);
		AssetMgr.SetFont(bar, 0);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("Enter Name"));
		AssetMgr.SetBarWidth(bar, 256f);
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, -6.3f);
		AssetMgr.SetBarColour(bar, new Color(0.16f, 0.345f, 0.435f));
		AssetMgr.SetAlignment(bar, 1);
		AssetMgr.SetZ(bar, 0.1f);
		bar++;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, 2f, 0.3f);
		AssetMgr.SetBarTargetPosition(bar, 2.7f, 0.3f);
		AssetMgr.SetFont(bar, 2);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("Boards"));
		AssetMgr.SetBarWidth(bar, 256f);
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, -4f);
		AssetMgr.SetBarColour(bar, new Color(0.16f, 0.345f, 0.435f));
		bar++;
		PurchaseBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, 0f, -1.4f);
		AssetMgr.SetBarTargetPosition(bar, 0f, -1.35f);
		AssetMgr.SetFont(bar, 2);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.black);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("Purchase"));
		AssetMgr.SetBarWidth(bar, 150f);
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, 0f);
		AssetMgr.SetBarColour(bar, new Color(0.16f, 0.345f, 0.435f));
		AssetMgr.SetBarHeight(bar, 0.6f);
		AssetMgr.SetZ(bar, 2f);
		bar++;
		YesBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, -0.15f, -2f);
		AssetMgr.SetBarTargetPosition(bar, -0.15f, -0.8f);
		AssetMgr.SetFont(bar, 2);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("Yes") + "  ");
		AssetMgr.SetBarWidth(bar, 90f);
		AssetMgr.SetTextOffset(bar, -2f);
		AssetMgr.SetBarColour(bar, Color.black);
		AssetMgr.SetBarHeight(bar, 0.8f);
		// With a pad connected, Yes and No move to the sides at full width, as a side slot for
		// each button icon.
		if (GamePadController.Instance.CurrentDevice != null)
		{
			AssetMgr.SetBarPosition(bar, 2f, -1.4f);
			AssetMgr.SetBarTargetPosition(bar, 2.74f, -1.4f);
			AssetMgr.SetBarWidth(bar, 256f);
			AssetMgr.SetTextOffset(bar, -6f);
		}
		AssetMgr.Start_Coroutine(bar);
		bar++;
		NoBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, 0.15f, -2f);
		AssetMgr.SetBarTargetPosition(bar, 0.15f, -0.8f);
		AssetMgr.SetFont(bar, 2);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("No"));
		AssetMgr.SetBarWidth(bar, 90f);
		AssetMgr.SetTextOffset(bar, 0f);
		AssetMgr.SetBarColour(bar, Color.black);
		AssetMgr.SetBarHeight(bar, 0.8f);
		if (GamePadController.Instance.CurrentDevice != null)
		{
			AssetMgr.SetBarPosition(bar, -2f, -0.4f);
			AssetMgr.SetBarTargetPosition(bar, -2.8f, -0.4f);
			AssetMgr.SetBarWidth(bar, 256f);
			AssetMgr.SetTextOffset(bar, 5f);
		}
		AssetMgr.Start_Coroutine(bar);
		bar++;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, 2f, 0.4f);
		AssetMgr.SetBarTargetPosition(bar, 0.54f, 0.4f);
		AssetMgr.SetFont(bar, 2);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("Surfboards"));
		AssetMgr.SetBarWidth(bar, 256f);
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, -6.3f);
		AssetMgr.SetBarColour(bar, Color.black);
		AssetMgr.SetAlignment(bar, 1);
		AssetMgr.SetZ(bar, 0.3f);
		bar++;
		TitleBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, -1.3f, 0.2f);
		AssetMgr.SetBarTargetPosition(bar, -0.25f, 0.2f);
		AssetMgr.SetFont(bar, 2);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 0);
		AssetMgr.SetColour(bar, Color.black);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("title"));
		AssetMgr.SetTextOffset(bar, 0f);
		AssetMgr.SetAlignment(bar, 2);
		bar++;
		InfoBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, -1.5f, 0.1f);
		AssetMgr.SetBarTargetPosition(bar, 0f, 0.1f);
		AssetMgr.SetFont(bar, 0);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 0);
		AssetMgr.SetColour(bar, Color.black);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("info"));
		AssetMgr.SetBarWidth(bar, 256f);
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, 0f);
		AssetMgr.SetBarColour(bar, new Color(0.16f, 0.345f, 0.435f));
		AssetMgr.SetAlignment(bar, 2);
		bar++;
		SelectBar = bar;
		AssetMgr.SetBarActive(bar, true);
		AssetMgr.SetBarPosition(bar, 2f, -0.4f);
		AssetMgr.SetBarTargetPosition(bar, 0.74f, -0.4f);
		AssetMgr.SetFont(bar, 1);
		AssetMgr.SetRotation(bar, Vector3.zero);
		AssetMgr.SetGuiTexture(bar, 1);
		AssetMgr.SetColour(bar, Color.white);
		AssetMgr.SetMargin(bar, 120f);
		AssetMgr.SetBarText(bar, Language.Translate("Select") + " ");
		AssetMgr.SetBarWidth(bar, 256f);
		AssetMgr.Start_Coroutine(bar);
		AssetMgr.SetTextOffset(bar, -5f);
		AssetMgr.SetBarColour(bar, Color.black);
		bar++;
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100f, 80f);
		AssetMgr.SetLogoPosition(-1f, 0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
	}

	private void FadeOffAssets()
	{
		// Sends all ten bars back to their start positions and stops their coroutines.
		for (int i = 0; i < 10; i++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
	}

	protected override void FInit()
	{
		currentState = MenuState.SelectBoard;
		// Bars lists YesBar and NoBar, which here still hold their default of 0, since InitAssets
		// has not run yet.
		Bars = new List<int>
		{
			YesBar,
			NoBar
		};
		// Both buttons start marked as down, so the "down and not last down" checks cannot fire
		// until LastButtonState turns false.
		LastButtonState = new Dictionary<GamePadButton, bool>
		{
			{
				GamePadButton.Button_A,
				true
			},
			{
				GamePadButton.Button_B,
				true
			}
		};
	}

	protected override void BecameActive()
	{
		base.BecameActive();
		FBeforeUpdate();
		base.FUpdate();
		// Gamepad icons: B on bar 0 (Finished) and No, A on bar 9 (select) and Yes. In gamepad
		// mode CurrentDevice is dereferenced, so a device must be present.
		SelectedBarIndex = 0;
		if (ControllerType != ControllerType.GamePad)
			return;
		BarControl barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
		barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
		barControl = AssetMgr.BarComponent[9].GetComponent(typeof(BarControl)) as BarControl;
		barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
		barControl = AssetMgr.BarComponent[YesBar].GetComponent(typeof(BarControl)) as BarControl;
		barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
		barControl = AssetMgr.BarComponent[NoBar].GetComponent(typeof(BarControl)) as BarControl;
		barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
	}

	protected override bool FUpdate()
	{
		FBeforeUpdate();
		if (ControllerType == ControllerType.GamePad)
		{
			UpdateMenuState(currentState);
			// Edge test for a fresh B press, taken before base.FUpdate runs.
			bool result = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];
			base.FUpdate();
			return result;
		}
		return false;
	}

	private void UpdateMenuState(MenuState currentState)
	{
		switch (currentState)
		{
		case MenuState.SelectBoard:
			UpdateSelectBoard();
			break;
		case MenuState.Purchase:
			UpdatePurchaseBoard();
			break;
		}
	}

	private void UpdateSelectBoard()
	{
		// Stick input repeats at most every 0.2 s; the ±0.5 threshold ignores small stick drift.
		if (Time.time - LastChangeTime > 0.2f)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
			{
				CurrentItem++;
				LastChangeTime = Time.time;
			}
			else if ((double)GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5)
			{
				CurrentItem--;
				LastChangeTime = Time.time;
			}
		}
		// Clamps after each step so holding the stick stops at either end.
		if (CurrentItem < 0)
		{
			CurrentItem = 0;
		}
		if (CurrentItem >= NumItems)
		{
			CurrentItem = NumItems - 1;
		}
		// A equips an owned board, or opens the prompt only when the board is unlocked,
		// purchasable and affordable.
		if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
		{
			if (owned)
			{
				WearClothing();
			}
			else if (!locked && canpurchase && canAffordTheBoard)
			{
				AskAreYouSure();
				this.currentState = MenuState.Purchase;
			}
		}
		if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
		{
			// B queues bar 0 and simulates a tap, so Tap returns 0 as if "Finished" was touched.
			BarToSelect = 0;
			femaster.SimulateTap();
		}
	}

	private void UpdatePurchaseBoard()
	{
		// In the prompt A confirms and B cancels; both return the menu to browsing.
		if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
		{
			BuyItem();
			FinishAreYouSure();
			currentState = MenuState.SelectBoard;
		}
		if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
		{
			FinishAreYouSure();
			currentState = MenuState.SelectBoard;
		}
	}

	protected override void BecameInactive()
	{
	}

	/// <summary>
	/// Gamepad menu modes: browsing boards or answering the purchase prompt.
	/// </summary>
	private enum MenuState
	{
		SelectBoard,
		Purchase
	}
}
