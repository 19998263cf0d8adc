/*
 * Runs the career name-entry menu. FadeOn lays out the bars through the shared AssetControlMgr.
 * Kick runs each frame: it opens the on-screen keyboard, copies its text into the GameSave and
 * resizes the name bar. FadeOff sends the bars away. Input reaches Tap either from a touch
 * hit-test or, on a gamepad, from FUpdate, which stores the wanted bar in BarToSelect and calls
 * femaster.SimulateTap; tapping bar 2 only raises EnterText, and the next Kick opens the keyboard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CareerName  : ControllableMenu {

    /// <summary>
    /// Set true by Start and FadeOn and cleared as soon as Kick opens the keyboard, so the
    /// automatic prompt for a default name fires at most once per showing.
    /// </summary>
    bool CanAutoPopKeyboard;
    /// <summary>
    /// Request flag set by Tap on bar 2 or by Kick's automatic check, and consumed and cleared by
    /// Kick when it opens the keyboard.
    /// </summary>
    bool EnterText=false;
    public AssetControlMgr AssetMgr;
    public GameObject PreFabTextControl;

    public GameSave GS;
    /// <summary>
    /// Index of the name bar, assigned in InitAssets; given the bar order there it is 2, the same
    /// index Tap and Kick use directly.
    /// </summary>
    int Namebar;

    /// <summary>
    /// Stays null until Kick opens a keyboard; FadeOn clears it so a keyboard from an earlier
    /// showing no longer feeds the name.
    /// </summary>
    TouchScreenKeyboard keyboard;

    public GUITexture WhiteBar;

    public FEMaster femaster;
    public AudioClip forwardAudioClip;
    public AudioClip woot;

    // Use this for initialization
    void Start () {
        CanAutoPopKeyboard=true;
        FInit();
    }
    
    // Update is called once per frame
    void Update () {
    }

    string tempString;

    int currentState;

    public int Tap(float x,float y,bool doubleclick) {
        EnterText=false;
        int index=-1;
        // A bar queued by a gamepad press in FUpdate wins over the touch position and is cleared
        // so it is used only once; otherwise the bar under (x, y) comes from CheckButtons.
        if (BarToSelect!=null) {
            index = (int)BarToSelect;
            BarToSelect = null;
        } else {
            index = AssetMgr.CheckButtons(x,y);
        }

        if (index==2) { // Enter
            femaster.PlaySound(forwardAudioClip);
            EnterText = true;
        }
        return index;
    }

    public void FadeOn() {
        
        WhiteBar.enabled = true;
        keyboard = null;
        CanAutoPopKeyboard = true;
        EnterText = false;

        // Restricts keyboard autorotation to the two landscape orientations.
        TouchScreenKeyboard.autorotateToPortrait=false;//device on iPad
		TouchScreenKeyboard.autorotateToPortraitUpsideDown=false;
		TouchScreenKeyboard.autorotateToLandscapeLeft = true;//landscape to device
		TouchScreenKeyboard.autorotateToLandscapeRight = true;

        AssetMgr.SetBackground(3);
        InitAssets();
        BecameActive();
    }
    
    public void FadeOff() {
        FadeOffAssets();
        BecameInactive();
    }

    public bool Kick() {
        // The automatic prompt fires only while the saved name is still exactly "Player", so a
        // player who already chose a name is not prompted.
        if (CanAutoPopKeyboard && GS.GetPlayerName()=="Player") {
            EnterText = true;
        }

        if (EnterText) {
            
            CanAutoPopKeyboard = false;
            EnterText = false;
            TouchScreenKeyboard.hideInput = false;
            // The keyboard starts with the current name and shows the translated prompt as
            // placeholder; the flags turn off autocorrection, multiline, secure and alert modes.
            keyboard = TouchScreenKeyboard.Open(GS.GetPlayerName(),TouchScreenKeyboardType.Default,false,false,false,false,Language.Translate("Please Enter Your Name"));
        }

        if (keyboard!=null) {
            // Read every frame while the keyboard object exists, even after it is done, so the
            // saved name keeps matching its text.
            String keyboardtext =keyboard.text;
            // A 25-character entry is saved as its first 20 characters.
            if (keyboardtext.Length>20) {
                keyboardtext = keyboardtext.Substring(0,20);
            }
            // The PlayerPrefs flag is checked before it is set to 1, so an exact match of the
            // clamped text plays the sound and unlocks the cheat only once.
            if (PlayerPrefs.GetInt("Cheat",0)==0 && string.Compare(keyboardtext,"DayAtTheBeach")==0) {
                PlayerPrefs.SetInt("Cheat",1);
                femaster.PlaySound(woot);
                femaster.Crystal_Cheat();
            }
            GS.SetPlayerName(keyboardtext);
            // While the keyboard is open the name bar rises to y 0.25 and turns yellow; once done
            // it drops back to y 0 and turns white.
            if (!keyboard.done) {
                AssetMgr.SetBarTargetPosition(2,0f,0.25f);
                AssetMgr.SetBarColour(2,Color.yellow);

            } else {
                AssetMgr.SetBarTargetPosition(2,0f,0.0f);
                AssetMgr.SetBarColour(2,Color.white);
            }
        }

        
        // Rebuilt every frame; at 19 units per character, a label of 10 characters gets a width of
        // 190.
        string Nametext = Language.Translate("Name")+" : "+ GS.GetPlayerName() ;
        AssetMgr.SetBarText(2,Nametext);
        AssetMgr.SetBarWidth(Namebar,Nametext.Length*19);


        // True when FUpdate reports a fresh B press on a gamepad or when bar 0 reports being at
        // its target.
        bool v= FUpdate();
        return v||AssetMgr.IsBarAtTarget(0);
    }

    void InitAssets() {
        // Bars are set up in a fixed order, and that order fixes the indices used elsewhere: 0
        // Back, 1 Next, 2 name, 3 title, 4 hint, 5 heading.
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

        // Bar 1, Next, slides in from the right to x 0.7; BecameActive selects it and the gamepad
        // A button maps to it.
        id++;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,2,-0.4f);
        AssetMgr.SetBarTargetPosition(id,0.7f,-0.4f);
        AssetMgr.SetFont(id,1);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.white);
        AssetMgr.SetMargin(id,140);
        AssetMgr.SetBarText(id, Language.Translate("Next"));
        AssetMgr.SetBarWidth(id,256);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,-4f);
        AssetMgr.SetBarColour(id,Color.black);
        AssetMgr.SetChangeOnTap(id,true);
        
        id++;
        // The name bar slides up from y -3.1 to the centre; FadeOffAssets later sends it back to
        // -3.1.
        Namebar = id;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,0,-3.1f);
        AssetMgr.SetBarTargetPosition(id,0,0.0f);
        AssetMgr.SetFont(id,1);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.black);
        AssetMgr.SetMargin(id,30);
        AssetMgr.SetBarText(id, Language.Translate("Name") +":" );
        AssetMgr.SetBarWidth(id,240);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,0f);
        AssetMgr.SetBarColour(id,Color.white);

        id++;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,2,0.4f);
        AssetMgr.SetBarTargetPosition(id,0.54f,0.4f);
        AssetMgr.SetFont(id,2);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.white);
        AssetMgr.SetMargin(id,120);
        AssetMgr.SetBarText(id, Language.Translate("Customise Rider"));
        AssetMgr.SetBarWidth(id,256);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,-6.3f);
        AssetMgr.SetBarColour(id,Color.black);
        AssetMgr.SetAlignment(id,1);
        AssetMgr.SetZ(id,0.3f);

        // The hint bar is configured but left inactive.
        id++;
        AssetMgr.SetBarActive(id,false);
        AssetMgr.SetBarPosition(id,0,-1.45f);
        AssetMgr.SetBarTargetPosition(id,0,-0.45f);
        AssetMgr.SetFont(id,0);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,0);
        AssetMgr.SetColour(id,Color.black);
        AssetMgr.SetMargin(id,120);
        AssetMgr.SetBarText(id, Language.Translate("Tap white bar to enter your name."));
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,0f);

        // The heading bar gets its own exit target in FadeOffAssets, leaving upward to y 2.3.
        id++;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,2,0.3f);
        AssetMgr.SetBarTargetPosition(id,0.68f,0.3f);
        AssetMgr.SetFont(id,2);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.white);
        AssetMgr.SetMargin(id,120);
        AssetMgr.SetBarText(id, Language.Translate("Enter Name"));
        AssetMgr.SetBarWidth(id,256);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,-6.3f);
        AssetMgr.SetBarColour(id,new Color(0.16f,0.345f,0.435f));
        AssetMgr.SetAlignment(id,1);
        AssetMgr.SetZ(id,0.1f);

        id++;
        // The logo slides from x -1.0 to -0.4; FadeOffAssets sends it back to -1.0.
        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100,80);
        AssetMgr.SetLogoPosition(-1.0f,0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f,0.35f);

    }

    public void Kill() {



    }
    
    void FadeOffAssets() {
       
        for (int i=0;i<9;i++) {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
        }

        // Bars 5 and 2 are given explicit exit targets after the loop, so they leave vertically
        // rather than by the loop's reset alone.
        AssetMgr.SetBarTargetPosition(5,0.68f,2.3f);
        AssetMgr.SetBarTargetPosition(2,0f,-3.1f);

        AssetMgr.SetLogoTargetPosition(-1.0f,0.35f);

    }
    
    protected override void FInit() {
        // FUpdate acts on a button only when its entry here is false, so seeding both with true
        // means a press counts only once a false state has been recorded.
        Bars = new List<int>{};
        LastButtonState = new Dictionary<GamePadButton, bool>{
            {GamePadButton.Button_A, true},
            {GamePadButton.Button_B, true}
        };;
    }
    
    protected override void BecameActive() {
        Debug.Log("Became Active");
        base.BecameActive();
        base.FBeforeUpdate();
        base.FUpdate();
        // Preselects the Next bar.
        SelectedBarIndex = 1;
        // Puts the B icon on the left of Back and the A icon on the right of Next, matching
        // FUpdate's mapping of B to bar 0 and A to bar 1.
        if (ControllerType == ControllerType.GamePad) {
            BarControl barControl;
            
            barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
            
            barControl = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl;
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
        }       
    }
    
    protected override bool FUpdate() {
        base.FBeforeUpdate();
        
        if (ControllerType == ControllerType.GamePad) {
            // A press counts only on the frame where the button is down and its last recorded
            // state is false.
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && LastButtonState[GamePadButton.Button_A] == false) {
                BarToSelect = 1;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
                && LastButtonState[GamePadButton.Button_B] == false) {
                // If A and B are both newly pressed in the same frame, this overwrites the
                // selection, so Back wins.
                BarToSelect = 0;
                femaster.SimulateTap();
            }
        
            // Computed before base.FUpdate runs, so it reflects the same button edge that was
            // tested above.
            bool retval = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
                && LastButtonState[GamePadButton.Button_B] == false;
        
        
            base.FUpdate();
            return retval;
        }
        // In touch mode nothing is queued and base.FUpdate is not called; Kick then depends only
        // on IsBarAtTarget(0).
        return false;
    }
    
    protected override void BecameInactive() {
        
    }
}
