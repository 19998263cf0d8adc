/*
 * Builds the options menu's bars through AssetMgr, slides them on and off screen, and turns taps
 * or gamepad input into bar indices. FadeOn lays out the bars and then activates the menu, and
 * FadeOff sends them away. Each Kick runs FUpdate, which reads the gamepad. On a fresh A or B
 * press it stores the chosen bar in BarToSelect and calls femaster.SimulateTap, so a Tap that
 * follows returns that index instead of hit-testing. The bar indices are shared across methods: 0
 * Audio, 1 Controls, 2 Game Center, 3 Back, 4 Cheat Menu, 5 Language, 6 the title, and 7 Select.
 */
using UnityEngine;
using System.Collections.Generic;

public class Options : ControllableMenu
{
	/// <summary>
	/// Holds every bar by index; the indices set up in InitAssets are the ones the other methods
	/// read back.
	/// </summary>
	public AssetControlMgr AssetMgr;
	public FEMaster femaster;
	
	public Options()
	{
	}
	
	void Start()
	{
		FInit();
	}
	

	void Update()
	{
	}
	
	/// <summary>
	/// A pending gamepad choice wins and is cleared, so it is reported only once; otherwise the
	/// result is whatever AssetMgr.CheckButtons finds at x, y.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		int ret = -1;
		if(BarToSelect != null)
		{
			ret = (int)BarToSelect;
			BarToSelect = null;
			return ret;
		}
		ret = AssetMgr.CheckButtons(x, y);
		return ret;
	}
	
	public void FadeOn()
	{
		InitAssets();
		AssetMgr.SetBackground(2);
		BecameActive();
	}
	
	public void FadeOff()
	{
		FadeOffAssets();
		BecameInactive();
	}
	
	/// <summary>
	/// True when FUpdate reports a fresh B press, or once bar 2 has reached its target position.
	/// </summary>
	public bool Kick()
	{
		bool retValue = FUpdate();
		return retValue || AssetMgr.IsBarAtTarget(2);
	}
	
	private void InitAssets()
	{
		// Bars are configured at consecutive indices, so the order of the blocks below fixes the
		// indices that FInit, BecameActive and FUpdate rely on.
		int index = 0;
		AssetMgr.SetBarActive(index, true);
		// Each bar starts off screen at x 2 (or -2 for bars entering from the left) and slides to
		// its target; here Audio moves from x 2 to x 0.4.
		AssetMgr.SetBarPosition(index, 2, 0.19f);
		AssetMgr.SetBarTargetPosition(index, 0.4f, 0.19f);
		AssetMgr.SetFont(index, 1);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.black);
		AssetMgr.SetMargin(index, 30);
		AssetMgr.SetBarText(index, Language.Translate("Audio"));
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, -5f);
		AssetMgr.SetChangeOnTap(index, true);
		AssetMgr.SetAlignment(index, 1);
		
		index++;
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2, 0.01f);
		AssetMgr.SetBarTargetPosition(index, 0.4f, 0.01f);
		AssetMgr.SetFont(index, 1);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.black);
		AssetMgr.SetMargin(index, 30);
		AssetMgr.SetBarText(index, Language.Translate("Controls"));
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, -5f);
		AssetMgr.SetChangeOnTap(index, true);
		AssetMgr.SetAlignment(index, 1);
		
		index++;
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2, -0.1f);
		// Without GC_OK the target x stays at 2, the same as the start, so the Game Center bar
		// never comes on screen.
		if(femaster.GC_OK())
		{
			AssetMgr.SetBarTargetPosition(index, 0.4f, -0.17f);
		}
		else
		{
			AssetMgr.SetBarTargetPosition(index, 2, -0.17f);
		}
		AssetMgr.SetFont(index, 1);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.black);
		AssetMgr.SetMargin(index, 30);
		AssetMgr.SetBarText(index, Language.Translate("Game Center"));
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, -5);
		AssetMgr.SetAlignment(index, 1);
		
		index++;
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, -2, -0.4f);
		AssetMgr.SetBarTargetPosition(index, -0.8f, -0.4f);
		AssetMgr.SetFont(index, 1);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 120);
		AssetMgr.SetBarText(index, Language.Translate("Back"));
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, 5);
		AssetMgr.SetBarColour(index, Color.black);
		
		index++;
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2, -0.17f);
		AssetMgr.SetBarTargetPosition(index, 0.4f, -0.35f);
		
		// Outside the editor, unless the PlayerPrefs key Cheat is nonzero, the target is replaced
		// with x 2.6, which keeps this bar off screen.
		if(!Application.isEditor && PlayerPrefs.GetInt("Cheat", 0) == 0)
        {
            AssetMgr.SetBarTargetPosition(index, 2.6f, -0.3f);
        }
		AssetMgr.SetFont(index, 1);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.black);
		AssetMgr.SetMargin(index, 120);
		AssetMgr.SetBarText(index, "Cheat Menu");
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, -5);
		AssetMgr.SetBarColour(index, Color.white);
		AssetMgr.SetAlignment(index, 1);
		
		index++;
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, -2f, 0.01f);
		AssetMgr.SetBarTargetPosition(index, -0.5f, 0.01f);
		AssetMgr.SetFont(index, 1); 
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.black);
		AssetMgr.SetMargin(index, 30);
		AssetMgr.SetBarText(index, Language.Translate("Language"));
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, -3);
		AssetMgr.SetChangeOnTap(index, true);
		AssetMgr.SetAlignment(index, 1);
		
		index++;
		AssetMgr.SetBarActive(index, true);
		// Bar 6 is the title: it uses font 2 and Z 0.3, and it is not in Bars, so the gamepad
		// never selects it.
		AssetMgr.SetBarPosition(index, 2, 0.4f);
		AssetMgr.SetBarTargetPosition(index, 0.54f, 0.4f);
		AssetMgr.SetFont(index, 2);
		AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
		AssetMgr.SetColour(index, Color.white);
		AssetMgr.SetMargin(index, 120);
		AssetMgr.SetBarText(index, Language.Translate("Options Menu"));
		AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);
		AssetMgr.SetTextOffset(index, -6.3f);
		AssetMgr.SetBarColour(index, Color.black);
		AssetMgr.SetAlignment(index, 1);
		AssetMgr.SetZ(index, 0.3f);
		
		// Bar 7 exists only with a connected gamepad; BecameActive reads BarComponent[7] under the
		// same condition.
		if(GamePadController.Instance.CurrentDevice != null) 
		{
			++index;
			AssetMgr.SetBarActive(index, true);
			AssetMgr.SetBarPosition(index, 2f, -0.40f);
			AssetMgr.SetBarTargetPosition(index, 0.74f, -0.40f);
			AssetMgr.SetFont(index, 1);
			AssetMgr.SetRotation(index, Vector3.zero);
			AssetMgr.SetGuiTexture(index, 1);
			AssetMgr.SetColour(index, Color.white);
			AssetMgr.SetMargin(index, 120);
			AssetMgr.SetBarText(index, Language.Translate("Select"));
			AssetMgr.SetBarWidth(index, 256);
			AssetMgr.Start_Coroutine(index);
			AssetMgr.SetTextOffset(index, -5f);
			AssetMgr.SetBarColour(index, Color.black);
		}
		
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100, 80);
		// The logo slides from x -1 to -0.4, and FadeOffAssets sends it back to -1.
		AssetMgr.SetLogoPosition(-1, 0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
	}
	
	private void FadeOffAssets()
	{
		// Bars 0 to 3 get exit targets, and then indices 0 to 8 each have their coroutine stopped
		// and are set back to their start position.
		AssetMgr.SetBarTargetPosition(0, 0, -1);
		AssetMgr.SetBarTargetPosition(1, 0, -2);
		AssetMgr.SetBarTargetPosition(2, 0, -3);
		AssetMgr.SetBarTargetPosition(3, -2, -0.4f);
		AssetMgr.SetLogoTargetPosition(-1, 0.35f);
		AssetMgr.SetMenuTargetPosition(2.35f, 2.05f);
		for(int i = 0; i < 9; i++)
		{
			AssetMgr.Stop_Coroutine(i);
			AssetMgr.UseStartPosition(i);
		}
	}
	
	protected override void FInit()
	{
		// Lists, in navigation order, the bars the gamepad can select: Audio, Controls, Language.
		// FUpdate jumps straight to positions 1 and 2 for stick right and left, so reordering this
		// list changes where those jumps land.
		Bars = new List<int>() {0, 1, 5}; // WATCHOUT: order of original index!!
		// Both buttons start marked as held, so the fresh-press tests in FUpdate fail until the
		// stored state for that button becomes false.
		LastButtonState = new Dictionary<GamePadButton, bool>()
		{
			{GamePadButton.Button_A, true},
			{GamePadButton.Button_B, true},
		};
	}
	
	protected override void BecameActive()
	{
		base.BecameActive();
		FBeforeUpdate();
		base.FUpdate();
		// Selection always restarts at position 0, which is Audio.
		SelectedBarIndex = 0;
		if(GamePadController.Instance.CurrentDevice != null)
		{
			// The Back bar (3) shows the B icon on its left and the Select bar (7) shows the A
			// icon on its right, matching FUpdate, where B picks Back and A picks the highlighted
			// bar.
			var barControl = AssetMgr.BarComponent[3].GetComponent(typeof(BarControl)) as BarControl;
			barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
			barControl = AssetMgr.BarComponent[7].GetComponent(typeof(BarControl)) as BarControl;
			barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
			barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
			barControl.Select();
		}
	}
	
	protected override bool FUpdate()
	{
		FBeforeUpdate();
		// Only gamepad input is handled here; with any other controller type nothing changes and
		// false is returned.
		if(ControllerType == ControllerType.GamePad)
		{
			// Stick down moves to the next position and wraps. With 3 entries, from position 2 the
			// next is (2+1)%3 = 0, which selects Audio. Comparing against LastChangeTime allows at
			// most one move per 0.2 s while the stick is held.
			if(Time.time-LastChangeTime > 0.2f && GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5f)
			{
				var barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Unselect();
				barControl.DisableControllerButton();
				SelectedBarIndex = (SelectedBarIndex+1) % (Bars.Count);
				barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				// Positions whose bar GameObject is inactive are skipped by stepping again in the
				// same direction.
				while(!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active)
				{
					SelectedBarIndex = (SelectedBarIndex+1) % (Bars.Count);
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				}
				barControl.Select();
				GamePadController.Instance.DebugText = "Selected:"+barControl.GetText();
				LastChangeTime = Time.time;
			}
			if(Time.time-LastChangeTime > 0.2f && GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5f)
			{
				var barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Unselect();
				barControl.DisableControllerButton();
				// Stick up steps back and wraps from 0 to Bars.Count-1, so from Audio it lands on
				// position 2, Language (bar 5).
				SelectedBarIndex = ((SelectedBarIndex-1)<0 ? Bars.Count-1 : SelectedBarIndex-1);
				barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				while(!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active)
				{
					SelectedBarIndex = ((SelectedBarIndex-1)<0 ? Bars.Count-1 : SelectedBarIndex-1);
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				}
				barControl.Select();
				GamePadController.Instance.DebugText = "Selected:"+barControl.GetText();
				LastChangeTime = Time.time;
			}
			if(Time.time-LastChangeTime > 0.2f && GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
			{
				var barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Unselect();
				barControl.DisableControllerButton();
				// Stick right jumps to position 1, which is Controls (bar 1), laid out at x 0.4.
				SelectedBarIndex = 1;
				barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Select();
				GamePadController.Instance.DebugText = "Selected:"+barControl.GetText();
				LastChangeTime = Time.time;
			}
			if(Time.time-LastChangeTime > 0.2f && GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5f)
			{
				var barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Unselect();
				barControl.DisableControllerButton();
				// Stick left jumps to position 2, which is Language (bar 5), laid out on the left
				// at x -0.5.
				SelectedBarIndex = 2;
				barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
				barControl.Select();
				GamePadController.Instance.DebugText = "Selected:"+barControl.GetText();
				LastChangeTime = Time.time;
			}
			
			// A fresh A press queues the highlighted bar's index for Tap; a fresh B press queues
			// 3, the Back bar.
			if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
			{
				BarToSelect = Bars[SelectedBarIndex];
				femaster.SimulateTap();
			}
			if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
			{
				BarToSelect = 3;
				femaster.SimulateTap();
			}
			
			// Evaluated before base.FUpdate runs, this uses the same fresh-B condition as above,
			// and Kick passes it on.
			var retValue = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];
			base.FUpdate();
			return retValue;
		}
		return false;
	}
	
	protected override void BecameInactive()
	{
	}
}
