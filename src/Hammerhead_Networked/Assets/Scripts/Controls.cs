/*
 * Runs the control-options menu screen, building its sliders, bars, logo and panel through
 * AssetMgr and persisting choices. FadeOn reads sensitivity and exponent from GameSave, lays out
 * every element in InitAssets, then activates gamepad handling. Tap resolves the pressed bar
 * either from a pending gamepad selection or from AssetMgr's hit test. It toggles the tutorial
 * flag (bar 2) or control mode (bar 3) in PlayerPrefs, and on every tap it writes both slider
 * values back to GameSave. Kick is polled per frame and reports true on a fresh gamepad B press or
 * once bar 0 reaches its target; FadeOff moves everything to its exit positions.
 */
using UnityEngine;
using System.Collections.Generic;
// This script manages controls
public class Controls : ControllableMenu {

	/// <summary>
	/// Bar ids follow InitAssets order: 0 Back, 1 Calibrate, 2 Tutorial, 3 control mode, 4 "Options
	/// Menu" header, 5 hint text, 6 "Controls" header; sliders use their own ids 0 and 1.
	/// </summary>
	public 	AssetControlMgr 		AssetMgr;
	/// <summary>
	/// Sensitivity and Exponential cache the two slider values and are mirrored into GS on each
	/// tap.
	/// </summary>
	private int 					Sensitivity;
	private int 					Exponential;
	public  FEMaster 				FEMasterScript; // used to talk to main FE Script
	public 	AudioClip 				forwardAudioClip;
	/// <summary>
	/// tutorial and sticks mirror the PlayerPrefs keys "Tutorial" and "ControllerMode"; sticks true
	/// pairs with ControllerMode 1, the "Control : Tilt" label and TurnOnControl.
	/// </summary>
	private bool 					tutorial;
	private bool 					sticks;
	public 	GUITexture				gamePadTexture;


	public GameSave GS;
	
	/// <summary>
	/// When FEMasterScript is not assigned, an object tagged "FEMaster" must exist, otherwise go is
	/// null and GetComponent throws.
	/// </summary>
	void Start () {
		if (!FEMasterScript){
			GameObject go = GameObject.FindWithTag("FEMaster");
			FEMasterScript = (FEMaster) go.GetComponent(typeof(FEMaster));
		}
		FInit();
	}
	

	void Update () {

	}
	
	/// <summary>
	/// A queued BarToSelect, set by FUpdate on a gamepad B press, takes priority over the touch
	/// position and is cleared so it is used once.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		int buttonid = -1;
		
		if ( BarToSelect.HasValue ) {
			buttonid = BarToSelect.Value;
			BarToSelect = null;
		} else {
			// was the tap on one of the buttons?
			buttonid = AssetMgr.CheckButtons(x, y);
		}
		
		
		// Bar 2 flips the tutorial flag, stores it as 0 or 1 and relabels the bar with the
		// translated On or Off.
		if(buttonid == 2){
			FEMasterScript.PlaySound(forwardAudioClip);		
			if(tutorial == true){ // if the tutorial was on then turn it off
				PlayerPrefs.SetInt("Tutorial",0);
				tutorial = false;
				AssetMgr.SetBarText(2,Language.Translate("Tutorial")+" : "+Language.Translate("Off"));
			}else{ // if the tutorial was off then turn it on
				PlayerPrefs.SetInt("Tutorial",1);
				tutorial = true;
				AssetMgr.SetBarText(2,Language.Translate("Tutorial")+" : "+Language.Translate("On"));
			}
		}
		
		else if(buttonid == 3){
			FEMasterScript.PlaySound(forwardAudioClip);	
			if(sticks == true){
				PlayerPrefs.SetInt("ControllerMode",0);
				sticks = false;
				AssetMgr.SetBarText(3,Language.Translate("Control : Sticks"));
				TurnOffControl();
			}else{
				PlayerPrefs.SetInt("ControllerMode",1);
				sticks = true;
				AssetMgr.SetBarText(3,Language.Translate("Control : Tilt"));
				TurnOnControl();
			}
		}
		
		
		
		
		
		// Both slider values are read and saved on every tap, whatever was hit, so slider changes
		// are committed by the next tap.
		Sensitivity = AssetMgr.GetSliderValue(0);
		Exponential = AssetMgr.GetSliderValue(1);
		
		GS.SetSensitivity(Sensitivity);
		GS.SetExponential(Exponential);
		
		return buttonid;
	}
	
	/// <summary>
	/// The GameSave values must be read before InitAssets, which writes them into the slider
	/// labels.
	/// </summary>
	public void FadeOn()
	{
		Sensitivity = GS.GetSensitivity();
		Exponential = GS.GetExponential();
		InitAssets();
		BecameActive();
			
	}
	public void FadeOff()

	{
		FadeOffAssets();
		BecameInactive();
	}

	/// <summary>
	/// True as soon as FUpdate reports a fresh B press; otherwise the result is whether the Back
	/// bar has reached its target position.
	/// </summary>
	public bool Kick(){
		
		bool done = FUpdate();
		return (done)? done : AssetMgr.IsBarAtTarget(0);
		
	}
	
	/// <summary>
	/// TurnOffControl moves both sliders and the Calibrate bar to the sticks-mode positions, and
	/// TurnOnControl returns them to the on-screen layout used in tilt mode.
	/// </summary>
	private void TurnOffControl(){
		AssetMgr.SetSliderTargetPosition(0,-2.45f,0.1f);
		AssetMgr.SetSliderTargetPosition(1,-2.45f,-0.15f);
		AssetMgr.SetBarTargetPosition(1,2.55f,-0.2f);	
	}
	
	private void TurnOnControl(){
		AssetMgr.SetSliderTargetPosition(0,-0.2f,0.1f);
		AssetMgr.SetSliderTargetPosition(1,-0.2f,-0.15f);
		AssetMgr.SetBarTargetPosition(1,0.6f,-0.2f);
	}
	
	private void InitAssets(){
		
		// A missing "Tutorial" key defaults to 1, so the tutorial starts on; a missing
		// "ControllerMode" key reads as 0, giving sticks mode.
		if(PlayerPrefs.GetInt("Tutorial", 1) == 0)
			tutorial = false;
		else
			tutorial = true;
		
		if(PlayerPrefs.GetInt("ControllerMode") == 0)
			sticks = false;
		else
			sticks = true;
		
		for(int i = 0; i < 2; i++)
		{
			AssetMgr.SetSliderActive(i, true);
			AssetMgr.DisableSBar(i);
			AssetMgr.SetSliderWidth(i, 244);

		}
		// Slider and bar ids are separate ranges, which is why id is reset to 0 before the bars
		// are configured.
		int id = 0;
		AssetMgr.SetSliderPosition(id, -2, -1);
		AssetMgr.SetSliderTargetPosition(id, -0.3f, 0.1f);
		AssetMgr.SetSliderText(id, Language.Translate("Sensitivity")+" ", Sensitivity);

		id++;
		AssetMgr.SetSliderPosition(id, -2, -2);
		AssetMgr.SetSliderTargetPosition(id, -0.3f, -0.1f);
		AssetMgr.SetSliderText(id, Language.Translate("Exponent")+" ", Exponential);
		id++;
		
		id = 0;
		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, -2, -0.4f);
		AssetMgr.SetBarTargetPosition(id, -0.8f, -0.4f);
		AssetMgr.SetFont(id,1);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1); 
		AssetMgr.SetColour(id,Color.white);
		AssetMgr.SetMargin(id,120); 
		AssetMgr.SetBarText(id,Language.Translate("Back")); 
		AssetMgr.SetBarWidth(id, 256);
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, 5f);
		AssetMgr.SetBarColour(id, Color.black);
		id++;
		
		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, 2, 0.05f);
		AssetMgr.SetBarTargetPosition(id, 0.6f, 0.05f);
		AssetMgr.SetFont(id,2);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1); 
		AssetMgr.SetColour(id,Color.black);
		AssetMgr.SetMargin(id,120); 
		AssetMgr.SetBarText(id,Language.Translate("Calibrate")); 
		AssetMgr.SetBarWidth(id, 256);
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, -6);
		AssetMgr.SetChangeOnTap(id,true);
		AssetMgr.SetAlignment(id,1);
		id++;
		

		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, 2, -0.0f);
		AssetMgr.SetBarTargetPosition(id, 2.6f, 0.1f);
		AssetMgr.SetFont(id,2);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1); 
		AssetMgr.SetColour(id,Color.black);
		AssetMgr.SetMargin(id,120); 
		
		if(tutorial){
			AssetMgr.SetBarText(id,Language.Translate("Tutorial")+" : On"); 
		}else{
			AssetMgr.SetBarText(id,Language.Translate("Tutorial")+" : Off"); 
		}
		AssetMgr.SetBarWidth(id, 256);
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, -6);		
		AssetMgr.SetAlignment(id,1);
		id++;
		
		// With a gamepad connected, bar 3 is left unconfigured, the sticks layout is forced and
		// the device's controller icon is shown; id still advances so the later bars keep ids 4 to
		// 6.
		if(GamePadController.Instance.CurrentDevice == null){
		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, 2, 0.1f);
		AssetMgr.SetBarTargetPosition(id, 0.6f, 0.1f);
		AssetMgr.SetFont(id,2);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1); 
		AssetMgr.SetColour(id,Color.black);
		AssetMgr.SetMargin(id,120); 
		if(!sticks){
			AssetMgr.SetBarText(id,Language.Translate("Control : Sticks")); 
			TurnOffControl();
		}else{
			AssetMgr.SetBarText(id,Language.Translate("Control : Tilt")); 
			TurnOnControl();
		}
		AssetMgr.SetBarWidth(id, 256);
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, -6);
		AssetMgr.SetAlignment(id,1);
		}else{
			TurnOffControl();
			gamePadTexture.active = true;
			gamePadTexture.texture = GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Special_Controller_0);
		}
		id++;

		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, 2, 0.4f);		
		AssetMgr.SetBarTargetPosition(id, 0.54f, 0.4f);
		AssetMgr.SetFont(id,2);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1); 
		AssetMgr.SetColour(id,Color.white);
		AssetMgr.SetMargin(id,120); 
		AssetMgr.SetBarText(id,Language.Translate("Options Menu")); 
		AssetMgr.SetBarWidth(id, 256);
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, -6.3f);
		AssetMgr.SetBarColour(id, Color.black);
		AssetMgr.SetAlignment(id,1);
		AssetMgr.SetZ(id, .3f);
		id++;
		
		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, 0, -1.45f);
		AssetMgr.SetBarTargetPosition(id, 10, -0.45f);
		AssetMgr.SetFont(id,0);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,0); 
		AssetMgr.SetColour(id,Color.black);
		AssetMgr.SetMargin(id,120); 
		AssetMgr.SetBarText(id,Language.Translate("Adjust control options.")); 
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, 0);
		id++;
		
		
		AssetMgr.SetBarActive(id, true);
		AssetMgr.SetBarPosition(id, 2, 0.3f);		
		AssetMgr.SetBarTargetPosition(id, 0.68f, 0.3f);
		AssetMgr.SetFont(id,2);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1); 
		AssetMgr.SetColour(id,Color.white);
		AssetMgr.SetMargin(id,120); 
		AssetMgr.SetBarText(id,Language.Translate("Controls")); 
		AssetMgr.SetBarWidth(id, 256);
		AssetMgr.Start_Coroutine( id );
		AssetMgr.SetTextOffset(id, -6.3f);
		AssetMgr.SetBarColour(id, new Color(0.160f, 0.345f, 0.435f));
		AssetMgr.SetAlignment(id,1);
		AssetMgr.SetZ(id, .1f);
		id++; 
		
		
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100,80);
		AssetMgr.SetLogoPosition(-1,0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f,0.35f);
		
		// Starts the slider coroutines for ids 0 to 2.
		for(int i = 0; i < 3; i++)
			AssetMgr.Start_CoroutineSlider(i);
		
			
		
		AssetMgr.SetMenuActive(true);
		AssetMgr.SetMenuSize(360, 340);
		AssetMgr.SetMenuPosition(2.15f, 2.05f);
		AssetMgr.SetMenuTargetPosition(0.25f, -0.05f);
	}
	
	/// <summary>
	/// Sends the sliders, bar 3, panel and logo to their exit positions, stops the bar and slider
	/// coroutines, restores start positions for ids 0 to 8, and hides the gamepad icon.
	/// </summary>
	private void FadeOffAssets()
	{
		
		AssetMgr.SetSliderTargetPosition(0, 0, -1);
		AssetMgr.SetSliderTargetPosition(1, 0, -2);
		AssetMgr.SetSliderTargetPosition(2, 0, -3);
		AssetMgr.SetBarTargetPosition(3, -1, -0.4f);
		
		AssetMgr.SetMenuTargetPosition(2.35f, 2.05f);
		AssetMgr.SetLogoTargetPosition(-1f,0.35f);
		
		for(int i = 0; i < 5; i++)
			AssetMgr.Stop_Coroutine( i );
		
		for(int i = 0; i < 3; i++)
			AssetMgr.Stop_CoroutineSlider(i);
		
		for(int i = 0; i < 9; i++)
			AssetMgr.UseStartPosition( i );
		
		gamePadTexture.active = false;
		
	}
	
	/// <summary>
	/// Back is the only navigable bar, and B starts as already held, so a press carried over from
	/// the previous screen does not count as a new press.
	/// </summary>
	protected override void FInit ()
	{
		Bars = new List<int>(){ (int)EM_Control.BACK };
		LastButtonState = new Dictionary<GamePadButton, bool>(){ 
			{ GamePadButton.Button_B, true } 
		};
	}
	
	/// <summary>
	/// Selects the Back bar and, when a gamepad is present, shows that device's B icon on the bar's
	/// left side.
	/// </summary>
	protected override void BecameActive ()
	{
		base.BecameActive ();
		FBeforeUpdate();
		
		base.FUpdate();
		
		SelectedBarIndex = (int)EM_Control.BACK;
		
		if ( GamePadController.Instance.CurrentDevice != null ) {
			BarControl component = AssetMgr.BarComponent[SelectedBarIndex].GetComponent(typeof(BarControl)) as BarControl;
			component.SetControllerButton(  GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B) , Side.Left );
		}
	}
	
	/// <summary>
	/// A press counts only on its rising edge (down now, not down in LastButtonState); it queues
	/// BACK for Tap and asks FEMaster for a simulated tap. Non-gamepad controllers always return
	/// false.
	/// </summary>
	protected override bool FUpdate ()
	{
		FBeforeUpdate();
		
		if ( ControllerType == ControllerType.GamePad ) {
			if ( GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && 
			!LastButtonState[GamePadButton.Button_B] ) {
				BarToSelect = (int)EM_Control.BACK;
				FEMasterScript.SimulateTap();
			}
			
			bool wentBack = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && 
			!LastButtonState[GamePadButton.Button_B]);
		
			base.FUpdate ();
			
			return wentBack;
		}
		return false;
	}
	
	protected override void BecameInactive ()
	{
	}
}
