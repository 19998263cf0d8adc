/*
 * Runs a story screen made of bar slots 0 to 7 in AssetControlMgr: Back and Next buttons, a
 * heading, four portrait bars and a long story text that greets the player by name. FadeOn lays
 * out the bars and starts the Controller coroutine. After about four seconds, Controller strips
 * three portrait bars, brings Next on screen and scrolls the story into view. Input arrives either
 * as screen taps, which AssetControlMgr hit-tests, or as gamepad A/B presses, which FUpdate turns
 * into a queued bar index that the next Tap returns. Kick turns the portrait icons back on and
 * reports when the screen is finished, and FadeOff sends every bar back to its start position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CareerStoryATEAM : ControllableMenu
{
	
	public AssetControlMgr AssetMgr;
	public GameObject PreFabTextControl;
	/// <summary>
	/// Supplies the player name placed at the top of the story text.
	/// </summary>
	public GameSave GS;
	/// <summary>
	/// Passed through Language.GetTextAsset and appended after the greeting line.
	/// </summary>
	public TextAsset Story;

	/// <summary>
	/// Icons for the four portrait bars, applied in order from ATeamBar upward.
	/// </summary>
	public Texture Ateam1;
	public Texture Ateam2;
	public Texture Ateam3;
	public Texture Ateam4;
	/// <summary>
	/// Index of the first of four consecutive portrait bars; InitAssets sets it to 3, and Kick and
	/// Controller address the bars as ATeamBar plus 0 to 3.
	/// </summary>
	public int ATeamBar;
	/// <summary>
	/// Slot holding the story text; InitAssets sets it to 7, and Controller later slides this slot
	/// into view.
	/// </summary>
	public int TextBar;
	
	
	public FEMaster femaster;
	private int currentState;
	// Use this for initialization
	void Start () 
	{
		// Falls back to the object tagged FEMaster when no reference was assigned in the
		// inspector; FUpdate needs it to simulate taps.
		if (!femaster)
		{
			GameObject fm =  GameObject.FindWithTag("FEMaster");
			femaster = (FEMaster)fm.GetComponent(typeof(FEMaster));
		}
		
		FInit();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Kill()
	{

	}
	
	/// <summary>
	/// Returns the bar index queued by a gamepad press if there is one, otherwise the bar under (x,
	/// y) from AssetMgr.CheckButtons; doubleclick is not used.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		int ButtonNumber = -1;
		if(BarToSelect.HasValue)
		{
			ButtonNumber = BarToSelect.Value;
			// Cleared after use so a queued gamepad choice is consumed by exactly one Tap, and
			// later taps go back to hit-testing.
			BarToSelect = null;
		}
		else
		{
			ButtonNumber= AssetMgr.CheckButtons( x,  y);
		}
		
		return ButtonNumber;
	}

	public void FadeOn()
	{
		AssetMgr.SetBackground(BackgroundTextures.MenuBackground1);
		// Controller starts before InitAssets builds the bars, but its first step is a four-second
		// wait, so the bars exist before it touches them. Starting it by name is what lets FadeOff
		// stop it with StopCoroutine("Controller").
		StartCoroutine("Controller");
		InitAssets();
		// Runs last so bar 0 is already configured when BecameActive attaches a gamepad glyph to
		// its BarControl.
		BecameActive();
	}
	
	
	public void FadeOff()
	{
		// If the screen fades off within the first four seconds, Controller's delayed steps never
		// run, so Next and the story text never slide in.
		StopCoroutine("Controller");
		FadeOffAssets();
		BecameInactive();	
	}
	
	/// <summary>
	/// Turns on the four portrait icons on every call, then runs FUpdate. Returns true when the
	/// gamepad B button was newly pressed or when bar 0 (Back) has reached its target.
	/// </summary>
	public bool Kick()
	{

		AssetMgr.SetIconActive(ATeamBar, true);
		AssetMgr.SetIconActive(ATeamBar+1, true);
		AssetMgr.SetIconActive(ATeamBar+2, true);
		AssetMgr.SetIconActive(ATeamBar+3, true);
				
		bool ret = FUpdate();
		return ret || AssetMgr.IsBarAtTarget(0);
	}
	
	private void InitAssets()
	{
		// Init Bars
		for (int i = 0; i < 9; i++)
		{
			AssetMgr.SetBarPosition(i, -10f, -0f);
			AssetMgr.SetBarTargetPosition(i, -10f, -0f);
			AssetMgr.SetBarActive(i, false);
			AssetMgr.SetBarWidth(i, 128);
			AssetMgr.SetBarSinOffset(i, i);
		}

		// The slot numbers come from the order of the blocks below: 0 Back, 1 Next, 2 heading, 3
		// to 6 portraits, 7 story. Tap, FUpdate, BecameActive and Controller all depend on these
		// numbers.
		int barIndex = 0;
		
		// Back
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, -2f, -0.4f);			
		AssetMgr.SetBarTargetPosition(barIndex, -0.8f, -0.4f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex,Language.Translate("Back"));
		AssetMgr.SetBarWidth(barIndex, 256);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 5f);
		AssetMgr.SetBarColour(barIndex, Color.black);
		barIndex++;	

		// Next
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 2f, -0.4f);			
		// The target x of 2.7 lies further right than the start, so Next stays out of view until
		// Controller retargets it to 0.7.
		AssetMgr.SetBarTargetPosition(barIndex, 2.7f, -0.4f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetMargin(barIndex, 140.0f);
		AssetMgr.SetBarText(barIndex,Language.Translate("Next"));
		AssetMgr.SetBarWidth(barIndex, 256);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, -4f);
		AssetMgr.SetBarColour(barIndex, Color.black);
		AssetMgr.SetChangeOnTap(barIndex, true);
		barIndex++;

		// Meet the team
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 2f, 0.4f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0.35f, 0.4f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyEditFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Meet the Zennevel Team"));
		AssetMgr.SetBarWidth(barIndex, 256);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, -6.3f);
		AssetMgr.SetBarColour(barIndex, Color.black);
		AssetMgr.SetAlignment(barIndex, WordAlignment.Right);
		AssetMgr.SetZ(barIndex, 10.3f);
		barIndex++;

		ATeamBar = barIndex;
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, -2f, -0.26f);			
		AssetMgr.SetBarTargetPosition(barIndex, -0.45f, -2.26f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyEditFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.None);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetBarText(barIndex, "Andy Irons");
		AssetMgr.SetTextOffset(barIndex, 0);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		AssetMgr.SetBarWidth(barIndex, 120);
		AssetMgr.SetZ(barIndex, 10f);
		AssetMgr.SetBarColour(barIndex, new Color(0, 0, 0, 0.35f));
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetIconTexture(barIndex,Ateam1);
		// Icon offset and size go through Mathfx.KeepAspectScreen rather than being used as raw
		// pixels; all four portraits use the same values.
		AssetMgr.SetIconOffset(barIndex, new Vector3(Mathfx.KeepAspectScreen(-73), Mathfx.KeepAspectScreen(-80), 0) );
		AssetMgr.SetIconSize(barIndex, (int)Mathfx.KeepAspectScreen(147), (int)Mathfx.KeepAspectScreen(256));
		barIndex++;
		
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, -10f, -0.26f);			
		// The two middle portraits settle on either side of centre, at x -0.15 and 0.15.
		AssetMgr.SetBarTargetPosition(barIndex, -0.15f, -0.26f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyEditFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.None);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetBarText(barIndex, "Joel Parkinson");
		AssetMgr.SetTextOffset(barIndex, 0);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		AssetMgr.SetBarWidth(barIndex, 120);
		AssetMgr.SetZ(barIndex, 10f);
		AssetMgr.SetBarColour(barIndex, new Color(0, 0, 0, 0.35f));
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetIconTexture(barIndex,Ateam2);
		AssetMgr.SetIconOffset(barIndex, new Vector3(Mathfx.KeepAspectScreen(-73), Mathfx.KeepAspectScreen(-80), 0) );
		AssetMgr.SetIconSize(barIndex, (int)Mathfx.KeepAspectScreen(147), (int)Mathfx.KeepAspectScreen(256));
		barIndex++;		
		
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 20f, -0.26f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0.15f, -0.26f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyEditFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.None);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetBarText(barIndex, "Taj Burrow");
		AssetMgr.SetTextOffset(barIndex, 0);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		AssetMgr.SetBarWidth(barIndex, 120);
		AssetMgr.SetZ(barIndex, 10f);
		AssetMgr.SetBarColour(barIndex, new Color(0, 0, 0, 0.35f));
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetIconTexture(barIndex,Ateam3);
		AssetMgr.SetIconOffset(barIndex, new Vector3(Mathfx.KeepAspectScreen(-73), Mathfx.KeepAspectScreen(-80), 0) );
		AssetMgr.SetIconSize(barIndex, (int)Mathfx.KeepAspectScreen(147), (int)Mathfx.KeepAspectScreen(256));
		barIndex++;	
	
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 30f, -0.26f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0.45f, -2.26f);		
		AssetMgr.SetFont(barIndex, FontTextures.ChunkyEditFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.None);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetBarText(barIndex, "Tiago Pires");
		AssetMgr.SetTextOffset(barIndex, 0);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		AssetMgr.SetBarWidth(barIndex, 120);
		AssetMgr.SetZ(barIndex, 10f);
		AssetMgr.SetBarColour(barIndex, new Color(0, 0, 0, 0.35f));
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetIconTexture(barIndex,Ateam4);
		AssetMgr.SetIconOffset(barIndex, new Vector3(Mathfx.KeepAspectScreen(-73), Mathfx.KeepAspectScreen(-80), 0) );
		AssetMgr.SetIconSize(barIndex, (int)Mathfx.KeepAspectScreen(147), (int)Mathfx.KeepAspectScreen(256));
		barIndex++;	
		
		string playerName = GS.GetPlayerName();
		// For example, a player named "Sam" gets "Hi Sam," followed by a blank line and then the
		// localized story.
		string storyText = "Hi " + playerName + ",\n\n" + Language.GetTextAsset(Story);
		
		TextBar = barIndex;
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 0f, -2.2f);			
		// Start and target are both at y -2.2, so the text does not move until Controller sets its
		// target to -0.10.
		AssetMgr.SetBarTargetPosition(barIndex, 0f, -2.2f);		
		AssetMgr.SetFont(barIndex, FontTextures.SmallChunkyFont);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.None);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetBarText(barIndex, storyText);
		AssetMgr.SetTextOffset(barIndex, 0f);
		AssetMgr.SetBarHeight(barIndex, 4);
		AssetMgr.SetBarWidth(barIndex, 5120);
		AssetMgr.SetZ(barIndex, 10f);
		AssetMgr.SetBarColour(barIndex, new Color(0, 0, 0, 0.35f));
		AssetMgr.SetGuiTexture(barIndex, GuiTextures.TextBarF3);
		AssetMgr.SetAlignment(barIndex, WordAlignment.Right);
		AssetMgr.SetTextOffset(barIndex, -13f);
		AssetMgr.updateBarFont(TextBar);
		barIndex++;					
		
		// The logo slides from x -1.0 to -0.4; FadeOffAssets later sends it back to -1.0.
		AssetMgr.SetLogoActive(true);			
		AssetMgr.SetLogoSize(100f ,80f);
		AssetMgr.SetLogoPosition(-1.0f, 0.35f);			
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);		
	}

	private void FadeOffAssets()
	{	
		// Reverses InitAssets: each of the nine slots returns to its start position and has its
		// coroutine stopped.
		for (int i = 0; i < 9; i++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}		
		AssetMgr.SetLogoTargetPosition(-1.0f, 0.35f);						
	}
	
	IEnumerator Controller()
	{
		yield return new WaitForSeconds(4);
		
		// Only ATeamBar to ATeamBar+2 lose their bar texture and name text; their icons stay
		// visible because Kick keeps turning them on.
		for (int i = 0; i < 3; i++)
		{
			AssetMgr.SetGuiTexture(i + ATeamBar, GuiTextures.None);	
			AssetMgr.SetBarText(i + ATeamBar, string.Empty);
		}
		
		yield return new WaitForSeconds(0.1f);

		// Brings Next from its parked x of 2.7 into view at 0.7.
		AssetMgr.SetBarTargetPosition(1, 0.7f, -0.4f);
		
		BarControl bc = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl;
		// The A-button glyph is added to the right side of Next only when a gamepad device is
		// present.
		if (GamePadController.Instance.CurrentDevice != null)
		{
			bc.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
		}
		
		// Story
		AssetMgr.SetBarTargetPosition(TextBar, 0.0f, -0.10f);
	}
	

	/// <summary>
	/// Both buttons start marked as held, so FUpdate's edge test (down now and not down last time)
	/// cannot fire until LastButtonState records them as released. A press still held from the
	/// previous screen is therefore not taken as a new one.
	/// </summary>
	protected override void FInit()
	{
		Bars = new List<int>();
		LastButtonState = new Dictionary<GamePadButton, bool>
		{
			{GamePadButton.Button_A, true},
			{GamePadButton.Button_B, true}
		};
	}
	
	/// <summary>
	/// Runs one base update pass and preselects bar 1 (Next) for controller navigation. On a
	/// gamepad it also puts the B glyph on the left side of the Back bar.
	/// </summary>
	protected override void BecameActive()
	{
		Debug.Log("Became Active");
		
		base.BecameActive();
	
		FBeforeUpdate();
		base.FUpdate();
		
		SelectedBarIndex = 1;
        
        if (ControllerType == global::ControllerType.GamePad)
		{
			BarControl bc = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
			bc.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);			
		}	
	}
	
	/// <summary>
	/// Acts only for gamepad input; any other controller type returns false without calling
	/// base.FUpdate.
	/// </summary>
	protected override bool FUpdate()
	{
		FBeforeUpdate();
	
		if (ControllerType == global::ControllerType.GamePad)
		{
			// A fresh A press queues bar 1 (Next) and asks FEMaster for a simulated tap, so the
			// next Tap returns 1 instead of hit-testing.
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
			
			// Repeats the B test from above, evaluated before base.FUpdate runs; a true result
			// makes Kick report the screen as finished.
			bool isBackButtonTapered = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];

			
			base.FUpdate();
			return isBackButtonTapered;
		}
		
		
		return false;
	}
	
	protected override void BecameInactive()
	{
	}
}
