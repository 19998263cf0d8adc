/*
 * Runs the maneuver-selection screen: a horizontally scrolling row of trick icons, the player's
 * avatar, two white bars and six AssetControlMgr bars (back, title, money, score, player name,
 * select). FadeOn loads trick data, builds one icon per unlocked trick with initIcons, configures
 * the bars and activates controller input. Kick must then be called every frame to animate the
 * arrows, bars, avatar and icons and to poll the gamepad. Touch and the left stick both move the
 * shared IconsX scroll offset. Tap picks a trick either by a double-tap on an icon or through the
 * select bar, which takes the icon at screen centre. FadeOff slides everything out, and Kill
 * destroys the icons and hides the screen.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class TricksIconsScreen : ControllableMenu
{
	//------------------------------------------------------------------------------------
	public GUITexture ArrowL;
	public GUITexture ArrowR;
	/// <summary>
	/// Phase for the arrow bob; Kick adds four units per second and feeds it to Mathf.PingPong.
	/// </summary>
	private float ArrowPong;

	//------------------------------------------------------------------------------------
	public AssetControlMgr AssetMgr;
	
	// sound
	public FEMaster femaster;
	public AudioClip swipeAudioClip;
	public AudioClip YesAudioClip;

	public GameObject avatar;
	public CharacterManager characterManager;
	public PlayerAnimation playerAnimation;
	public Clothing2d ClothingScript;

	public GameObject PreFabTextControl;

	public GameObject IconPreFab;
	/// <summary>
	/// Icon objects created by initIcons, one per listed trick in slots 0 to tricksdone-1; slot i
	/// shows the trick GenIndex[i].
	/// </summary>
	public GameObject[] GenIcons = new GameObject[21];

	//------------------------------------------------------------------------------------

	public Character CurrentCharacter;
	/// <summary>
	/// Index into characterManager.characters, reloaded from the currentCharacter preference in
	/// FadeOn; 0 selects the female idle animation and any other value the default one.
	/// </summary>
	public int Sex = 1;

	public GUITexture WhiteBar;
	public GUITexture WhiteBar2;

	/// <summary>
	/// Current pixel x of WhiteBar's inset; Kick eases it toward WhiteBarTargetX, which FadeOn and
	/// FadeOff set to the on and off positions.
	/// </summary>
	private float WhiteBarX = 0.0f;
	private float WhiteBarTargetX = 0.0f;

	private float WhiteBarX2 = 0.0f;
	private float WhiteBarTargetX2 = 0.0f;
	private float TextX = 0.0f;

	//-----------------

	public int tricksdone = 0;
	/// <summary>
	/// Money shown on bar 2, read from the mondoPoints preference in FadeOn.
	/// </summary>
	private float DisplayMoney = 0.0f;

	//-----------------

	public float TapStartX = 0.0F;
	public float TapStartY = 0.0F;
	public float TapOffsetX = 0.0F;
	public float TapOffsetY = 0.0F;

	public float fadeX = 0;
	public float fadeY = 0;
	/// <summary>
	/// Slide amount shared by the whole screen: 0 means in place and 1 means slid out. Kick eases
	/// it toward ClothingFadeTarget and uses it to offset TopObject, the avatar, the arrows and the
	/// icon row.
	/// </summary>
	public float ClothingFade = 0.0f;
	public float ClothingFadeTarget = 1.0f;

	private float CurrentX = 0;
	public int TapAccess = 0;

	public GameObject TopObject;

	public Tricks TricksScript;
	public GameSave GS;
	public bool fadeOff = false;

	/// <summary>
	/// Horizontal scroll offset of the icon row in pixels, never above 0 and clamped from below by
	/// Touch and SelectManeuver; more negative values show later icons.
	/// </summary>
	private float IconsX = 0;

	/// <summary>
	/// Trick index in TD for each icon slot; UpdateIcons copies it from TricksList every frame, and
	/// Tap passes the chosen entry to TricksScript.SetTrick.
	/// </summary>
	public int[] GenIndex = new int[21];
	/// <summary>
	/// Mode 0, 1 or 2 picks the title text in InitAssets; Mode 2 also sends the back and select
	/// bars to targets at x -2.8 and 2.8.
	/// </summary>
	public int Mode= 0;
	public TrickData TD;
	/// <summary>
	/// Trick indices in display order as built by initIcons: energy-0 tricks first, then each
	/// higher tier that the saved MaxEnergy allows.
	/// </summary>
	public int[] TricksList = new int[21];

	public float IconXOffset = 0.0F;
	public float IconWidth = 0.0F;
	public float IconsY = 0.0F;
	public float CurrentIconX;

	/// <summary>
	/// swipe becomes true once the current gesture has played the swipe sound; StartX is the x
	/// where that gesture began, set by Tap.
	/// </summary>
	private bool swipe;
	private float StartX;
	private int currentState;
	
	//-----------------------------------------------

	void Start () {
		ArrowL.enabled = false;
		ArrowR.enabled = false;

		characterManager = (CharacterManager)avatar.GetComponent(typeof(CharacterManager));

		playerAnimation = (PlayerAnimation)avatar.GetComponent(typeof(PlayerAnimation));

		characterManager.LoadCharacter();

		WhiteBar.enabled = false;
		WhiteBar2.enabled = false;

		FInit();
	}

	void Update () {
	}

	
	public void Touch (float x, float y)
	{
		// TapStartX is moved to x at the end, so each call applies only the movement since the
		// previous Touch or Tap.
		TapOffsetX = x - TapStartX;

		// x is in screen-fraction units, so the delta is scaled to pixels through
		// Mathfx.ScreenX(480).
		IconsX += (TapOffsetX *  Mathfx.ScreenX(480.0f));

		int tStart = tricksdone - 2;
		if (tStart < 0)
		{
			tStart = 0;
		}

		// The last two icons never need scrolling past. With 5 tricks and IconXOffset 165, tStart
		// is 3 and IconsX is clamped to -495..0; fewer than 3 tricks allow no scroll at all.
		float MaxSwipe = tStart * IconXOffset;
		IconsX = Mathf.Clamp(IconsX,  -MaxSwipe, 0);

		TapStartX = x;

		// The swipe sound plays once per gesture, when the finger has moved more than 0.1 from
		// where the tap started.
		if (swipe == false && Mathf.Abs(StartX - x) > 0.1f)  {
			femaster.PlaySound(swipeAudioClip);
			swipe = true;

		}
	}

	/// <summary>
	/// Returns -1 for no action, 2 after a trick is chosen, or else a bar index from a pending
	/// controller selection or from AssetMgr.CheckButtons. It also marks the start of a new gesture
	/// for Touch.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		int ret = -1; // return no action
		
		swipe = false;
		StartX = x;
		
		if (doubleclick == true)
		{
			// A double-tap selects the icon under the touch point directly, without going through
			// the bars.
			int val = CheckIcons(x, y);
			if (val != -1)
			{
				TricksScript.SetTrick(GenIndex[val]);
				ret = 2;
				femaster.PlaySound(YesAudioClip);
			}
		}
		else
		{
            // BarToSelect is set by FUpdate when a gamepad button is pressed, and it is cleared
            // here once used.
            if (BarToSelect != null)
            {
                ret = (int)BarToSelect;
                BarToSelect = null;
                Debug.Log("Button Pressed: " + ret);
                
                // Select manuever
                if (ret == 5)
                {
                    // Coordinates 0,0 map to the screen centre in CheckIcons, so the select bar
                    // picks whichever icon currently sits in the middle.
                    int val = CheckIcons(0, 0);
                    Debug.Log("Check Icons: " + val);
                    // If no icon is at the centre, ret stays 5 and is returned as the select bar's
                    // own index.
                    if (val > -1 && val < GenIndex.Length)
                    {
                        Debug.Log("Set Trick");
                        TricksScript.SetTrick(GenIndex[val]);
                        ret = 2;
                        femaster.PlaySound(YesAudioClip);
                    }
                }
            }
            else
            {
                // With no controller selection pending, the touch is hit-tested against the bars.
                ret = AssetMgr.CheckButtons(x, y);
            }
				
			// Records the tap as the origin for Touch deltas.
			TapStartX = x;
			TapStartY = y;
		}
		
		return ret;
	}

	public void TouchRelease()
	{
	}

	//------------------------------
	
	
	public bool Kick ()
	{
        ArrowL.enabled = false;
        ArrowR.enabled = false;

		ArrowPong += Time.deltaTime * 4.0f;
		// PingPong over 0..1, minus 0.5, times 0.01 gives an offset between -0.005 and 0.005. The
		// two arrows move in opposite directions and drop by ClothingFade.
		float delta = ((Mathf.PingPong(ArrowPong,1.0f) - 0.5f)*0.01f);
		ArrowL.gameObject.transform.localPosition = new Vector3(-delta, -ClothingFade, 0.4f);
		ArrowR.gameObject.transform.localPosition = new Vector3(+delta, -ClothingFade, 0.4f);

		// Uses the same scroll limit as Touch: the right arrow shows while IconsX has not reached
		// its lower limit, so more icons lie to the right.
		int tStart = tricksdone - 2;
		if (tStart < 0)
		{
			tStart = 0;
		}
		
		float MaxSwipe = tStart * IconXOffset;
		if (IconsX > -MaxSwipe) {
			ArrowR.enabled = true;
		}
		if (IconsX <= -19) {
			ArrowL.enabled = true;
		}

		//-----------------
		UpdateIcons();
		
		//----------------------------------------
		// White Bar
		WhiteBar.enabled = true;
		// Frame-rate based easing: each frame closes deltaTime*5 of the remaining gap, about 8%
		// per frame at 60 frames per second.
		WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime * 5.0F);
        Rect inset = WhiteBar.pixelInset;
        inset.x = WhiteBarX;
        WhiteBar.pixelInset = inset;

		WhiteBarX2 = Mathf.Lerp(WhiteBarX2, WhiteBarTargetX2, Time.deltaTime * 5.0F);
        inset = WhiteBar2.pixelInset;
        inset.x = WhiteBarX2;
        WhiteBar2.pixelInset = inset;
		//----------------------------------------
		avatar.transform.localRotation = Quaternion.Euler(0, 150, 0);

		// The avatar moves 4 units left per unit of ClothingFade, so it sits 4 units further left
		// when the screen has slid out; MachineVersion 1 nudges it 0.1 to the right.
		Vector3 pos = new Vector3(-2.30F + (ClothingFade*-4), -1.0F, -17.5F);
		if (Mathfx.MachineVersion==1)
		{
			pos.x += 0.1f;
		}
		avatar.transform.localPosition = pos;

		// Eased after the avatar and arrow positions have used it, so they use the previous
		// frame's value.
		ClothingFade = Mathf.Lerp(ClothingFade, ClothingFadeTarget, Time.deltaTime*6.0F);
		TopObject.transform.localPosition = new Vector3(ClothingFade,0,0);
		//----------------------------------------

		bool ret = FUpdate();
		// Returns true when FUpdate reports a fresh gamepad B press or when AssetMgr reports bar 0
		// at its target.
		return (ret || AssetMgr.IsBarAtTarget(0));
	}


	//----------------------------------------
	// FADE CONTROL
	//----------------------------------------
	public void FadeOn ()
    {
    	// Trick data must be loaded before initIcons reads TD to build the list.
    	TD.LoadIcons();
    	initIcons();
    		
    	// Resets the scroll to the first icon and sets the spacing to 165 units adjusted for
    	// aspect.
    	IconsX = 0;
    	IconXOffset = Mathfx.KeepAspectScreen(165);

		// Starts fully slid out with a target of 0, so Kick slides the screen in.
		ClothingFade = 1;
		ClothingFadeTarget = 0;
		
		DisplayMoney = PlayerPrefs.GetInt("mondoPoints", 0);

		//White Bar		
		WhiteBarX = Mathfx.ScreenX(600);
		WhiteBarTargetX = Mathfx.ScreenX(40);
		WhiteBar.enabled = true;

		WhiteBarX2 = Mathfx.ScreenX(-200);
		WhiteBarTargetX2 = 0;
		WhiteBar2.enabled = true;

		characterManager.LoadCharacter();
		Sex = PlayerPrefs.GetInt("currentCharacter", 0);
		CurrentCharacter = characterManager.characters[Sex];

		avatar.SetActiveRecursively(true);

		avatar.transform.Rotate(0, (Time.deltaTime * 40), 0);
    	//--------------------
		
		
		avatar.transform.localPosition = new Vector3(-200.8F + (ClothingFade*-4), -1.0F, -1.5F);

		characterManager.SaveCharacter();
		playerAnimation.InitialiseCharacter(false);

		// Sex 0 uses the female idle clip; both clips loop back and forth with PingPong wrap.
		if (Sex == 0)
		{
			avatar.animation["menu_idle_female"].wrapMode = WrapMode.PingPong;
			avatar.animation.Play("menu_idle_female", PlayMode.StopSameLayer);
		}
		else
		{
			avatar.animation["menu_idle1"].wrapMode = WrapMode.PingPong;
			avatar.animation.Play("menu_idle1", PlayMode.StopSameLayer);
		}
		
		//----------------------------------------

		AssetMgr.SetBackground(3);

		// InitAssets must run first, because BecameActive attaches controller button textures to
		// bars 0 and 5, which InitAssets configures.
		InitAssets();
		BecameActive();
	}


	public void FadeOff ()
    {
		// Only the targets change here; Kick keeps easing the slide, the white bars and the logo
		// toward their off positions until Kill hides them.
		fadeOff = true;
		ClothingFadeTarget = 1;
		
		FadeOffAssets();
		WhiteBarTargetX = Mathfx.ScreenX(600);
		WhiteBarTargetX2 = Mathfx.ScreenX(-200);
		BecameInactive();
	}
    
    //=================================================
	public void Kill()
	{
        ArrowL.enabled = false;
        ArrowR.enabled = false;

		// Destroys the icon slots filled by initIcons; a later FadeOn creates a new set.
		for (int i = 0; i < GenIcons.Length; i++)
		{
			GameObject.Destroy(GenIcons[i]);
		}

		WhiteBar.enabled = false;
		WhiteBar2.enabled = false;

		fadeOff = false;

		avatar.SetActiveRecursively(false);

		// Deactivates bars 0 to 8 of the shared AssetMgr.
		for (int i = 0; i < 9; i++) {
			AssetMgr.SetBarActive(i, false);
		}
	}
	
	//=================================================
	private void InitAssets()
	{
        Rect inset = ArrowL.pixelInset;
        // The arrows are placed at 40% and 60% of the screen width.
        inset.x = 0.4f * Screen.width;
        ArrowL.pixelInset = inset;
    
        inset = ArrowR.pixelInset;
        inset.x = 0.6f * Screen.width;
        ArrowR.pixelInset = inset;
        
		int i = 0;
		//----------------
		// BACK BUTTON
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, -2, -0.4f );
		AssetMgr.SetBarTargetPosition(i, -0.8f, -0.4f );
		// In Mode 2 the back bar's target is -2.8 instead of -0.8.
		if (Mode == 2)
		{
			AssetMgr.SetBarTargetPosition(i, -2.8f, -0.4f );
		}

		AssetMgr.SetFont(i, 1);	// font 0=small,1=med,2=large

		AssetMgr.SetRotation(i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1); // texture
		AssetMgr.SetColour(i, Color.white);
		AssetMgr.SetMargin(i, 120.0f);
	    AssetMgr.SetBarText(i, Language.Translate("Back"));
		AssetMgr.SetBarWidth(i, 256.0f);
		AssetMgr.Start_Coroutine(i);

		AssetMgr.SetTextOffset(i, 5f);
		AssetMgr.SetBarColour(i, Color.black);
		
		
		//-------------------
		i++;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 2, 0.4f );
		AssetMgr.SetBarTargetPosition(i, 0.5f, 0.4f );

		AssetMgr.SetFont(i, 2);	// font 0=small,1=med,2=large

		AssetMgr.SetRotation(i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1); // texture
		AssetMgr.SetColour(i, Color.white);
		AssetMgr.SetMargin(i, 120.0f);
		// Any Mode other than 0, 1 or 2 leaves the title bar's text unchanged.
		switch(Mode){
		case 0:
			AssetMgr.SetBarText(i, Language.Translate("Surf Trip - Maneuvers"));
			break;
		case 1:
			AssetMgr.SetBarText(i, Language.Translate("Career Results - Maneuvers"));
			break;
		case 2:
			AssetMgr.SetBarText(i, Language.Translate("Beach Results - Maneuvers"));
			break;
		}
		AssetMgr.SetBarWidth(i, 256.0f);
		AssetMgr.Start_Coroutine(i);

		AssetMgr.SetTextOffset(i, -2f);
		AssetMgr.SetBarColour(i, Color.black);
		AssetMgr.SetZ(i, 0.2f);

		//-------------------
		i++;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 2, 0.25f );
		AssetMgr.SetBarTargetPosition(i, 2.645f, 0.25f );

		AssetMgr.SetFont(i, 2);	// font 0=small,1=med,2=large

		AssetMgr.SetRotation(i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1); // texture
		AssetMgr.SetColour(i, Color.black);
		AssetMgr.SetMargin(i, 120.0f);
        // DisplayMoney was read in FadeOn, so the money shown is the preference value at that
        // moment.
        AssetMgr.SetBarText(i, Language.Translate("Money") + " : " + DisplayMoney);  
		AssetMgr.SetBarWidth(i, 256.0f);
		AssetMgr.Start_Coroutine(i);

		AssetMgr.SetTextOffset(i, -4f);
		AssetMgr.SetBarColour(i, new Color(0.16f,0.345f,0.435f));
		AssetMgr.SetZ(i, 0.1f);
		//-------------------
		i++;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 2, 0.305f );
		AssetMgr.SetBarTargetPosition(i, 2.6f, 0.305f );

		AssetMgr.SetFont(i, 2);	// font 0=small,1=med,2=large

		AssetMgr.SetRotation(i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1); // texture
		AssetMgr.SetColour(i, Color.white);
		AssetMgr.SetMargin(i, 120.0f);
        // The score text is a fixed string of zeros.
        AssetMgr.SetBarText(i, Language.Translate("Score") + " : 000000");  
		AssetMgr.SetBarWidth(i, 256.0f);
		AssetMgr.Start_Coroutine(i);

		AssetMgr.SetTextOffset(i, -3f);
		AssetMgr.SetBarColour(i, new Color(0.16f,0.345f,0.435f));
		AssetMgr.SetZ(i, 0.1f);
		//-------------------
		i++;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 2, 0.4f );
		AssetMgr.SetBarTargetPosition(i, 2.1f, 0.393f );

		AssetMgr.SetFont(i, 2);	// font 0=small,1=med,2=large

		AssetMgr.SetRotation(i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1); // texture
		AssetMgr.SetColour(i, Color.black);
		AssetMgr.SetMargin(i, 120.0f);
		AssetMgr.SetBarText(i, GS.GetPlayerName());
		AssetMgr.SetBarWidth(i, 256.0f);
		AssetMgr.Start_Coroutine(i);

		AssetMgr.SetTextOffset(i, -4f);
		AssetMgr.SetBarColour(i, Color.yellow);
		AssetMgr.SetZ(i, 0.0f);

		//-------------------
		i++;
		AssetMgr.SetBarActive(i, true);
		AssetMgr.SetBarPosition(i, 2, -0.4f );
		AssetMgr.SetBarTargetPosition(i, 0.7f, -0.4f );
		// Bar 5 is the select bar that Tap checks for; in Mode 2 its target is 2.8 instead of 0.7.
		if (Mode == 2)
		{
			AssetMgr.SetBarTargetPosition(i, 2.8f, -0.4f );
		}

		AssetMgr.SetFont(i, 1);	// font 0=small,1=med,2=large

		AssetMgr.SetRotation(i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1); // texture
		AssetMgr.SetColour(i, Color.white);
		AssetMgr.SetMargin(i, 140.0f);
		AssetMgr.SetBarText(i, Language.Translate("Select"));
		AssetMgr.SetBarWidth(i, 256.0f);
		AssetMgr.Start_Coroutine(i);
	
		AssetMgr.SetTextOffset(i, -4.0f);
		AssetMgr.SetBarColour(i, Color.black);
		//----------------------------------------

		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100, 80);
		AssetMgr.SetLogoPosition(-1, 0.35F);
		AssetMgr.SetLogoTargetPosition(-0.4F, 0.35F);
	}
	
	private void FadeOffAssets()
	{
		for (int i = 0; i < 9; i++) {
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1, 0.35F);
	}
	
	/// <summary>
	/// Returns the index of the icon slot hit by the point, or -1 when none is hit. Points are
	/// given relative to the screen centre as fractions of the screen size.
	/// </summary>
	private int CheckIcons(float x, float y)
	{
		int ret = -1;
		// Example: on a 960-pixel-wide screen, x = -0.25 becomes -240 + 480 = 240 pixels, and x =
		// 0 is the centre.
		x = (x * Screen.width) + Screen.width/2;
		y = (y * Screen.height) + Screen.height/2;
		
		// Every icon is tested, so if icons overlap, the last one hit wins.
		for (int i = 0; i < tricksdone; i++)
		{
			Icons Script = (Icons)GenIcons[i].GetComponent(typeof(Icons));
			if (Script.CheckHit(x, y) == true)
			{
				ret = i;
			}
		}
		
		return ret;
	}
	
	private void initIcons()
	{
	    int index = 0;

		// The saved MaxEnergy decides which energy tiers, 1 to 3, are unlocked in addition to tier
		// 0.
		float localState = PlayerPrefs.GetFloat("MaxEnergy", 0);

		for (int i = 0; i < TD.GetNumTricks(); i++)
		{
	 		// Tier 0 tricks are always listed. Each tier makes a full pass over TD, so the list
	 		// stays grouped by energy.
	 		if (TD.Tricks[i].Energy == 0) {
	 			TricksList[index] = i;
	 			index++;
	 		}
	 	}
	 	if (localState >= 1)
	 	{
	  		for (int i = 0; i < TD.GetNumTricks(); i++)
	  		{
	  			if (TD.Tricks[i].Energy == 1){
	  				TricksList[index] = i;
	  				index++;
			   	}
			}
		}
	 	if (localState >= 2)
	 	{
	 		for (int i = 0; i < TD.GetNumTricks(); i++)
	 		{
	 			if (TD.Tricks[i].Energy == 2){
	 				TricksList[index] = i;
	 				index++;
	 			}
		   	}
		}
	 	if (localState >= 3)
	 	{
	 		for (int i = 0; i < TD.GetNumTricks(); i++)
	 		{
	 			if (TD.Tricks[i].Energy == 3){
	 				TricksList[index] = i;
	 				index++;
	 			}
	 		}
	 	}
	 	
		// TricksList and GenIcons have 21 slots, which limits how many tricks can be listed.
		tricksdone = index;
	 	
	 	for (int i = 0; i < tricksdone; i ++)
	 	{
			// Each icon is parented to this screen; UpdateIcons sets its position, texture and
			// colour every frame.
			GenIcons[i] = (GameObject)Instantiate(IconPreFab, new Vector3(0, 0, 2), Quaternion.identity);
			GenIcons[i].transform.parent = gameObject.transform;
			GenIcons[i].name = "icon";
	 	}
	}
	
	
	private void UpdateIcons()
	{
		// The row starts ScreenX(250) right of the scroll offset and is lowered by ScreenY(250)
		// per unit of ClothingFade, so it moves away while sliding out.
		float iconsX = IconsX + Mathfx.ScreenX(250);
		float iconsY = Mathfx.ScreenY(170.0f);
		iconsY -= Mathfx.ScreenY(250f) * ClothingFade;

		IconsY = iconsY;
		
		for (int i = 0; i < tricksdone; i++)
		{
			GenIndex[i] = TricksList[i];
			
  			Icons Script = (Icons)GenIcons[i].GetComponent(typeof(Icons));
			Script.SetTexture(TD.GetTricks(GenIndex[i]));
			Script.SetSize(Mathfx.KeepAspectScreen(128), Mathfx.KeepAspectScreen(128));
			Script.SetPos(iconsX, iconsY);
			float offsetx = iconsX - Mathfx.ScreenX(220);
			
			float alphaIcon = 1;
			if (offsetx<0) {
				// Icons left of ScreenX(220) fade out: 20 scaled pixels past that point gives
				// alpha 0.5, and 40 gives 0.
				alphaIcon = 1 - (Mathf.Abs(offsetx)/Mathfx.ScreenX(40));
			}
			Script.SetColor(new Color(0.5f, 0.5f, 0.5f, alphaIcon));
			
			// The step is truncated to a whole pixel, so any fractional spacing from
			// KeepAspectScreen is dropped.
			iconsX += (int)IconXOffset;
		}
	}
	
	
	//==============================
    //CONTROLLERS
    protected override void FInit()
    {
        // Bars is reset and both gamepad buttons start as pressed, so a press only counts once
        // their stored state has turned false.
        Bars = new List<int>();
		
		/// Add buttons ( must be done in start method )
		LastButtonState = new Dictionary<GamePadButton, bool>();
		LastButtonState.Add( GamePadButton.Button_B, true );
		LastButtonState.Add( GamePadButton.Button_A, true );
    }
    
    protected override void BecameActive()
    {
        Debug.Log("Became Active - " + this);
        base.BecameActive();
        
        // Override variables then update
        base.FBeforeUpdate();
        base.FUpdate();
        // Bar 1, the title, is marked selected after the base update.
        SelectedBarIndex = 1;
        
        // Set button textures and indexes
        if (ControllerType == ControllerType.GamePad)
        {
            // On a gamepad, bar 0 (back) shows the B button on its left and bar 5 (select) shows A
            // on its right. This matches the BarToSelect values that FUpdate sets.
            BarControl script = (BarControl)((GameObject)AssetMgr.BarComponent[0]).GetComponent(typeof(BarControl)) as BarControl;
            script.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B),Side.Left);
            
            script = (BarControl)((GameObject)AssetMgr.BarComponent[5]).GetComponent(typeof(BarControl)) as BarControl;
            script.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A),Side.Right);
        }
    }
    
    protected override bool FUpdate()
    {
        // Backup data
        base.FBeforeUpdate();
        
        // Call update
        if (ControllerType == ControllerType.GamePad)
        {
            // Left-stick scrolling runs before the button checks on each gamepad frame.
            SelectManeuver();
            
            // Backup button states
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A)
            && LastButtonState[GamePadButton.Button_A] == false)
            {
                // A fresh A press queues bar 5 for Tap to pick up and simulates a tap through
                // femaster.
                BarToSelect = 5;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
            && LastButtonState[GamePadButton.Button_B] == false)
            {
                BarToSelect = 0;
                femaster.SimulateTap();
            }
        
            // Return true if button pressed, since menu change
            bool ret = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
            && LastButtonState[GamePadButton.Button_B] == false);
        
            base.FUpdate();
        
            // Only a fresh B press is reported, so A is acted on through Tap rather than through
            // Kick's result.
            return ret;
        }
        return false;
    }
    
    protected override void BecameInactive()
    {
    }
    
    /// <summary>
    /// Moves the row one icon per stick push, at most once every 0.2 seconds, tracked through
    /// LastChangeTime.
    /// </summary>
    private void SelectManeuver()
    {
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5f)
            {
                // Pushing the stick left adds one icon width, moving back toward the first icon;
                // the early return stops a right step in the same call.
                IconsX += IconXOffset;
                
                int tStart = tricksdone - 2; // minus icons that can still be swiped
                if (tStart < 0)
                {
                    tStart = 0;
                }
                
                float MaxSwipe = tStart * IconXOffset;
                IconsX = Mathf.Clamp(IconsX,  -MaxSwipe, 0);
                
                LastChangeTime = Time.time;
                return;
            }
        }

        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
            {   IconsX -= IconXOffset;
                
                int tStart = tricksdone - 2; // minus icons that can still be swiped
                if (tStart < 0)
                {
                    tStart = 0;
                }
                
                // This lower bound is one icon further than in Touch: with 5 tricks and an offset
                // of 165, it is -660 instead of -495.
                float MaxSwipe = ((tStart+1) * IconXOffset);
                IconsX = Mathf.Clamp(IconsX, -MaxSwipe, 0);
                
                LastChangeTime = Time.time;
            }
        }
    
    }
}
