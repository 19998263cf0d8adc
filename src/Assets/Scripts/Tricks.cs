/*
 * Shows one trick's details on a sliding menu panel. FadeOn fills in the icon, the joystick images
 * and the translated energy text for CurrentTrick from TrickData. It then sets up a Back bar, a
 * Tutorial bar and a logo through AssetControlMgr, and turns on gamepad handling. Each Kick call
 * moves the white bar and the Top panel only part of the way toward their targets and polls the
 * gamepad through FUpdate, so the animation needs Kick called every frame. FadeOff only resets the
 * targets, so later Kick calls animate the exit, and Kill hides the GUI elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tricks : ControllableMenu {
	
	private bool CanAutoPopKeyboard;
	
	public AssetControlMgr AssetMgr;
	
	public GameObject PreFabTextControl;
	public FEMaster femaster;

	public GameSave GS;
	private int Namebar;
	public GUITexture WhiteBar;
	
	public GUITexture Icon;
	public GUITexture Left;
	public GUITexture Right;
	public GUITexture LeftJoy;
	public GUITexture RightJoy;
	public GUIText TrickText;
	public GUIText TrickTextSmall;
	
	public Texture[] JoyImages;
	
	public GameObject Top;

	public TrickData TD;
	
	/// <summary>
	/// SlideX is the Top object's local x offset, where 1 is off to the side and 0 is in place;
	/// Kick adds 0.5 when it writes the position.
	/// </summary>
	private float SlideX;
	private float SlideTargetX;
	/// <summary>
	/// WhiteBarX is the pixel x of WhiteBar's inset: ScreenX(600) is the hidden position and
	/// ScreenX(40) the shown one.
	/// </summary>
	private float WhiteBarX;
	private float WhiteBarTargetX;
	
	public int   CurrentTrick;	
	public int Type;
	
	private int currentState;
	
	// ----------------------------------------------------------------------------
	
	void Start () {
		Icon.enabled = false;
		Left.enabled = false;
		Right.enabled = false;
		LeftJoy.enabled = false;
		RightJoy.enabled = false;		
		TrickText.enabled = false;
		TrickTextSmall.enabled = false;
		// If no FEMaster was assigned, the object tagged FEMaster is used, because FUpdate calls
		// SimulateTap on it when B is pressed.
		if (!femaster) {
			GameObject found = GameObject.FindWithTag("FEMaster");
			femaster = (FEMaster) found.GetComponent(typeof(FEMaster));	
		}
		FInit ();
	}
	
	// ----------------------------------------------------------------------------
	
	void Update () {
	}
	
	// ----------------------------------------------------------------------------
	
	public int Tap(float x, float y, bool doubleclick) {
		int hit = -1;
		
		// A pending BarToSelect, set by a gamepad B press, takes priority over the tap position
		// and is cleared here so one press yields one hit.
		if (BarToSelect != null)
		{
			hit = (int) BarToSelect;	
			BarToSelect = null;
		}
		else
		{
			hit = AssetMgr.CheckButtons(x, y);
		}
			
		return hit;
	}
	
	// ----------------------------------------------------------------------------
	
	public void SetTrick(int trick) {
		
		CurrentTrick = trick;
		
	}
	
	public void FadeOn() {
		
		SlideX = 1f;
		SlideTargetX = 0;
		
		// This local Top holds the ResManager object and hides the Top field; Kick still slides
		// the field's object.
		GameObject Top = GameObject.Find("ResManager");
		ResManager ResMan = (ResManager) Top.GetComponent<ResManager>();
	
		ResMan.updateFont(TrickText);
		TrickText.material.color = Color.black;
		TrickTextSmall.material.color = Color.black;
	
		Icon.texture = TD.GetTricks(CurrentTrick);
		Icon.enabled = true;
		Left.enabled = true;
		Right.enabled = true;	
		LeftJoy.enabled = true;
		RightJoy.enabled = true;		
		
		// Screens narrower than 700 pixels show the small text; both texts get the same string, so
		// whichever one is enabled is correct.
		if (Screen.width < 700) {
			TrickTextSmall.enabled = true;
		}
		else {
			TrickText.enabled = true;
		}
		TrickText.text = Language.Translate("This is a Energy Level") + " " + TD.Tricks[CurrentTrick].Energy + " " + Language.Translate("trick")+"!\n" + TD.GetInfoString(CurrentTrick);	
		TrickTextSmall.text = Language.Translate("This is a Energy Level") + " " + TD.Tricks[CurrentTrick].Energy + " " + Language.Translate("trick")+"!\n" + TD.GetInfoString(CurrentTrick);
		Type = 0;
		
		AssetMgr.SetBackground(2);				
				
		WhiteBarX = Mathfx.ScreenX(600);
		WhiteBarTargetX = Mathfx.ScreenX(40);
		WhiteBar.enabled = true;		

		// Calling Kick once here places the icon, sticks and white bar before the first animated
		// frame.
		Kick();
			
		InitAssets();
		
		BecameActive();
		
	}
	
	// ----------------------------------------------------------------------------
	
	public void FadeOff() {
		
		SlideTargetX = 1;
		WhiteBarTargetX = Mathfx.ScreenX(600);
		
		FadeOffAssets();
		
		BecameInactive();
		
	}

	public void Kill() {
		Icon.enabled = false;
		Left.enabled = false;
		Right.enabled = false;
		LeftJoy.enabled = false;
		RightJoy.enabled = false;	
		TrickText.enabled = false;
		TrickTextSmall.enabled = false;
	}	
	
	
	// ----------------------------------------------------------------------------
	
	public bool Kick () {
		
		// Each call covers deltaTime*5 of the remaining gap, about 0.083 at 60 frames per second,
		// so the motion slows as it nears the target.
		WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime*5f);
		Rect WhiteR = WhiteBar.pixelInset;
		WhiteR.x = WhiteBarX;
		WhiteBar.pixelInset = WhiteR;

		SlideX    = Mathfx.Lerp(SlideX,    SlideTargetX,    Time.deltaTime*5f);	
		Top.transform.localPosition = new Vector3(SlideX+.5f,0.5f,0);

		Rect IconR = Icon.pixelInset;
		IconR.x = Mathfx.ScreenX(-130);
		Icon.pixelInset = IconR;
		// GetStick gives an index into JoyImages for the left (0) and right (1) stick of
		// CurrentTrick.
		int SLeft = TD.GetStick(0,CurrentTrick);
		int SRight = TD.GetStick(1,CurrentTrick);
		float x = Mathfx.ScreenX(-10);
		float y = Mathfx.ScreenY(5);
		Rect r = Left.pixelInset;
		// Subtracting half the width and height centres the inset on (x, y); LeftJoy reuses the
		// same rect, so it sits over Left.
		r.x = x - r.width/2f;
		r.y = y - r.height/2f;
		Left.pixelInset = r;	 
		// A stick value of 0 leaves the texture unchanged and pushes the shared rect to x = 1024,
		// so LeftJoy is drawn away from Left.
		if (SLeft != 0) LeftJoy.texture = JoyImages[SLeft];
		else r.x = 1024;
		LeftJoy.pixelInset = r;

		x = Mathfx.ScreenX(140);
		y = Mathfx.ScreenY(5);
		r = Right.pixelInset;
		r.x = x - r.width/2f;
		r.y = y - r.height/2f;
		Right.pixelInset = r;
		// The right side repeats the left-side placement, centred at ScreenX(140).
		if (SRight != 0) RightJoy.texture = JoyImages[SRight];
		else r.x = 1024;
		RightJoy.pixelInset = r;
		bool val = FUpdate ();
 		// Returns true when FUpdate saw a fresh B press or bar 0 has reached its target.
 		return (val || (AssetMgr.IsBarAtTarget(0)));

	}
	
	// ----------------------------------------------------------------------------
	
	void InitAssets() {
		
	    // Bar 0 is labelled Back and eases in from -2.0 to -0.8; bar 1, labelled Tutorial, eases
	    // in from 2.0 to 0.54.
	    int Music = 0;
	
		AssetMgr.SetBarActive(Music, true);
		
		AssetMgr.SetBarPosition(Music, -2.0f, -0.40f);
			
		AssetMgr.SetBarTargetPosition(Music,  -0.8f, -0.40f);

		AssetMgr.SetFont(Music, 1);
		AssetMgr.SetRotation(Music, Vector3.zero);
		AssetMgr.SetGuiTexture(Music, 1);
		AssetMgr.SetColour(Music, Color.white);
		AssetMgr.SetMargin(Music, 120);
		AssetMgr.SetBarText(Music,    Language.Translate("Back"));
		AssetMgr.SetBarWidth(Music, 256);	
		AssetMgr.Start_Coroutine(Music);
		AssetMgr.SetTextOffset(Music, 5);		
		AssetMgr.SetBarColour( Music, Color.black);
		
		int Exit = 1;

		AssetMgr.SetBarActive(Exit, true);
		
		AssetMgr.SetBarPosition(Exit,      2.0f, 0.40f);
		AssetMgr.SetBarTargetPosition(Exit, 0.54f, 0.40f);				

		AssetMgr.SetFont(Exit, 2);
		AssetMgr.SetRotation(Exit, Vector3.zero);
		AssetMgr.SetGuiTexture(Exit, 1);
		AssetMgr.SetColour(Exit, Color.white);
		AssetMgr.SetMargin(Exit, 120);
		AssetMgr.SetBarText(Exit,    Language.Translate ("Tutorial"));
		
		AssetMgr.SetBarWidth(Exit, 256);	
		AssetMgr.Start_Coroutine(Exit);
		AssetMgr.SetTextOffset(Exit, -6.3f);		
		AssetMgr.SetBarColour(Exit, Color.black);
		AssetMgr.SetAlignment( Exit, 1); 
		AssetMgr.SetZ(Exit, 0.3f);		
		
		AssetMgr.SetLogoActive(true);		
		AssetMgr.SetLogoSize(100,80);
		AssetMgr.SetLogoPosition(-1.0f, 0.35f);
		AssetMgr.SetLogoTargetPosition( -0.40f, 0.35f);
	}
	
	// ----------------------------------------------------------------------------
	
	private void FadeOffAssets() {
		
		// Bar slots 0 to 8 go back to their start positions and stop their coroutines, so the bars
		// slide out the way they came.
		for ( int i = 0; i < 9; ++i)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		
		AssetMgr.SetLogoTargetPosition(-1.0f, 0.35f);		

		
	}
	
	
	// -----------------------------------------------------------------------------
	
	
	protected override void FInit()
	{
		Bars = new List<int>();
		
		// Both buttons start marked as held, so a button already down when the menu opens is not
		// read as a new press.
		LastButtonState = new Dictionary<GamePadButton, bool>();
		LastButtonState.Add (GamePadButton.Button_B, true);
		LastButtonState.Add (GamePadButton.Button_A, true);
	}
	
	protected override void BecameActive()
	{
		Debug.Log("Became Active - " + this);
		base.BecameActive ();
		
		// ensure the bar animation is up to date
		base.FBeforeUpdate ();
		base.FUpdate ();
		
		// The Tutorial bar, index 1, starts selected.
		SelectedBarIndex = 1;
	
		if (ControllerType == ControllerType.GamePad)
		{
			// set content of bottom left bar (Back)
			var BarControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
			// On a gamepad, the Back bar shows the device's B button icon on its left, matching
			// the B press that FUpdate handles.
			BarControl.SetControllerButton( GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
		}
	
	}
	
	protected override bool FUpdate()
	{
		base.FBeforeUpdate();
		if (ControllerType == ControllerType.GamePad)
		{
		// Press 'B'
		if (GamePadController.Instance.CurrentDevice.IsButtonDown (GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B] )
		{
			// A new B press stores bar 0 (Back) for the next Tap call, then asks femaster to
			// simulate a tap.
			BarToSelect = 0;
			femaster.SimulateTap();
		}
		
			// The edge test runs before base.FUpdate, so it uses LastButtonState as it was before
			// that call.
			bool returnValue = (GamePadController.Instance.CurrentDevice.IsButtonDown (GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]);
			base.FUpdate();
			return returnValue;
		}
		// Without a gamepad nothing is polled here, and Kick's result depends only on bar 0
		// reaching its target.
		return false;
	}
	
	protected override void BecameInactive()
	{
		
	}

}
