/*
 * Shows a paged description of the current beach location over its background picture, with Back
 * and Next bars handled by an AssetControlMgr. FadeOn loads the current location, sets the
 * background, fills up to four text pages and sets up four bars. Each Kick call then eases the
 * menu bar, background and text toward their targets by Time.deltaTime. Tap takes either a screen
 * position or a bar index that FUpdate stored from a gamepad press in BarToSelect, moves between
 * pages, and returns a bar index only when the press should leave the screen, otherwise -1.
 * FadeOff sends the bars back and points the slides offscreen again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeachTips : ControllableMenu
{
	const int MaxLines = 3;	
	public AssetControlMgr AssetMgr;
	
	
	// Information for the text to be displayed on this screen
	public GameObject PreFabTextControl;
	public GameObject location;
	public LocationManager locationManager;
	public string[] lines = new string[MaxLines];
	public Color textColour = Color.white;
	
	public string[] displaylines = new string[MaxLines];
	
	public GUIText[] descriptionText;
	public GUIText[] descriptionTextSmall;

	// Sound clips for the menu settings
	public AudioClip forwardAudioClip;
	
	public GUITexture menuBar;
	/// <summary>
	/// Each Y pair is a current value and the target Kick eases it toward; InitAssets sets the
	/// slide-in start points, and FadeOffAssets changes only the targets so the same easing carries
	/// things back out.
	/// </summary>
	public float MenuBarY = 0;
	public float MenuBarTargetY = 0;
	public float MenuBGY = 0;
	public float MenuBGTargetY = 0;
	public float MenuTXY = 0;
	public float MenuTXTargetY = 0;
	public GameObject TextEmpty;
	/// <summary>
	/// SlideX eases toward SlideTargetX, which Tap sets to minus the page index, so page n sits n
	/// local units left of TextEmpty's rest position.
	/// </summary>
	public float SlideX = 0;
	public float SlideTargetX = 0;
	/// <summary>
	/// Page count and index are floats so they feed Mathf.Clamp and the slide target directly;
	/// NumScreens is taken from the location's beachDescriptionNum.
	/// </summary>
	public float NumScreens = 0;
	public float CurrentScreen = 0;
	public float TestValue = 0;
	
	public FEMaster femaster;
	public GUITexture bgTexture;
	public Texture ErrorTex;
	public Texture2D BackImage;
	
	int currentState = 0;
	
	// Use this for initialization
	void Start ()
	{
		// Get the location manager if possible
        if (!locationManager)
        {
            // Falls back to a LocationManager on the same GameObject when none was assigned;
            // FadeOn later uses it without a check.
            locationManager = (LocationManager)gameObject.GetComponent(typeof(LocationManager));
		}
		
		// Clear the text for now
		for (int i = 0; i < descriptionText.Length; i++)
        {
			// The loop runs over descriptionText.Length but also indexes descriptionTextSmall, so
			// the small array must be at least as long; both sets start hidden until InitAssets
			// enables one of them.
			descriptionTextSmall[i].material.color = Color.white;
			descriptionTextSmall[i].enabled = false;
			descriptionText[i].material.color = Color.white;
			descriptionText[i].enabled = false;
		}
		menuBar.enabled = false;
	
        // Builds the empty Bars list and the gamepad press state before any FUpdate runs.
        FInit();
	}
	
	// Update is called once per frame
	void Update ()
    {		
    }
	
	public int Tap(float x, float y, bool doubleclick)
	{
        // A bar index queued by a gamepad press in FUpdate takes priority over the touch position
        // and is cleared once used, so the next tap goes back to hit testing.
        int ui = -1;
        // Make sure the relevant asset buttons are tapped
        if (BarToSelect != null)
        {
            ui = BarToSelect.Value;
            BarToSelect = null;
        }
        else ui = AssetMgr.CheckButtons(x, y);

		switch (ui)
        {
			// Back: on any page after the first it only scrolls and swallows the press with -1. On
			// the first page CurrentScreen drops to -1, ui stays 0 and is returned so the caller
			// can leave, and the clamp below puts the index back to 0.
			case 0:
				// Go back one screen
				CurrentScreen = CurrentScreen - 1;
				if (CurrentScreen >= 0)
                {
					femaster.PlaySoundNow(forwardAudioClip);
					ui = -1;
				}
				break;
			
			case 1:
				// Go forward one screen
				CurrentScreen = CurrentScreen + 1;
				// Example with NumScreens 3: from page 1, Next goes to 2, plays the sound and
				// returns -1. From page 2 it goes to 3, fails the test, turns bar 1 yellow and
				// returns 1, and the clamp restores page 2.
				if (CurrentScreen < NumScreens)
                {
					femaster.PlaySoundNow(forwardAudioClip);
					AssetMgr.SetBarColour(1, Color.white);
					ui = -1;
				} 
                else
                {
					AssetMgr.SetBarColour(1, Color.yellow);
				}
				break;
		}
		
		// Make sure it doesn't over or under scroll
		CurrentScreen = Mathf.Clamp(CurrentScreen, 0f, NumScreens - 1f);
		// Negated so that higher pages pull the text container left; Kick eases SlideX toward
		// this.
		SlideTargetX = -CurrentScreen;
		return ui;
	}
	
	public void Touch(float x, float y)
	{
	}
	
	public void Kill()
	{
		// Hides everything without touching the bars; the error texture stays until
		// SetLocationInfo sets a beach texture again.
		bgTexture.enabled = false;
		bgTexture.texture = ErrorTex;
		for (int i = 0; i < descriptionText.Length; i++)
        {
			descriptionTextSmall[i].enabled = false;
			descriptionText[i].enabled = false;
		}
	}

	public void FadeOn()
	{
		// Reset to the first page before InitAssets fills the text, so reopening the screen never
		// starts partway through a scroll.
		SlideX = 0;
		SlideTargetX = 0;
		CurrentScreen = 0;
		// The location list and current location must be loaded first, because SetLocationInfo and
		// InitAssets both read GetCurrentLocation.
		locationManager.FullPopulateLocationsArray();
		locationManager.LoadCurrentLocation();
		bgTexture.enabled = true;
		SetLocationInfo(locationManager.GetCurrentLocation());
		
		// BecameActive follows InitAssets and, with a gamepad, decorates bars 0 and 1 that
		// InitAssets has just set up.
		InitAssets();
        BecameActive();
    }
	
	// Sets the information to the screen based on the currently selected location
	public void SetLocationInfo(Location location)
	{
		// Set the texture for the beach
		bgTexture.texture = (Texture2D)CKResources.Load("beachesipad/" + location.beachBackgroundTexture);

	}
	
	public void FadeOff()
	{
		FadeOffAssets();
        BecameInactive();
	}
	
	public bool Kick()
	{
		// Move the menu bar upwards
		Rect p = menuBar.pixelInset;
		// The inset is written from the value before this frame's lerp, 40 scaled pixels below it,
		// so the drawn bar trails the eased value by one call.
		p.y = MenuBarY - Mathfx.ScreenY(40f);
		menuBar.pixelInset = p;
		// Mathf.Lerp clamps its factor to 1, so at 60 fps each call closes about a sixth of the
		// gap, and a frame of 0.1 s or longer snaps straight to the target.
		MenuBarY = Mathf.Lerp(MenuBarY, MenuBarTargetY, Time.deltaTime * 10f);

		TestValue = Mathfx.ScreenY(-80f);
		
		// Starting from ScreenY(-90), the bar is shown only once it rises above ScreenY(-80), and
		// it vanishes again near the end of FadeOff's slide back to -90.
		if (MenuBarY > TestValue)
			menuBar.enabled = true;
		else
			menuBar.enabled = false;
		
		// Move the menu background downwards
		p = bgTexture.pixelInset;
		p.y = MenuBGY;
		bgTexture.pixelInset = p;
		MenuBGY = Mathf.Lerp(MenuBGY, MenuBGTargetY, Time.deltaTime * 10f);

		// The background eases from ScreenY(160) toward ScreenY(-160) and is hidden whenever
		// MenuBGY is not below ScreenX(160).
		if (MenuBGY < Mathfx.ScreenX(160f))
			bgTexture.enabled = true;
		else
			bgTexture.enabled = false;
		
		// Move the menu text downwards
		MenuTXY = Mathf.Lerp(MenuTXY, MenuTXTargetY, Time.deltaTime * 10f);
		// Uses SlideX from before its update below: horizontal for paging, vertical for the slide
		// in.
		TextEmpty.transform.localPosition = new Vector3(SlideX, MenuTXY, 0);
		SlideX = Mathf.Lerp(SlideX, SlideTargetX, Time.deltaTime * 5f);

        bool ok = FUpdate();

		// True when FUpdate saw a fresh gamepad B press or when bar 0, the Back bar, has reached
		// its target position.
		return ok || AssetMgr.IsBarAtTarget(0);
	}

	// Assets ############################################################################

	void InitAssets()
	{
        // Get the current Location
		Location l = locationManager.GetCurrentLocation();
		// The loop indexes both text arrays, so beachDescriptionNum must not exceed their length,
		// and pages past the fourth get no text.
		NumScreens = (float)l.beachDescriptionNum;
		
		// Load each scroll page
		for (int i = 0; i < NumScreens; i++)
		{
			switch (i)
			{
				case 0:
					descriptionText[i].text = Language.GetTextAsset(l.beachDescription);
					descriptionTextSmall[i].text = Language.GetTextAsset(l.beachDescription);
				break;
				
				case 1:
					descriptionText[i].text = Language.GetTextAsset(l.beachDescription2);
					descriptionTextSmall[i].text = Language.GetTextAsset(l.beachDescription2);
				break;
				
				case 2:
					descriptionText[i].text = Language.GetTextAsset(l.beachDescription3);
					descriptionTextSmall[i].text = Language.GetTextAsset(l.beachDescription3);
				break;
				
				case 3:
					descriptionText[i].text = Language.GetTextAsset(l.beachDescription4);
					descriptionTextSmall[i].text = Language.GetTextAsset(l.beachDescription4);
				break;
				
				default:
				break;
			}
		}

		// Init Buttons - Back
		int currentAsset = 0;
		float ButtonsOffsetY = 0;
		
		AssetMgr.SetBarActive(currentAsset, true); 					// Activate Asset
		// Back bar, asset 0, enters from x -2 and stops at -0.8; Kick, Tap and BecameActive all
		// rely on it being index 0.
		AssetMgr.SetBarPosition(currentAsset, -2f, -0.2f); 				// Initial Position
		AssetMgr.SetBarTargetPosition(currentAsset, -0.8f, -0.23f - ButtonsOffsetY); 	// Final Position
		AssetMgr.SetFont(currentAsset, 1); 							// Font
		AssetMgr.SetRotation(currentAsset, Vector3.zero); 				// Rotation
		AssetMgr.SetGuiTexture(currentAsset, 1); 					// Gui Texture		
		AssetMgr.SetColour(currentAsset, Color.white); 					// Colour
		AssetMgr.SetMargin(currentAsset, 120f); 					// Margin 
		AssetMgr.SetBarText(currentAsset, Language.Translate("Back")); // Text
		AssetMgr.SetBarWidth(currentAsset, 256f); 					// Width
		AssetMgr.Start_Coroutine(currentAsset);
		AssetMgr.SetTextOffset(currentAsset, 5f);
		AssetMgr.SetBarColour(currentAsset, Color.black);
		AssetMgr.SetZ(currentAsset, 0.3f); 							// Z Value
		currentAsset++;
		
		// Init Buttons - Next
		AssetMgr.SetBarActive(currentAsset, true);					// Activate Asset
		// Next bar, asset 1, enters from the right at x 2; its bar colour is what Tap switches
		// between white and yellow.
		AssetMgr.SetBarPosition(currentAsset, 2f, -0.2f); 				// Initial Position
		AssetMgr.SetBarTargetPosition(currentAsset, 0.7f, -0.23f - ButtonsOffsetY); 	// Final Position
		AssetMgr.SetFont(currentAsset, 1);							// Font
		AssetMgr.SetRotation(currentAsset, Vector3.zero);				// Rotation
		AssetMgr.SetGuiTexture(currentAsset, 1);					// Gui Texture		
		AssetMgr.SetColour(currentAsset, Color.black);				// Colour
		AssetMgr.SetMargin(currentAsset, 120f);						// Margin 
		AssetMgr.SetBarText(currentAsset, Language.Translate("Next"));				// Text
		AssetMgr.SetBarWidth(currentAsset, 256f);					// Width
		AssetMgr.Start_Coroutine(currentAsset);
		AssetMgr.SetTextOffset(currentAsset, -4f);
		AssetMgr.SetBarColour(currentAsset, Color.white);
		AssetMgr.SetChangeOnTap(currentAsset, true);
		AssetMgr.SetZ(currentAsset, 0.3f);							// Z Value
		currentAsset++;

		// Location text top
		AssetMgr.SetBarActive(currentAsset, true);			// Activate Asset
		// Asset 2 shows the name and country together; asset 3 below holds the country alone and
		// slides to x 3.68.
		AssetMgr.SetBarPosition(currentAsset, 2, 0.4f);	// Initial Position		
		AssetMgr.SetBarTargetPosition(currentAsset, 0.44f, 0.4f);	// Final Position
		AssetMgr.SetFont(currentAsset, 2);					// Font
		AssetMgr.SetRotation(currentAsset, Vector3.zero);		// Rotation
		AssetMgr.SetGuiTexture(currentAsset, 1);			// Gui Texture		
		AssetMgr.SetColour(currentAsset, Color.white);		// Colour
		AssetMgr.SetMargin(currentAsset, 120f);				// Margin 
		AssetMgr.SetBarText(currentAsset, l.locationName + ", " + l.locationCountry);	// Text
		AssetMgr.SetBarWidth(currentAsset, 300f);			// Width
		AssetMgr.Start_Coroutine(currentAsset);
		AssetMgr.SetTextOffset(currentAsset, -6.7f);		// Change with letter
		AssetMgr.SetBarColour(currentAsset, Color.black);
		AssetMgr.SetAlignment(currentAsset, 1);
		AssetMgr.SetZ(currentAsset, 0.3f);					// Z Value
		currentAsset++;

		// Location country text
		AssetMgr.SetBarActive(currentAsset, true);			// Activate Asset
		AssetMgr.SetBarPosition(currentAsset, 2, 0.3f);	// Initial Position		
		AssetMgr.SetBarTargetPosition(currentAsset, 3.68f, 0.3f);	// Final Position
		AssetMgr.SetFont(currentAsset, 2);					// Font
		AssetMgr.SetRotation(currentAsset, Vector3.zero);		// Rotation
		AssetMgr.SetGuiTexture(currentAsset, 1);			// Gui Texture		
		AssetMgr.SetColour(currentAsset, Color.white);		// Colour
		AssetMgr.SetMargin(currentAsset, 120f);				// Margin 
		AssetMgr.SetBarText(currentAsset, l.locationCountry);	// Text
		AssetMgr.SetBarWidth(currentAsset, 256f);			// Width
		AssetMgr.Start_Coroutine(currentAsset);
		AssetMgr.SetTextOffset(currentAsset, -6.3f);		// Change with letter
		AssetMgr.SetBarColour(currentAsset, Color.black);
		AssetMgr.SetAlignment(currentAsset, 1);
		AssetMgr.SetZ(currentAsset, 0.1f);					// Z Value
		currentAsset++;
		
		// Set the text
		for (int i = 0; i < descriptionText.Length; i++)
        {
			// Only one of each pair is shown: the small text below 600 pixels of screen width, the
			// normal text otherwise.
			if (Screen.width < 600)
				descriptionTextSmall[i].enabled = true;
			else
				descriptionText[i].enabled = true;
		}
		
		// Set rect positions		
		MenuBarY = Mathfx.ScreenY(-90f);
		MenuBarTargetY = Mathfx.ScreenY(-10f);
		MenuBarTargetY = Mathfx.ScreenY(10f);
		// Start values and targets for Kick: the bar rises from ScreenY(-90) to ScreenY(10), the
		// background falls from ScreenY(160) to ScreenY(-160), and the text drops from
		// ScreenY(-0.5) to 0.
		MenuBGY = Mathfx.ScreenY(160f);
		MenuBGTargetY = Mathfx.ScreenY(-160f);
		MenuTXY = Mathfx.ScreenY(-0.5f);
		MenuTXTargetY = 0f;
	}
	
	void FadeOffAssets()
	{
		// Indices 0 to 3 are the four bars InitAssets set up.
		for (int i = 0; i < 4; i++)
		{	
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}

		// Feedback text
		bgTexture.enabled = true;
		
		// Only the targets change, so the bar, background and text slide back out from where they
		// are, but only while Kick is still being called.
		MenuBarTargetY = Mathfx.ScreenY(-90f);
		MenuBGTargetY = Mathfx.ScreenY(200f);
		MenuTXTargetY = Mathfx.ScreenY(-0.5f);
	}

    #region ControllableMenu
    protected override void FInit()
    {
        Bars = new List<int>();

        // Both buttons start as already pressed, so neither can trigger a selection until its
        // stored state has become false.
        LastButtonState = new Dictionary<GamePadButton, bool> 
        { 
            {GamePadButton.Button_A, true},
            {GamePadButton.Button_B, true}
        };
    }

    protected override void BecameActive()
    {
        Debug.Log("Became Active");
        base.BecameActive();

        base.FBeforeUpdate();
        base.FUpdate();
        // Selection starts on the Next bar.
        SelectedBarIndex = 1;

        if (ControllerType == ControllerType.GamePad)
        {
            // With a gamepad, B is drawn on the left of the Back bar and A on the right of the
            // Next bar, matching the mapping in FUpdate.
            BarControl control = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
            control.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
            control = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl;
            control.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
        }
    }

    protected override bool FUpdate()
    {
        base.FBeforeUpdate();
        if (ControllerType == ControllerType.GamePad)
        {
            // A press counts only when the button is down while its stored state is still up; the
            // chosen bar is parked in BarToSelect for Tap to use instead of hit testing.
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
            {
                BarToSelect = 1;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
            {
                BarToSelect = 0;
                femaster.SimulateTap();
            }
            // Same fresh-B-press test as above, taken before base.FUpdate; Kick receives it, so a
            // B press makes Kick return true.
            bool ok = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];        
            base.FUpdate();
            return ok;
        }

        // Without a gamepad nothing is reported here, and Kick depends only on the Back bar's
        // position.
        return false;
    }

    protected override void BecameInactive()
    {
    }

    #endregion
}
