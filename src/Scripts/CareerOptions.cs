/*
 * Drives a menu screen of four text bars and a logo, sliding them in through AssetMgr on FadeOn
 * and back out on FadeOff. Touch input reaches Tap as coordinates and is hit-tested by AssetMgr.
 * With a gamepad, FUpdate moves a highlight among the selectable bars; on A or B it stores the
 * chosen bar in BarToSelect and asks femaster to simulate a tap, so Tap then returns that bar
 * instead of hit-testing. Kick runs this polling and reports whether B was newly pressed or
 * AssetMgr reports bar 0 at its target.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerOptions : ControllableMenu {
	public AssetControlMgr AssetMgr;
	public Texture2D backgroundTexture;
	public FEMaster femaster;
	int currentState;

	// Use this for initialization
	void Start () {
		// femaster may be assigned in the inspector; otherwise it is found through the object
		// tagged FEMaster.
		if (!femaster) {
			GameObject o = (GameObject) GameObject.FindWithTag("FEMaster");
			femaster = (FEMaster) o.GetComponent(typeof(FEMaster));
		}
		// Bars and LastButtonState must be filled before FadeOn or Kick read them.
		FInit();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public int Tap(float x,float y,bool doubleclick) {
		int index = -1;
		// A queued gamepad choice beats the touch position and is cleared, so the next real tap is
		// hit-tested again; after a B press Tap returns 0, the Back bar.
		if (BarToSelect!=null) {
			index = (int) BarToSelect;
			BarToSelect = null;
		} else {
			index = AssetMgr.CheckButtons(x,y);
		}
	
		return index;
	}
	
	public void FadeOn() {
		// Assets are set up before BecameActive, which reads AssetMgr.BarComponent for bar 0 and
		// the Bars entries.
		InitAssets();
		AssetMgr.SetBackground(2);
		BecameActive();
	}
	
	public void FadeOff() {
		FadeOffAssets();
		BecameInactive();
	}
	
	public bool Kick() {
		// FUpdate is called before the OR, so input is polled every call even when bar 0 is
		// already at its target.
		bool v= FUpdate();
		return v|| AssetMgr.IsBarAtTarget(0);

	}
	
	void InitAssets() {
		// Ids 0 to 3 are Back, New Game, Continue Game and the Surf Trip Menu title; each starts
		// off screen at x -2 or 2 and slides to its target x.
		int id = 0;
		AssetMgr.SetBarActive(id,true);
		AssetMgr.SetBarPosition(id,-2.0f,-0.4f);
		AssetMgr.SetBarTargetPosition(id,-0.8f,-0.4f);
		AssetMgr.SetFont(id,1);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1);
		AssetMgr.SetColour(id,Color.white);
		AssetMgr.SetMargin(id,120);
		AssetMgr.SetBarText(id,Language.Translate("Back"));
		AssetMgr.SetBarWidth(id,256);
		AssetMgr.Start_Coroutine(id);
		AssetMgr.SetTextOffset(id,5f);
		AssetMgr.SetBarColour(id,Color.black);
		
		id++;
		AssetMgr.SetBarActive(id,true);
		AssetMgr.SetBarPosition(id,2,0.05f);
		AssetMgr.SetBarTargetPosition(id,0.33f,0.02f);
		AssetMgr.SetFont(id,1);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1);
		AssetMgr.SetColour(id,Color.black);
		AssetMgr.SetMargin(id,30);
		AssetMgr.SetBarText(id, Language.Translate("New Game"));
		AssetMgr.SetBarWidth(id,300);
		AssetMgr.Start_Coroutine(id);
		AssetMgr.SetTextOffset(id,-8f);
		// Only bars 1 and 2 get this, matching the gamepad-selectable entries in Bars.
		AssetMgr.SetChangeOnTap(id,true);
		AssetMgr.SetAlignment(id,1);
		
		
		id++;
		AssetMgr.SetBarActive(id,true);
		AssetMgr.SetBarPosition(id,2,0.2f);
		AssetMgr.SetBarTargetPosition(id,0.33f,0.2f);
		AssetMgr.SetFont(id,1);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1);
		AssetMgr.SetColour(id,Color.black);
		AssetMgr.SetMargin(id,30);
		AssetMgr.SetBarText(id, Language.Translate("Continue Game"));
		AssetMgr.SetBarWidth(id,300);
		AssetMgr.Start_Coroutine(id);
		AssetMgr.SetTextOffset(id,-8f);
		AssetMgr.SetChangeOnTap(id,true);
		AssetMgr.SetAlignment(id,1);
		
		id++;
		AssetMgr.SetBarActive(id,true);
		AssetMgr.SetBarPosition(id,2,0.4f);
		AssetMgr.SetBarTargetPosition(id,0.54f,0.4f);
		AssetMgr.SetFont(id,2);
		AssetMgr.SetRotation(id,Vector3.zero);
		AssetMgr.SetGuiTexture(id,1);
		AssetMgr.SetColour(id,Color.white);
		AssetMgr.SetMargin(id,120);
		AssetMgr.SetBarText(id, Language.Translate("Surf Trip Menu"));
		AssetMgr.SetBarWidth(id,256);
		AssetMgr.Start_Coroutine(id);
		AssetMgr.SetTextOffset(id,-6.3f);
		AssetMgr.SetBarColour(id,Color.black);
		AssetMgr.SetAlignment(id,1);
		AssetMgr.SetZ(id,0.3f);



		id++;
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100,80);
		AssetMgr.SetLogoPosition(-1.0f,0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f,0.35f);
	}
	
	void FadeOffAssets() {
		
		// Returns ids 0 to 4 to their start positions and stops their coroutines; the logo heads
		// back to x -1.0, where InitAssets started it.
		for (int i=0;i<5;i++) {
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1.0f,0.35f);
	}

	protected override void FInit() {
		// Bars lists BarComponent indices the gamepad can select; SelectedBarIndex indexes this
		// list, not BarComponent. Both buttons start as true, and a press only counts when the
		// stored state is false.
		Bars = new List<int>{1,2};
		LastButtonState = new Dictionary<GamePadButton, bool>{
			{GamePadButton.Button_A, true},
			{GamePadButton.Button_B, true}
		};
	}
	
	protected override void BecameActive() {
        Debug.Log("Became Active");
		base.BecameActive();
		base.FBeforeUpdate();
		base.FUpdate();
		// Index 1 in Bars is bar 2, Continue Game. Back shows the B prompt on its left; the
		// highlighted bar shows A on its right.
		SelectedBarIndex = 1;
		if (ControllerType == ControllerType.GamePad) {
			BarControl barControl;
			
			barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
			barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
			
			barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
			barControl.Select();
			barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
		}		
	}
	
	protected override bool FUpdate() {
		base.FBeforeUpdate();

		// Without a gamepad nothing is polled and false is returned, so Kick depends only on bar
		// 0.
		if (ControllerType == ControllerType.GamePad) {
			// Moves are at least 0.2 s apart, timed by LastChangeTime, which both directions
			// share. Stick down steps forward with wrap: with two bars, index 1 becomes (1+1)%2 =
			// 0. The while loop skips bars whose BarComponent is inactive.
			if (Time.time-LastChangeTime>0.2f) {
				if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5) {
					BarControl barControl;
	
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					barControl.Unselect();
					barControl.DisableControllerButton();
					SelectedBarIndex = (SelectedBarIndex+1) % Bars.Count;
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					while (!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active) {
						SelectedBarIndex = (SelectedBarIndex+1) % Bars.Count;
						barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					}
					barControl.Select();
					barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
					GamePadController.Instance.DebugText = "Selected:" + barControl.GetText();
					LastChangeTime=Time.time;
				}
			}
			if (Time.time-LastChangeTime>0.2f) {
				if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5) {
					BarControl barControl;
		
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					barControl.Unselect();
					barControl.DisableControllerButton();
					// Stick up steps back, wrapping 0 to Bars.Count-1, so index 0 becomes 1.
					SelectedBarIndex = (SelectedBarIndex-1<0) ? Bars.Count-1 : SelectedBarIndex-1;
					barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					while (!AssetMgr.BarComponent[Bars[SelectedBarIndex]].active) {
						SelectedBarIndex = (SelectedBarIndex-1<0) ? Bars.Count-1 : SelectedBarIndex-1;
						barControl = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
					}
					barControl.Select();
					barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
					GamePadController.Instance.DebugText = "Selected:" + barControl.GetText();
					LastChangeTime=Time.time;
				}	
			}
			// A fresh A press queues the highlighted bar's BarComponent index; a fresh B press
			// below queues bar 0, Back.
			if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A)
				&& LastButtonState[GamePadButton.Button_A] == false) {
				BarToSelect = Bars[SelectedBarIndex];
				femaster.SimulateTap();
			}			
			if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
				&& LastButtonState[GamePadButton.Button_B] == false) {
				BarToSelect = 0;
				femaster.SimulateTap();
			}
			
			// Taken before base.FUpdate runs, so it sees the same stored button state as the B
			// check above; Kick returns true on it.
			bool retval = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
				&& LastButtonState[GamePadButton.Button_B] == false;
		
			base.FUpdate();
			return retval;
		}
		return false;
	}
	
	protected override void BecameInactive() {

	}
}
