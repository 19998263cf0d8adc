/*
 * Builds a menu screen of four bars through AssetMgr (a flag icon bar, a message bar, an "Options
 * Menu" bar and a "Language" bar) and steps the active language forward or backward. FadeOn stores
 * the message, sets up and slides in the bars, then activates the menu; FadeOff slides everything
 * away. Tap resolves a bar index from a pending BarToSelect or from a hit test, and advances the
 * language when flag icon 0 is hit. Each language change writes Language.Local and the "Language"
 * PlayerPref, swaps the flag and retranslates bars 1 to 3, reusing the _msg that FadeOn stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageSelect : ControllableMenu
{
	public AssetControlMgr AssetMgr;
	public FEMaster femaster;

	public Texture[] Flags;

	string _msg;
	private int currentState;


	// Use this for initialization
	void Start ()
	{
		FInit ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// A pending BarToSelect, set by the gamepad path in FUpdate, takes priority over the hit test
	/// and is consumed here so it applies to one tap only.
	/// </summary>
	public int Tap (float x, float y, bool doubleclick)
	{
		int b = -1;

		if (BarToSelect.HasValue) {
			b = BarToSelect.Value;
			BarToSelect = null;
		} else {
			b = AssetMgr.CheckButtons (x, y);
		}

		// Bar 0 holds only the flag, so a hit on it is reported as -1, meaning no selection.
		if (b == 0)
			b = -1;
		// Check in-game buttons	
		GUITexture icon = AssetMgr.GetIconGuiTexture (0);
		// Adding 0.5 and scaling maps centred tap coordinates to pixels; for example x = 0 on an
		// 800-pixel-wide screen tests pixel 400.
		if (icon.HitTest(new Vector3((x+0.5f) * Screen.width,(y+0.5f) * Screen.height , 0))){
			Changelanguage();
		}

		return b;
	}
	
	public void FadeOn (int x, string str)
	{
		_msg = str;
		InitAssets (x);
		AssetMgr.SetBackground (2);
		BecameActive ();
	}
	
	public void FadeOff ()
	{
		FadeOffAssets ();
		BecameInactive ();
	}
	
	public bool Kick ()
	{
		// FUpdate runs on every call; the menu reports done once it returns true or bar 2 reaches
		// its target.
		bool ret = FUpdate ();

		return ret || AssetMgr.IsBarAtTarget (2);
	}

	void InitAssets (int x)
	{
		int i = 0; 
		
		// Flags[0] is used only to size and centre the icon here; it is replaced by the current
		// language's flag further down.
		Texture icon2 = Flags[0];
		
		AssetMgr.SetBarActive (i, true);
		AssetMgr.SetBarPosition (i, 0, -2.0f);
		AssetMgr.SetBarTargetPosition (i, 0, 0);
		AssetMgr.SetRotation (i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 0);
		AssetMgr.SetColour (i, Color.black);
		AssetMgr.SetMargin (i, 30f);
		AssetMgr.SetBarText (i, string.Empty);
		AssetMgr.SetBarWidth (i, 256f);
		AssetMgr.Start_Coroutine (i);

		AssetMgr.SetAlignment (i, 0);
		// bar icon
		AssetMgr.SetIconActive(i, true);
		AssetMgr.SetIconTexture(i, icon2);
		// The icon is offset by half its size so the flag is centred; a 64x64 texture gets an
		// offset of (-32, -32).
		AssetMgr.SetIconOffset(i, new Vector3(-(icon2.width/2),-(icon2.height/2), 0));
		i++;
		
		// centre
		AssetMgr.SetBarActive (i, true);
		// The message bar starts off-screen to the left at x = -2 and slides in to -0.8.
		AssetMgr.SetBarPosition (i, -2.0f, -0.4f);
		AssetMgr.SetBarTargetPosition (i, -0.8f, -0.4f);
		AssetMgr.SetFont (i, 1);
		AssetMgr.SetRotation (i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1);
		AssetMgr.SetColour (i, Color.white);
		AssetMgr.SetMargin (i, 120f);
		AssetMgr.SetBarText (i, Language.Translate(_msg));
		AssetMgr.SetBarWidth (i, 256f);
		AssetMgr.Start_Coroutine (i);
		AssetMgr.SetTextOffset (i, 5);
		AssetMgr.SetBarColour (i, Color.black);
		
		// OPTIONS MENU
		i++;

		AssetMgr.SetBarActive (i, true);
		// The option bars start to the right at x = 2.0 and slide in to their targets.
		AssetMgr.SetBarPosition (i, 2.0f, 0.4f);
		AssetMgr.SetBarTargetPosition (i, 0.54f, 0.4f);
		AssetMgr.SetFont (i, 2);
		AssetMgr.SetRotation (i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1);
		AssetMgr.SetColour (i, Color.white);
		AssetMgr.SetMargin (i, 120f);
		AssetMgr.SetBarText (i, Language.Translate ("Options Menu"));
		AssetMgr.SetBarWidth (i, 256f);
		AssetMgr.Start_Coroutine (i);
		AssetMgr.SetTextOffset (i, -6.3f);
		AssetMgr.SetBarColour (i, Color.black);
		AssetMgr.SetAlignment (i, 1);
		AssetMgr.SetZ (i, 0.3f);
		
		// LANGUAGE
		i++;

		AssetMgr.SetBarActive (i, true);
		AssetMgr.SetBarPosition (i, 2.0f, 0.3f);
		AssetMgr.SetBarTargetPosition (i, 0.68f, 0.3f);
		AssetMgr.SetFont (i, 2);
		AssetMgr.SetRotation (i, Vector3.zero);
		AssetMgr.SetGuiTexture(i, 1);
		AssetMgr.SetColour (i, Color.white);
		AssetMgr.SetMargin (i, 120f);
		AssetMgr.SetBarText (i, Language.Translate("Language"));
		AssetMgr.SetBarWidth (i, 256f);
		AssetMgr.Start_Coroutine (i);
		AssetMgr.SetTextOffset (i, -6.3f);
		AssetMgr.SetBarColour (i, new Color (0.16f, 0.345f, 0.435f));
		AssetMgr.SetAlignment (i, 1);
		AssetMgr.SetZ (i, 0.1f);
		
		i++;

		// language flags
		int local = (int)Language.Local;
		// The language enum value indexes Flags directly.
		AssetMgr.SetIconTexture (0, Flags[local]);
		
		// LOGO
		AssetMgr.SetLogoActive (true);
		AssetMgr.SetLogoSize (100, 80);
						  AssetMgr.SetLogoPosition (-1.0f, 0.35f);
		                  AssetMgr.SetLogoTargetPosition (-0.4f, 0.35f);
	}
	
	void FadeOffAssets ()
	{
		// MENU
		AssetMgr.SetBarTargetPosition (0, 0, -1f);
		AssetMgr.SetBarTargetPosition (1, 0, -2f);
		AssetMgr.SetBarTargetPosition (2, 0, -3f);
		AssetMgr.SetBarTargetPosition (3, -2.0f, -0.4f);
				
		// LOGO
		AssetMgr.SetLogoTargetPosition (-1.0f, 0.35f);
				
		// PARTS
		AssetMgr.SetMenuTargetPosition (2.35f, 2.05f);

		// Indices 0 to 8 have their coroutines stopped and are reset to their start positions.
		for (int i = 0; i < 9; i++) {
			AssetMgr.Stop_Coroutine (i);
			AssetMgr.UseStartPosition (i);
		}
	}
	
	void Changelanguage()
	{
		int higher = (int)Language.Local;
		higher++;
		// Indices run from 0 to 7, so stepping forward from 7 wraps to 0; Flags needs at least
		// eight entries.
		if (higher > 7)
		{
			higher = 0;
		}
		
		Language.Local = (Language.Languages)higher;

		PlayerPrefs.SetInt("Language", higher);
		

		AssetMgr.SetIconTexture (0, Flags[higher]);
		AssetMgr.SetFont (1, 1);
		AssetMgr.SetFont (2, 2);
		AssetMgr.SetFont (3, 2);
		AssetMgr.SetBarText (1, Language.Translate(_msg));
		AssetMgr.SetBarText (2, Language.Translate("Options Menu"));
		AssetMgr.SetBarText (3, Language.Translate ("Language"));
	}
	void ChangelanguageDown() {
		int higher = (int)Language.Local;
		higher--;
		// Stepping back from 0 wraps to 7, mirroring Changelanguage.
		if (higher < 0) {
			higher = 7;
		}
		Language.Local = (Language.Languages)higher;
		PlayerPrefs.SetInt ("Language", higher);
		AssetMgr.SetIconTexture (0, Flags[higher]);
		AssetMgr.SetFont (1, 1);
		AssetMgr.SetFont (2, 2);
		AssetMgr.SetFont (3, 2);
		AssetMgr.SetBarText (1, Language.Translate (_msg));
		AssetMgr.SetBarText (2, Language.Translate ("Options Menu"));
		AssetMgr.SetBarText (3, Language.Translate ("Language"));
	}

	protected override void FInit()
	{

		Bars = new List<int>();
		// A starts recorded as pressed, so the edge test in FUpdate cannot fire until
		// LastButtonState records A as released.
		LastButtonState = new Dictionary<GamePadButton, bool> ()
		{
			{GamePadButton.Button_A ,true},
		};
	}
	protected override void BecameActive ()
	{
		Debug.Log ("Became Active");
		base.BecameActive ();
		
		base.FBeforeUpdate();
		base.FUpdate();

		// Bar 1 starts selected, and on a gamepad the A-button texture is placed on its left side.
		SelectedBarIndex = 1;

		if(ControllerType == ControllerType.GamePad)
		{
			var leftSelectIcon = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl))
				as BarControl;
			leftSelectIcon.SetControllerButton (GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A),
			                                    Side.Left);
		}
	}
	
	protected override bool FUpdate ()
	{
		FBeforeUpdate ();

		if(ControllerType == ControllerType.GamePad)
		{
			// Both directions share LastChangeTime, so there is at most one language change per
			// 0.2 seconds, whichever way the stick moves.
			if (Time.time - LastChangeTime > 0.2f)
			{
				// Pushing the stick down or left past -0.5 steps forward; pushing it up or right
				// past 0.5 steps back.
				if((GamePadController.Instance.CurrentDevice.GetAxisValue (GamePadAxis.Axis_LeftStick).y < -0.5 || 
				   GamePadController.Instance.CurrentDevice.GetAxisValue (GamePadAxis.Axis_LeftStick).x < -0.5))  
				{

					Changelanguage(); 
					LastChangeTime = Time.time;
				}
			}
			
			if(Time.time - LastChangeTime > 0.2f)
			{  if((GamePadController.Instance.CurrentDevice.GetAxisValue (GamePadAxis.Axis_LeftStick).y > 0.5 ||
			   GamePadController.Instance.CurrentDevice.GetAxisValue (GamePadAxis.Axis_LeftStick).x > 0.5))
			   {
					ChangelanguageDown();
					LastChangeTime = Time.time;
				}
			}


			if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) 
				&& LastButtonState[GamePadButton.Button_A] == false)
			{
				// A new press of A queues bar 1 and simulates a tap, so Tap returns 1 without a
				// hit test.
				BarToSelect = 1;
				femaster.SimulateTap();
			}
			// The same press-edge test is the return value, so Kick reports completion on the
			// frame A is newly pressed.
			var retV = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) 
				&& LastButtonState[GamePadButton.Button_A] == false;

			base.FUpdate ();
			return retV;




		}

		// Without a gamepad this always returns false, so Kick relies on bar 2 reaching its
		// target.
		return false;


	}

	protected override void BecameInactive()
	{

	}


}
