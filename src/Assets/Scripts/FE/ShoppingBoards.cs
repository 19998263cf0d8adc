/*
 * Runs the board shop: a 3D board model the player can spin, lift and pinch-zoom, plus bars to
 * browse boards, switch to stats, and buy with points kept in PlayerPrefs. FadeOn sets up five
 * bars and loads the current board from BoardManager. Tap reacts to bar hits and moves into and
 * out of a confirm-purchase mode held in confirmBuy. Touch turns drags into spin and lift
 * velocities, which Kick, run each frame, integrates, damps and applies to the model along with
 * pinch zoom.
 */
using UnityEngine;

public class ShoppingBoards : MonoBehaviour {
	public AssetControlMgr AssetMgr;
	
	public BoardManager boardManager;

	public GameObject surfboard;

	public FEMaster femaster;

	public AudioClip selectAudioClip;
	public AudioClip moneyAudioClip;
	public AudioClip cancelAudioClip;
	public AudioClip swipeAudioClip;

	private string mpString = "Current MP: ";

	public Color textColour = new Color(100.0f, 100.0f, 255.0f, 255.0f);

	public GUIText mpText;
	public GUIText boardNameText;
	public GUIText statsText;
	public GUIText descriptionText;
	
	/// <summary>
	/// Point balance shown in mpText; FadeOn loads it and a purchase writes it back to PlayerPrefs.
	/// </summary>
	private int mondoPoints;

	private bool showingStats;

	/// <summary>
	/// While true, Tap reads bar 0 as cancel and bar 3 as confirm and ignores every other bar.
	/// </summary>
	private bool confirmBuy;

	private Transform surfBoardTransform;
	
	private float boardYPos;
	private float boardZPos;

	/// <summary>
	/// X and Z rotation stay fixed; only boardYRot changes, driven by boardRotVel.
	/// </summary>
	private float boardXRot = 270;
	private float boardYRot;
	private float boardZRot = 90;

	/// <summary>
	/// Last touch position; Touch measures each move from it, and Tap seeds it when a drag starts.
	/// </summary>
	private float firstX;
	private float firstY;

	private float boardRotVel = 0;
	private float boardYVel = 0;

	private bool swipePlayed = false;

	public float Multiplier = 1500.0f;
	
	private bool zoomingIn = false;
	
	/// <summary>
	/// Pinch distance from the previous frame; 0 means no pinch is in progress.
	/// </summary>
	private float lastdist;
	private bool firstPinch = true;

	void Start () {

		// A FEMaster is looked up by tag only when none was assigned.
		if(!femaster)
		{
			GameObject mastergameobj = GameObject.FindWithTag("FEMaster");
			femaster = (FEMaster)mastergameobj.GetComponent(typeof(FEMaster));
		}

		if (!boardManager)
		{
			boardManager = (BoardManager)this.gameObject.GetComponent(typeof(BoardManager));
		}
		
		surfboard.SetActiveRecursively(false);
		
		mpText.enabled = false;
		boardNameText.enabled = false;
		statsText.enabled = false;
		descriptionText.enabled = false;

		mpText.material.color = textColour;
		boardNameText.material.color = textColour;
		statsText.material.color = textColour;
		descriptionText.material.color = textColour;
		
		surfBoardTransform = surfboard.transform;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public int Tap(float x, float y, bool doubleclick) {
		
		// A non-double tap starts a new drag: the start point is stored and the swipe sound is
		// re-armed.
		if (!doubleclick)
		{
			firstX = x;
			firstY = y;
			swipePlayed = false;

		}
		
		int result = AssetMgr.CheckButtons(x, y);
		
		if (confirmBuy)
		{
			switch (result) {
			case 0: // CANCEL
				confirmBuy = false;
				
				AssetMgr.SetBarText(0, "BACK");
				AssetMgr.SetBarWidth(0, 200);
				AssetMgr.SetMargin(0, 120);
	
				// Cancel restores browsing: bar 0 reads BACK again and bars 1, 2 and 4 return to
				// their InitAssets targets.
				SetBoardInfo(boardManager.GetCurrentBoard());

				femaster.PlaySound(cancelAudioClip);
				
				AssetMgr.SetBarTargetPosition(1, -0.65f, 0.4f);
				AssetMgr.SetBarTargetPosition(2, 0.65f, 0.4f);
				AssetMgr.SetBarTargetPosition(4, -0.65f, 0.0f);
				return -1;
				
			case 3: // CONFIRM
				Board board = boardManager.GetCurrentBoard();
				// The purchase goes ahead only if the balance covers the cost; otherwise only the
				// cancel sound plays and confirm mode stays on.
				if (board.cost <= mondoPoints)
				{
					boardManager.BuyCurrentBoard();
					femaster.PlaySound(moneyAudioClip);
					
					confirmBuy = false;
					
					AssetMgr.SetBarText(0, "BACK");
					AssetMgr.SetBarWidth(0, 200);
					AssetMgr.SetMargin(0, 120);
						
					// The new balance is saved at once, e.g. 1500 points and a cost of 400 store
					// 1100.
					mondoPoints -= board.cost;
					mpText.text = mpString + mondoPoints;
					PlayerPrefs.SetInt("mondoPoints", mondoPoints);
					
					SetBoardInfo(boardManager.GetCurrentBoard());
					
					boardManager.UnlockBoard("Shortboard");
				
					AssetMgr.SetBarTargetPosition(1, -0.65f, 0.4f);
					AssetMgr.SetBarTargetPosition(2, 0.65f, 0.4f);
					AssetMgr.SetBarTargetPosition(4, -0.65f, 0.0f);
				}
				else
				{
					femaster.PlaySound(cancelAudioClip);
				}
				return -1;
				
			default:
				return -1;
			}
		}


		
		switch (result) {
		case 0: // BACK
			// BACK is the only hit returned to the caller; every other outcome returns -1.
			return result;
			
		case 1: // PREV
			boardManager.DecrementBoard();
				
			SetBoardInfo(boardManager.GetCurrentBoard());

			femaster.PlaySound(selectAudioClip);
			return -1;
			
		case 2: // NEXT
			boardManager.IncrementBoard();	
				
			SetBoardInfo(boardManager.GetCurrentBoard());

			femaster.PlaySound(selectAudioClip);
			return -1;
			
		case 3: // BUY
			femaster.PlaySound(selectAudioClip);
				confirmBuy = true;
					
				// Confirm mode sends PREV, NEXT and STATS to far targets and relabels bars 0 and 3
				// as CANCEL and CONFIRM.
				AssetMgr.SetBarTargetPosition(1, -3f, 0.4f);
				AssetMgr.SetBarTargetPosition(2, 2f, 0.4f);
				AssetMgr.SetBarTargetPosition(4, -2f, 0.0f);
				
				AssetMgr.SetBarText(0, "CANCEL");
				AssetMgr.SetBarWidth(0, 230);
				AssetMgr.SetMargin(0, 120);
					
				AssetMgr.SetBarText(3, "CONFIRM");
				AssetMgr.SetBarTargetPosition(3, 0.5f, -0.4f);
				AssetMgr.SetBarWidth(3, 250);
			return -1;
			
		case 4: // STATS/DETAILS
			// Switches between stats and description text; bar 4 is relabelled with the view a tap
			// would show next.
			if (showingStats)
			{
				statsText.enabled = false;
				descriptionText.enabled = true;
				showingStats = false;
				
				AssetMgr.SetBarText(4, "STATS");
				AssetMgr.SetBarWidth(4, 210);
				AssetMgr.SetMargin(4, 120);
			}
			else
			{
				statsText.enabled = true;
				descriptionText.enabled = false;
				showingStats = true;

				AssetMgr.SetBarText(4, "DETAILS");
				AssetMgr.SetBarWidth(4, 230);
				AssetMgr.SetMargin(4, 120);

			}
			femaster.PlaySound(selectAudioClip);
			return -1;
			
		default:
			return -1;
		}
	}

	public void Touch(float x, float y)
	{
		// Each call measures from the previous position and then stores the new one, so only fresh
		// movement counts. E.g. x going from 0.50 to 0.49 gives xDelta 15 and adds 2.25 to
		// boardRotVel.
		float xDelta = (firstX - x) * Multiplier;
		firstX = x;
		boardRotVel += xDelta * 0.15f;
		
		float yDelta = (firstY - y) * Multiplier;
		firstY = y;
		boardYVel -= yDelta * 0.0015f;

		// The swipe sound plays once per drag, when a single move exceeds 50 scaled units.
		if ((Mathf.Abs(xDelta) + Mathf.Abs(yDelta)) > 50f && !swipePlayed)
		{
			swipePlayed = true;
			femaster.PlaySound(swipeAudioClip);
		}


	}
	
	public void FadeOn()
	{
		InitAssets();

		
		surfboard.SetActiveRecursively(true);
		
		showingStats = false;
		confirmBuy = false;
		
		mondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);

		// The balance never shows below 1000, even if less was saved.
		if (mondoPoints < 1000)
			mondoPoints = 1000;
		
		mpText.text = mpString + mondoPoints;
		
		mpText.enabled = true;
		boardNameText.enabled = true;
		descriptionText.enabled = true;

		
		boardManager.LoadCurrentBoard();
		SetBoardInfo(boardManager.GetCurrentBoard());
		
		// Velocities and pose are reset so each visit starts with the board still and at Y
		// rotation 180.
		boardRotVel = 0;
		boardYVel = 0;

		boardYRot = 180;
		boardYPos = 0;
		boardZPos = -4;

		surfBoardTransform.position = new Vector3(0.0f, boardYPos, boardZPos);
		surfBoardTransform.rotation = Quaternion.Euler(boardXRot, boardYRot, boardZRot);
	}
	
	public void FadeOff()
	{
		FadeOffAssets();
		
		surfboard.SetActiveRecursively(false);
	}
	
	public bool Kick()
	{
		float ds = Time.smoothDeltaTime;
		
		if (femaster.Pinching())
		{
			float distance = femaster.GetPinchDistance();
			// Seeding with the current distance makes the first pinch frame give zero delta
			// instead of a jump.
			if (lastdist == 0) lastdist = distance;
			float delta = lastdist - distance;
			lastdist = distance;
			// Closing fingers shrink the distance, giving a positive delta that raises boardZPos;
			// the clamp keeps it between -3.25 and -1.0.
			boardZPos += delta * 0.01f;
			boardZPos = Mathf.Clamp(boardZPos, -3.25f, -1.0f);
			
			// Only moves over 10 affect the sound: the first records the direction and plays it,
			// and later ones play it only when the direction reverses.
			if (Mathf.Abs(delta) > 10f)
			{
				if (firstPinch)
				{
					firstPinch = false;
					if (delta > 0)
					{
						zoomingIn = false;
					}
					else
					{
						zoomingIn = true;
					}
					femaster.PlaySound(swipeAudioClip);
				}
				else
				{
				
					if (zoomingIn)
					{
						if (delta > 0f)
						{
							femaster.PlaySound(swipeAudioClip);
							zoomingIn = false;
						}
					}
					else
					{
						if (delta < 0f)
						{
							femaster.PlaySound(swipeAudioClip);
							zoomingIn = true;
						}
					}
					
				}
			}
			
		}
		else
		{
			// Releasing the pinch resets the direction tracking and the distance seed for the next
			// pinch.
			firstPinch = true;
			lastdist = 0;
		}

		
		boardYPos += boardYVel * ds;
		boardYPos = Mathf.Clamp(boardYPos, -1.0f, 1.0f);
		
		// The loops below keep rotation above 0 and below 360; exactly 0 becomes 360.
		boardYRot += boardRotVel * ds;
		while (boardYRot >= 360) boardYRot -= 360;
		while (boardYRot <= 0) boardYRot += 360;
		
		// Frame-scaled damping: at ds 0.016 each velocity keeps 0.9856 of its value per frame.
		boardRotVel *= 1.0f - 0.9f * ds;
		boardYVel *= 1.0f - 0.9f * ds;

		// The model sits 5.5 units behind boardZPos, e.g. the FadeOn value -4 puts it at -9.5.
		surfBoardTransform.position = new Vector3(0.0f, boardYPos, boardZPos - 5.5f);
		surfBoardTransform.rotation = Quaternion.Euler(boardXRot, boardYRot, boardZRot);		
	
		// Whether the transition is done is judged by bar 0 (BACK) reaching its target.
		return AssetMgr.IsBarAtTarget(0);
	}
	
	/// <summary>
	/// Bar indices match Tap's cases: 0 BACK, 1 PREVIOUS, 2 NEXT, 3 USE IT (which starts the buy),
	/// 4 STATS. Each starts at a far x and gets a nearer target.
	/// </summary>
	void InitAssets()
	{
		int index = 0;

		string medtxt = "BACK";

		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, -2.0f, -0.4f);
		AssetMgr.SetBarTargetPosition(index, -0.6f, -0.4f);
		AssetMgr.SetFont(index, 2);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 120);
		AssetMgr.SetBarText(index, Language.Translate(medtxt));
		AssetMgr.SetBarWidth(index, 200);
		AssetMgr.Start_Coroutine(index);		
		index++;

		medtxt = "PREVIOUS";
		
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, -3.0f, 0.4f);
		AssetMgr.SetBarTargetPosition(index, -0.5f, 0.4f);
		AssetMgr.SetFont(index, 2);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 120);
		AssetMgr.SetBarText(index, Language.Translate(medtxt));
		AssetMgr.SetBarWidth(index, 240);
		AssetMgr.Start_Coroutine(index);		
		index++;
		
		medtxt = "NEXT";
		
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2.0f, 0.4f);
		AssetMgr.SetBarTargetPosition(index, 0.6f, 0.4f);
		AssetMgr.SetFont(index, 2);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 30);
		AssetMgr.SetBarText(index, Language.Translate(medtxt));
		AssetMgr.SetBarWidth(index, 200);
		AssetMgr.Start_Coroutine(index);		
		index++;
		
		medtxt = "USE IT";
		
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2.0f, -0.4f);
		AssetMgr.SetBarTargetPosition(index, 0.6f, -0.4f);
		AssetMgr.SetFont(index, 2);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 30);
		AssetMgr.SetBarText(index, Language.Translate(medtxt));
		AssetMgr.SetBarWidth(index, 250);
		AssetMgr.Start_Coroutine(index);		
		index++;
		
		medtxt = "STATS";
		
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, -2.0f, 0.0f);
		AssetMgr.SetBarTargetPosition(index, -0.6f, 0.0f);
		AssetMgr.SetFont(index, 2);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 120);
		AssetMgr.SetBarText(index, Language.Translate(medtxt));
		AssetMgr.SetBarWidth(index, 210);
		AssetMgr.Start_Coroutine(index);		
	}
	
	void FadeOffAssets()
	{
		mpText.enabled = false;
		boardNameText.enabled = false;
		statsText.enabled = false;
		descriptionText.enabled = false;
		// Returns all five bars to their start positions and stops their coroutines.
		for (int i = 0; i < 5; i++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
	}
		
	/// <summary>
	/// Swaps the model's mesh and texture and fills the name, description and four-line stats text
	/// from the given board.
	/// </summary>
	public void SetBoardInfo(Board board)
	{
		((MeshFilter)surfboard.GetComponent(typeof(MeshFilter))).mesh = board.boardMesh;
		surfboard.gameObject.renderer.material.mainTexture = board.boardTexture;

		boardNameText.text = board.boardName;
		descriptionText.text = board.boardDescription.text;
		statsText.text = "Top Speed: " + board.topSpeed 
					+ "\nTurning: " + board.turning 
					+ "\nPaddling: " + board.paddling 
					+ "\nGrip: " + board.grip + "\n";
	}
}
