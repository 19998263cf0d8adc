/*
 * Runs a front-end screen where the player changes the face, hair and hair colour of a 3D avatar,
 * then saves or goes back. Start looks up the avatar's CharacterManager and PlayerAnimation and
 * the FEMaster, and FInit sets up the gamepad bar list. FadeOn lays out five AssetMgr bars and the
 * logo, and FadeOff sends them back. Kick is the per-frame step: it eases the menu bar and avatar
 * toward their targets, turns the avatar and runs the gamepad handling in FUpdate. Gamepad code
 * stores a bar index in BarToSelect and calls femaster.SimulateTap, and Tap uses any stored index
 * before it falls back to AssetMgr.CheckButtons, so stick, button and touch input all go through
 * the same switch.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class CareerAvatarFace : ControllableMenu
{
	//button variables
	public GameObject avatar;
	public CharacterManager characterManager;
	public PlayerAnimation playerAnimation;
    public AssetControlMgr AssetMgr;


	private Transform surfCharacterTransform;
	public FEMaster femaster;

	//sound variables

	public AudioClip selectAudioClip;
	public AudioClip moneyAudioClip;

	public AudioClip cancelAudioClip;
	public AudioClip swipeAudioClip;

	//avatar stuff
	private float characterXRot = 0.0f;
	private float characterYRot = 0.0f;
	private float characterZRot = 0.0f;

	/// <summary>
	/// Per-second velocities, damped each Kick and cleared by FadeOn.
	/// </summary>
	private float characterRotVel = 0.0f;
	private float characterYVel = 0.0f;

	public float Multiplier = 1500.0f;

	//stuff for camera
	public Vector3 targetX;
	public Vector3 positionX;

	private float lastdist = 0.0f;
	public GUITexture menuBar;
	public GUITexture leftArrow;
	public GUITexture rightArrow;
	public Texture2D backgroundTexture;

	private int currentState = 0;
	/// <summary>
	/// Chooses which part of the character the arrows and the stick's x axis step through; bars 2,
	/// 3 and 4 set it.
	/// </summary>
	private ECharacterComponent characterComponent = ECharacterComponent.E_CC_FACE;

	/// <summary>
	/// Menu bar pixel-inset y, eased toward MenuBarTargetY; Kick hides the bar while it is below
	/// -80.
	/// </summary>
	public float MenuBarY = 0.0f;
	public float MenuBarTargetY = 0.0f;

	/// <summary>
	/// World y of the avatar, eased toward CharacterYTarget the same way.
	/// </summary>
	public float CharacterY = 0.0f;
	public float CharacterYTarget = 0.0f;



	// Use this for initialization
	void Start ()
	{

		// Searches by tag only when no FEMaster was assigned in the inspector.
		if(!femaster)
		{
			GameObject go = GameObject.FindWithTag("FEMaster");
			femaster = (FEMaster) go.GetComponent(typeof(FEMaster));	
		}

		// The avatar must carry both a CharacterManager and a PlayerAnimation, because Tap, FadeOn
		// and the gamepad code use them without null checks.
		characterManager = (CharacterManager) avatar.GetComponent(typeof(CharacterManager));

		playerAnimation = (PlayerAnimation) avatar.GetComponent(typeof(PlayerAnimation));
		surfCharacterTransform = avatar.transform;

		
		// Sets the Bars list and the button-state map before any FadeOn can call BecameActive.
		FInit ();
		
	}	
	
	void Update ()
	{
		
	}
	
	
	
	/// <summary>
	/// Returns 0 for the back bar and 1 for the next bar (after saving); every other tap returns
	/// -1, including arrow taps and the three part bars.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
        // Half of a 64-pixel arrow in normalised units: hh divides by the width and is used for x,
        // and hw divides by the height and is used for y. At 1280x720, hh = 0.025 and hw ≈ 0.044.
        float hh = 64.0f / Screen.width * 0.5f;
	    float hw = 64.0f / Screen.height * 0.5f;
        // Subtracting 0.5 moves the arrow's viewport position so that it is measured from the
        // screen centre, so x and y must be centre-relative too. An arrow at viewport x 0.1
        // becomes -0.4.
        Vector3 lp = leftArrow.transform.position - new Vector3(0.5f, 0.5f, 0.0f);
        if (x > lp.x - hh && x < lp.x + hh && y > lp.y - hw && y < lp.y + hw)
        {
            // Any component other than these three leaves the character unchanged, but the sound
            // and refresh below still run.
            switch (characterComponent)
            {
                case ECharacterComponent.E_CC_FACE:
                    characterManager.DecrementFaces();
                    break;
                case ECharacterComponent.E_CC_HAIR:
                    characterManager.DecrementHair();
                    break;
                case ECharacterComponent.E_CC_HAIRCOLOUR:
                    characterManager.DecrementHairColour();
                    break;
            }

	        femaster.PlaySound(selectAudioClip);
            
            // Pushes the updated selection to the avatar so the change is visible straight away.
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
        }
        // Not an else: a tap is tested against both arrows and then still goes through the bar
        // check below.
        Vector3 rp = rightArrow.transform.position - new Vector3(0.5f, 0.5f, 0.0f);
        if (x > rp.x - hh && x < rp.x + hh && y > rp.y - hw && y < rp.y + hw)
        {
            switch (characterComponent)
            {
                case ECharacterComponent.E_CC_FACE:
                    characterManager.IncrementFaces();
                    break;
                case ECharacterComponent.E_CC_HAIR:
                    characterManager.IncrementHair();
                    break;
                case ECharacterComponent.E_CC_HAIRCOLOUR:
                    characterManager.IncrementHairColour();
                    break;
            }
	        femaster.PlaySound(selectAudioClip);
            
            playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));
        }
        int t = -1;
        // A pending gamepad selection is used once and then cleared, so the next real tap goes
        // back to hit-testing.
        if (BarToSelect.HasValue)
        {
            t = BarToSelect.Value;
            BarToSelect = null;
        }
        else
        {
            t = AssetMgr.CheckButtons(x, y);
        }
        // Bars 2, 3 and 4 switch the component, colour their own bar blue (88,155,223 out of 255)
        // and set the other two to white, then fall through to return -1.
        switch (t)
        {
            case 0:
                return t;
            case 1:
                characterManager.SaveCharacter();
                return t;
            case 2:
                characterComponent = ECharacterComponent.E_CC_FACE;
                AssetMgr.SetColour(t, new Color(88.0f / 255.0f, 155.0f / 255.0f, 223.0f / 255.0f));
                AssetMgr.SetColour(3, Color.white);
                AssetMgr.SetColour(4, Color.white);
                femaster.PlaySound(selectAudioClip);
                break;
            case 3:
                characterComponent = ECharacterComponent.E_CC_HAIR;
                AssetMgr.SetColour(t, new Color(88.0f / 255.0f, 155.0f / 255.0f, 223.0f / 255.0f));
                AssetMgr.SetColour(2, Color.white);
                AssetMgr.SetColour(4, Color.white);
                femaster.PlaySound(selectAudioClip);
                break;
            case 4:
                characterComponent = ECharacterComponent.E_CC_HAIRCOLOUR;
                AssetMgr.SetColour(t, new Color(88.0f / 255.0f, 155.0f / 255.0f, 223.0f / 255.0f));
                AssetMgr.SetColour(2, Color.white);
                AssetMgr.SetColour(3, Color.white);
                femaster.PlaySound(selectAudioClip);
                break;
            default:
                break;
        }

        return -1;
	}
	
	public void Touch(float x, float y)
	{	
	}
	


	public bool Kick ()
	{
        // Writes the current MenuBarY before easing it, so the bar drawn this frame uses last
        // frame's value.
        Rect r = menuBar.pixelInset;
        r.y = MenuBarY;
        menuBar.pixelInset = r;
        // With a factor of deltaTime*10, at 60 fps each call closes about a sixth of the remaining
        // gap, so starting at -90 the bar passes -80 within the first frame or two.
        MenuBarY = Mathf.Lerp(MenuBarY, MenuBarTargetY, Time.deltaTime * 10.0f);

	    if (MenuBarY > -80.0f)
            menuBar.enabled = true;
	    else
            menuBar.enabled = false;

        float deltaTime = Time.smoothDeltaTime;

        characterYRot += characterRotVel * deltaTime;

	    while (characterYRot >= 360.0f)
	    {
            characterYRot -= 360.0f;    
	    }
        // Uses <= so an angle of exactly 0 becomes 360, which keeps the angle inside (0, 360].
        while (characterYRot <= 0.0f)
        {
            characterYRot += 360.0f;
        }

	    // At a smoothDeltaTime of 1/60, each frame multiplies the velocity by 0.985.
	    characterRotVel *= 1.0f - 0.9f * deltaTime;
		characterYVel *= 1.0f - 0.9f * deltaTime;

        CharacterY = Mathf.Lerp ( CharacterY, CharacterYTarget, Time.deltaTime * 2.0f);
        // X and Z are fixed, so any position set elsewhere on this transform is replaced on the
        // next Kick.
        surfCharacterTransform.position = new Vector3(0.0f, CharacterY, -5.0f);

		surfCharacterTransform.rotation = Quaternion.Euler(characterXRot,characterYRot,characterZRot);
		
		
        bool result = FUpdate();

        // True when FUpdate saw a fresh B press this frame, or when AssetMgr reports bar 0 at its
        // target.
        return result || AssetMgr.IsBarAtTarget(0);
	}

	public void Kill()
	{
        // Hides the avatar's whole hierarchy; FadeOn turns it back on.
        avatar.SetActiveRecursively(false);
	}

	public void FadeOn ()
	{
        // Places the bars and sets the start heights before the GUI elements are enabled; Kick
        // then hides the menu bar while it is below -80.
        InitAssets();
        menuBar.enabled = true;
        leftArrow.enabled = true;
	    rightArrow.enabled = true;

        avatar.animation["menu_idle1"].wrapMode = WrapMode.Loop;
        avatar.animation.Play("menu_idle1", PlayMode.StopAll);

        avatar.SetActiveRecursively(true);

	    avatar.SetActiveRecursively(true);

        targetX = new Vector3(-0.4f, 0.0f, -5.0f);
        positionX = new Vector3(-6.0f, 0.0f, 0.0f);
        // surfCharacterTransform is this same transform, so Kick replaces this position with (0,
        // CharacterY, -5) on its next call.
        avatar.transform.position = positionX;

        playerAnimation.InitialiseCharacter(true);

        characterRotVel = 0.0f;    
        characterYVel = 0.0f;
        // Clears any leftover spin and restores the fixed starting angle before the rotation is
        // applied on the next line.
        characterYRot = 180.0f;

		surfCharacterTransform.rotation = Quaternion.Euler(characterXRot,characterYRot,characterZRot);

        // Matches the blue highlight that InitAssets gives bar 2.
        characterComponent = ECharacterComponent.E_CC_FACE;
        BecameActive();
	}
	
	public void FadeOff ()
	{	
        FadeOffAssets();

        BecameInactive();
	}

    private void InitAssets()
    {
        // Bar indices are fixed: 0 back, 1 next, 2 face, 3 hair and 4 hair colour. Tap's switch,
        // the Bars list in FInit and the five-bar loop in FadeOffAssets all depend on this order.
        int i = 0;
        AssetMgr.SetBarActive(i, true);
        // Each bar starts at its SetBarPosition point and moves to its SetBarTargetPosition point;
        // FadeOffAssets moves them back with UseStartPosition.
        AssetMgr.SetBarPosition(i, -2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(i, -0.6f, -0.2f);
        AssetMgr.SetFont(i, 2);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1);
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetMargin(i, 120);
        AssetMgr.SetBarText(i, Language.Translate("BACK"));
        AssetMgr.SetBarWidth(i, 200);
        // Only bars 0 and 1 start a coroutine here, but FadeOffAssets stops all five.
        AssetMgr.Start_Coroutine(i);
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, 2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(i, 0.6f, -0.2f);
        AssetMgr.SetFont(i, 2);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1);
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetBarColour(i, Color.black);
        AssetMgr.SetMargin(i, 30);
        AssetMgr.SetBarText(i, Language.Translate("NEXT"));
        AssetMgr.SetBarWidth(i, 200);
        AssetMgr.Start_Coroutine(i);
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, -2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(i, -0.6f, -0.4f);
        AssetMgr.SetFont(i, 2);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 0);
        AssetMgr.SetColour(i, new Color(88.0f / 255.0f, 155.0f / 255.0f, 223.0f / 255.0f));
        AssetMgr.SetBarText(i, Language.Translate("FACE"));
        AssetMgr.SetBarWidth(i, 200);
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, 0, -2.4f);
        AssetMgr.SetBarTargetPosition(i, -0.1f, -0.4f);
        AssetMgr.SetFont(i, 2);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 0);
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetBarText(i, Language.Translate("HAIR"));
        AssetMgr.SetBarWidth(i, 200);
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, 2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(i, 0.44f, -0.4f);
        AssetMgr.SetFont(i, 2);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 0);
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetBarText(i, Language.Translate("HAIRCOLOUR"));
        AssetMgr.SetBarWidth(i, 200);
        i++;

        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100, 80);
        AssetMgr.SetLogoPosition(-1, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);

        // -90 is below Kick's -80 cut-off, so the bar stays hidden until it has eased up past that
        // point.
        MenuBarY = -90.0f;
        MenuBarTargetY = 0.0f;

        CharacterY = -3.5f;
        CharacterYTarget = -1.5f;
        // Sets the position now so the avatar is not drawn at an old height before the first Kick.
        surfCharacterTransform.position = new Vector3(0.0f, CharacterY, -5.0f);
    }

    private void FadeOffAssets()
    {
        // Bounded at five to match the bars set up in InitAssets.
        for (int ii = 0; ii < 5; ii++)
        {
            AssetMgr.UseStartPosition(ii);
            AssetMgr.Stop_Coroutine(ii);
        }
        AssetMgr.SetLogoTargetPosition(-1, 0.35f);
        leftArrow.enabled = false;
        rightArrow.enabled = false;
        // Only the targets change; the menu bar and avatar keep moving out through later Kick
        // calls.
        MenuBarTargetY = -90.0f;
        CharacterYTarget = -3.5f;
    }

	
    protected override void FInit()
    {
        // Entries are AssetMgr bar indices. SelectedBarIndex indexes this list, so index 0 means
        // bar 2 (face).
        base.Bars = new List<int>(new int[] { 2, 3, 4 });

        // Both buttons start as pressed. FUpdate's checks for a fresh press fail until this map
        // records the button as up, so a button held when the screen opens does nothing.
        base.LastButtonState =
               new Dictionary<GamePadButton, bool>()
                                        {
                                            {GamePadButton.Button_A , true},
            
                                            {GamePadButton.Button_B,true},
                                            
                
                                        };

        Debug.Log("FINIT");
    }
    protected override void BecameActive()
    {
        Debug.Log("Became Active");
        base.BecameActive();
        base.FBeforeUpdate();
        base.FUpdate();

        // An index into Bars, so 1 refers to bar 3.
        SelectedBarIndex = 1;
        
        // The icon sides match FUpdate: B goes to the back bar on the left and A to the next bar
        // on the right.
        if (ControllerType == ControllerType.GamePad)
        {
            BarControl bc = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
            bc.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
            bc = AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl;
            bc.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
        }
    }
    protected override bool FUpdate()
    {
        base.FBeforeUpdate();

        if (base.ControllerType == ControllerType.GamePad)
        {
            // Stick handling runs before the button checks, so a stick move and a button press in
            // the same frame each set BarToSelect and simulate a tap.
            UpdateTypeSelection();
            UpdateSubTypeSelection();
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && LastButtonState[GamePadButton.Button_A] == false)
            {
                BarToSelect = 1;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && LastButtonState[GamePadButton.Button_B] == false)
            {
                BarToSelect = 0;
                femaster.SimulateTap();
            }

            // The B press is read here, before base.FUpdate runs, and passed up through Kick.
            bool result = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && LastButtonState[GamePadButton.Button_B] == false);
            base.FUpdate();
            return result;
        }
        else
            return false;
    }
    private void UpdateTypeSelection()
    {
        int oldIndex = SelectedBarIndex;
        // The 0.2 s gate stops the held stick from repeating every frame. LastChangeTime is shared
        // with UpdateSubTypeSelection, so a move on either axis delays the other.
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5f)
            {
                BarControl bc = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                bc.Unselect();
                // Stick down moves forward with wrap-around: index 2 goes to (2+1) % 3 = 0.
                SelectedBarIndex = (SelectedBarIndex + 1) % (Bars.Count);
                bc = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                // Skips bars whose game objects are inactive.
                while (AssetMgr.BarComponent[Bars[SelectedBarIndex]].active == false)
                {
                    SelectedBarIndex = (SelectedBarIndex + 1) % (Bars.Count);
                    bc = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                }
                bc.Select();
                GamePadController.Instance.DebugText = "Selected:" + bc.GetText();
                LastChangeTime = Time.time;
            }
        }
        // Checks the time again, so if the down branch just set LastChangeTime, the up branch
        // cannot fire in the same frame.
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5f)
            {
                BarControl bc = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                bc.Unselect();
                // Stick up moves backward: index 0 wraps to Bars.Count - 1, which is 2.
                SelectedBarIndex = (SelectedBarIndex - 1) < 0 ? (Bars.Count - 1) : (SelectedBarIndex - 1);
                bc = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                while (AssetMgr.BarComponent[Bars[SelectedBarIndex]].active == false)
                {
                    SelectedBarIndex = (SelectedBarIndex - 1) < 0 ? (Bars.Count - 1) : (SelectedBarIndex - 1);
                    bc = AssetMgr.BarComponent[Bars[SelectedBarIndex]].GetComponent(typeof(BarControl)) as BarControl;
                }
                bc.Select();
                GamePadController.Instance.DebugText = "Selected:" + bc.GetText();
                LastChangeTime = Time.time;
            }
        }
        // Sends the new bar through Tap so it gets the same highlight, component switch and sound
        // as a touch.
        if (oldIndex != SelectedBarIndex)
        {
            BarToSelect = Bars[SelectedBarIndex];
            femaster.SimulateTap();
        }       
    }
    private void UpdateSubTypeSelection()
    {
        // Stick left and right match the left and right arrows in Tap and use the same 0.2 s
        // repeat gate.
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5f)
            {
                switch (characterComponent)
                {
                    case ECharacterComponent.E_CC_FACE:
                        characterManager.DecrementFaces();
                        break;
                    case ECharacterComponent.E_CC_HAIR:
                        characterManager.DecrementHair();
                        break;
                    case ECharacterComponent.E_CC_HAIRCOLOUR:
                        characterManager.DecrementHairColour();
                        break;
                }
                femaster.PlaySound(selectAudioClip);
                playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));

                LastChangeTime = Time.time;
            }
        }
        if (Time.time - LastChangeTime > 0.2f)
        {
            if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5f)
            {
                switch (characterComponent )
                {
                    case ECharacterComponent.E_CC_FACE:
                        characterManager.IncrementFaces();
                        break;
                    case ECharacterComponent.E_CC_HAIR:
                        characterManager.IncrementHair();
                        break;
                    case ECharacterComponent.E_CC_HAIRCOLOUR:
                        characterManager.IncrementHairColour();
                        break;
                }
                femaster.PlaySound(selectAudioClip);
                playerAnimation.SetCharacterData(characterManager.GetCurrentCharacter(true));

                LastChangeTime = Time.time;
            }
        }
    }
    protected override void BecameInactive()
    {
    }
}
