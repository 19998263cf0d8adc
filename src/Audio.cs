/*
 * Drives the audio settings screen: two sliders for music and effect volume, a Back bar, two
 * header bars, a Select bar and a logo, all laid out through AssetMgr. FadeOn loads the levels
 * from GS and builds the layout, Kick is polled to push slider changes to FEMasterScript, Tap
 * resolves which bar was hit, and FadeOff slides everything away and saves. With a gamepad,
 * FUpdate runs a two-state machine: Selecting moves the highlight between the two sliders, A
 * enters Selected where the stick nudges the chosen slider, and B steps back or leaves the menu.
 */
using UnityEngine;

public class Audio : ControllableMenu
{
	public AssetControlMgr AssetMgr;
	public FEMaster FEMasterScript;
	
	/// <summary>
	/// Current levels as read from GS in FadeOn; Speech is only carried through and written back,
	/// never changed on this screen.
	/// </summary>
	private int Music;
	private int Effects;
	private int Speech;
	
	public GameSave GS;

    /// <summary>
    /// Bar index of the Select bar, set while building the layout (3) and used for its position and
    /// its A-button glyph.
    /// </summary>
    private int SelectBar;
	
	/// <summary>
	/// Values double as slider indices (Music is 0, Effects is 1), which UpdateSelectedOption
	/// relies on when it casts to int.
	/// </summary>
	private enum AudioOption
	{
		Music,
		Effects
	}
	
	private enum OptionState
	{
		Selecting,
		Selected
	}
	
	private AudioOption SelectedAudioOption;
	private OptionState CurrentOptionState;

    /// <summary>
    /// Set only in UpdateSelectedOption when the stick moved the slider this frame, and read by
    /// Kick to copy the new value out.
    /// </summary>
    private bool settingHasChanged;
	
	private void Start()
	{
		if (!FEMasterScript)
		{
			var v = GameObject.FindWithTag ("FEMaster");
			FEMasterScript = (FEMaster)v.GetComponent(typeof(FEMaster));
		}
		
		FInit();
	}
	
	private void Update ()
	{
	}
	
	int currentState;
	
	/// <summary>
	/// A pending controller choice takes priority over the screen hit test and is cleared so it is
	/// used once; the levels are written to GS on every tap but saved to disk only in FadeOff.
	/// </summary>
	public int Tap ( float x, float y, bool doubleclick )
	{
		int i = -1;
		/// Check controller selected option bar first
		if (BarToSelect!= null)
		{
			i = (int)BarToSelect;
			BarToSelect = null;
		}
		else
		{
			i = AssetMgr.CheckButtons(x, y);
		}
		GS.SetMusic(Music);
		GS.SetEffects(Effects);
		GS.SetSpeech(Speech);
		return i;
	}
	
	public void FadeOn ()
	{
		Music = GS.GetMusic();
		Effects = GS.GetEffects();
		Speech = GS.GetSpeech();
		InitAssets();

        BecameActive();
	}
	
	public void FadeOff ()
	{
		FadeOffAssets ();
		GS.SetMusic(Music);
		GS.SetEffects(Effects);
		GS.SetSpeech(Speech);
		
		GS.SaveAll();

        BecameInactive();
	}

	/// <summary>
	/// Music follows the slider while it is being dragged, while Effects is read only once its
	/// slider is released. The gamepad block reads settingHasChanged before FUpdate runs below, so
	/// it sees the flag left by the previous call.
	/// </summary>
	public bool Kick ()
	{
		if (AssetMgr.GetSliderState (0) == SliderState.Dragmode)
		{
			Music = AssetMgr.GetSliderValue (0);
			FEMasterScript.SetMusic(Music);
		}
		if (AssetMgr.GetSliderState (1) == SliderState.Released)
		{
			Effects = AssetMgr.GetSliderValue (1);
			FEMasterScript.SetEffects(Effects);
		}
		if (ControllerType == ControllerType.GamePad && CurrentOptionState == OptionState.Selected && settingHasChanged == true)
		{
			if (SelectedAudioOption == AudioOption.Music)
			{
				Music = AssetMgr.GetSliderValue (0);
				FEMasterScript.SetMusic(Music);
			}
			if (SelectedAudioOption == AudioOption.Effects)
			{
				Effects = AssetMgr.GetSliderValue (1);
				FEMasterScript.SetEffects(Effects);
			}
		}
		// In gamepad mode this is true only on the frame B is newly pressed; otherwise false.
		bool BarIsNotAtTarget = FUpdate();
		return BarIsNotAtTarget || AssetMgr.IsBarAtTarget(0);
	}
	
	void UpdateText()
	{
		
	}

	void InitAssets()
	{
		// Both sliders start enabled, with their selection bar hidden and a 244-unit width, before
		// their positions are set below.
		for (int i=0;i<2;++i)
		{
			AssetMgr.SetSliderActive (i, true);
			AssetMgr.DisableSBar(i);
			AssetMgr.SetSliderWidth (i, 244.0f);
		}
		int count=0;
		// Music slides in from the left (-1 to -0.3) and Effects from the right (1 to 0.35).
		AssetMgr.SetSliderPosition (count,-1.0f, 0);
		AssetMgr.SetSliderTargetPosition (count,-0.3f, 0);
		AssetMgr.SetSliderText( count, Language.Translate("MUSIC"), Music);	
		count++;
		AssetMgr.SetSliderPosition (count,1.0f,0);
		AssetMgr.SetSliderTargetPosition (count,0.35f, 0);
		AssetMgr.SetSliderText(count,Language.Translate("EFFECTS"), Effects);			
		count++;	
		
		// Bar indices restart at 0: Back, the two header bars, then Select, matching the literal 3
		// used in FadeOffAssets.
		count = 0;

        AssetMgr.SetBarActive(count, true);
        AssetMgr.SetBarPosition(count, -2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(count, -0.8f, -0.4f);
        AssetMgr.SetFont(count, 1);
        AssetMgr.SetRotation(count, Vector3.zero);
        AssetMgr.SetGuiTexture(count, 1);
        AssetMgr.SetColour(count, Color.white);
        AssetMgr.SetMargin(count, 120);
        AssetMgr.SetBarText(count, Language.Translate("Back"));
        AssetMgr.SetBarWidth(count, 256);
        AssetMgr.Start_Coroutine(count);
        AssetMgr.SetTextOffset(count, 5f);
        AssetMgr.SetBarColour(count, Color.black);
        count++;

        AssetMgr.SetBarActive(count, true);
        AssetMgr.SetBarPosition(count, 2.0f, 0.4f);
        AssetMgr.SetBarTargetPosition(count, 0.54f, 0.4f);
        AssetMgr.SetFont(count, 2);
        AssetMgr.SetRotation(count, Vector3.zero);
        AssetMgr.SetGuiTexture(count, 1);
        AssetMgr.SetColour(count, Color.white);
        AssetMgr.SetMargin(count, 120);
        AssetMgr.SetBarText(count, Language.Translate("Options Menu"));
        AssetMgr.SetBarWidth(count, 256);
        AssetMgr.Start_Coroutine(count);
        AssetMgr.SetTextOffset(count, -6.3f);
        AssetMgr.SetBarColour(count, Color.black);
        AssetMgr.SetAlignment(count, 1);
        AssetMgr.SetZ(count, 0.3f);
        count++;

        AssetMgr.SetBarActive(count, true);
        AssetMgr.SetBarPosition(count, 2.0f, 0.3f);
        AssetMgr.SetBarTargetPosition(count, 0.68f, 0.3f);
        AssetMgr.SetFont(count, 2);
        AssetMgr.SetRotation(count, Vector3.zero);
        AssetMgr.SetGuiTexture(count, 1);
        AssetMgr.SetColour(count, Color.white);
        AssetMgr.SetMargin(count, 120);
        AssetMgr.SetBarText(count, Language.Translate("Audio"));
        AssetMgr.SetBarWidth(count, 256);
        AssetMgr.Start_Coroutine(count);
        AssetMgr.SetTextOffset(count, -6.3f);
        AssetMgr.SetBarColour(count, new Color(0.16f, 0.345f, 0.435f));
        AssetMgr.SetAlignment(count, 1);
        AssetMgr.SetZ(count, 0.1f);
        count++;


        SelectBar = count;

        AssetMgr.SetBarActive(count, true);
        AssetMgr.SetBarPosition(count, 2.0f, -0.4f);
        // Targeting 2.7 keeps Select off to the right; UpdateSelectingOption later pulls it in to
        // 0.70 while the stick is choosing a slider.
        AssetMgr.SetBarTargetPosition(count, 2.7f, -0.4f);
        AssetMgr.SetFont(count, 1);
        AssetMgr.SetRotation(count, Vector3.zero);
        AssetMgr.SetGuiTexture(count, 1);
        AssetMgr.SetColour(count, Color.white);
        AssetMgr.SetMargin(count, 140);
        AssetMgr.SetBarText(count, Language.Translate("Select"));
        AssetMgr.SetBarWidth(count, 256);
        AssetMgr.Start_Coroutine(count);
        AssetMgr.SetTextOffset(count, -4f);
        AssetMgr.SetBarColour(count, Color.black);
        AssetMgr.SetChangeOnTap(count, true);
        count++;
		
		AssetMgr.SetLogoActive( true );
		AssetMgr.SetLogoSize ( 100.0f, 80.0f );
		AssetMgr.SetLogoPosition( -1.0f, 0.35f );
		AssetMgr.SetLogoTargetPosition ( -0.4f, 0.35f );

        for (int i = 0; i < 3; ++i)
		{
			AssetMgr.Start_CoroutineSlider (i);
		}
		
	}
		
	
	/// <summary>
	/// Sends sliders, the Select bar and the logo toward off-screen targets, stops their
	/// coroutines, then resets the first nine bars to their start positions.
	/// </summary>
	void FadeOffAssets ()
	{
		AssetMgr.SetSliderTargetPosition (0, 0.0f, -1.0f);
		AssetMgr.SetSliderTargetPosition (1, 0.0f, -2.0f);
		AssetMgr.SetBarTargetPosition ( 3, -1.0f, -0.4f);
		AssetMgr.SetLogoTargetPosition( -1.0f, 0.35f );											
		
		AssetMgr.Stop_Coroutine(3);
		
		for (int i=0;i<3;++i)
		{
			AssetMgr.Stop_CoroutineSlider( i );
		}
		
		for (int i=0;i<9;++i)
		{
			AssetMgr.UseStartPosition(i);
		}
		
	}
	
	protected override void FInit()
    {
        Bars = new System.Collections.Generic.List<int>();
        // Both buttons start as already held, so a press carried over from the previous screen is
        // not taken as a new press on the first frame.
        LastButtonState = new System.Collections.Generic.Dictionary<GamePadButton, bool>()
        {
            {GamePadButton.Button_B, true},
            {GamePadButton.Button_A, true}
        };
    }

	protected override void BecameActive()
    {
        Debug.Log("Became Active");
        base.BecameActive();
        base.FBeforeUpdate();
        base.FUpdate();
        // Along with the glyphs below, B is shown on the Back bar and A on the Select bar, and the
        // state machine restarts on Music in Selecting.
        SelectedBarIndex = 1;

        if (ControllerType == ControllerType.GamePad)
        {
            BarControl bar = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
            bar.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
            
            bar = AssetMgr.BarComponent[SelectBar].GetComponent(typeof(BarControl)) as BarControl;
            bar.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
        }
        SelectedAudioOption = AudioOption.Music;
        CurrentOptionState = OptionState.Selecting;
    }

    protected override bool FUpdate()
    {
        base.FBeforeUpdate();
        if (ControllerType == ControllerType.GamePad)
        {
            // This code allows the controller to return to the navigation screen from this menu
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B] && CurrentOptionState == OptionState.Selecting)
            {
                BarToSelect = 0;
                FEMasterScript.SimulateTap();
            }
            // ensure the slider are always updated or setting changes
            // won't be displayed after we return to the menu
            UpdateOptionState();
            // Computed before base.FUpdate, so it reports the same new-press edge tested above.
            bool buttonPressed = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];
            base.FUpdate();
            return buttonPressed;
        }
        return false;
    }

    protected override void BecameInactive() { }

    void UpdateOptionState()
    {
        switch(CurrentOptionState)
        {
            case OptionState.Selecting:
                UpdateSelectingOption();
                break;
            case OptionState.Selected:
                UpdateSelectedOption();
                break;
        }
    }

    void UpdateSelectingOption()
    {
        // Both stick directions toggle because there are only two options; the 0.2 s gap limits
        // repeats. For example with x = -0.8 and the last change 0.3 s ago, Music becomes Effects
        // and LastChangeTime is reset, so the right-stick check below fails this frame.
        AssetMgr.SetBarTargetPosition(SelectBar, 0.70f, -0.4f, false);
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5f)
            {
                SelectedAudioOption = (SelectedAudioOption == AudioOption.Music)?AudioOption.Effects:AudioOption.Music;
                LastChangeTime = Time.time;
            }
        }
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
            {
                SelectedAudioOption = (SelectedAudioOption == AudioOption.Music)?AudioOption.Effects:AudioOption.Music;
                LastChangeTime = Time.time;
            }
        }
        UpdateAudioOption();

        if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
        {
            switch(SelectedAudioOption)
            {
                case AudioOption.Music:
                    AssetMgr.SetSliderSelected(0);
                    break;
                case AudioOption.Effects:
                    AssetMgr.SetSliderSelected(1);
                    break;
            }
            CurrentOptionState = OptionState.Selected;
        }
    }

    void UpdateSelectedOption()
    {
        // Reset every frame, so it is true only on frames where a step was applied. Each step is
        // 5, at most one per 0.2 s, so holding the stick moves the slider by up to 25 per second.
        AssetMgr.SetBarTargetPosition(SelectBar, 2.7f, -0.4f, true);
        settingHasChanged = false;
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5f)
            {
                settingHasChanged = true;
                AssetMgr.IncrementSliderValue((int)SelectedAudioOption, -5);
                LastChangeTime = Time.time;
            }
        }
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
            {
                settingHasChanged = true;
                AssetMgr.IncrementSliderValue((int)SelectedAudioOption, 5);
                LastChangeTime = Time.time;
            }
        }
        // B only drops back to Selecting here; both sliders are unselected since either may have
        // been active.
        if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
        {
            AssetMgr.SetSliderUnSelected(0);
            AssetMgr.SetSliderUnSelected(1);
            CurrentOptionState = OptionState.Selecting;
        }
    }

    /// <summary>
    /// Dims the slider that is not highlighted to 10% opacity and restores the highlighted one.
    /// </summary>
    void UpdateAudioOption()
    {
        switch(SelectedAudioOption)
        {
            case AudioOption.Music:
                AssetMgr.ResetSliderOpacity(0);
                AssetMgr.SetSliderOpacity(1, 0.1f);
                break;
            case AudioOption.Effects:
                AssetMgr.ResetSliderOpacity(1);
                AssetMgr.SetSliderOpacity(0, 0.1f);
                break;
        }
    }
}
