/*
 * Runs the beach scores menu. It lists the best score for each unlocked location in two text
 * columns and slides in the bars, a logo and the player avatar. FadeOn builds the text and sets
 * start and target values, and Kick, run each frame, eases those values toward their targets and
 * polls the gamepad through FUpdate. FadeOff only moves the targets back off screen, so Kick must
 * keep running for things to slide out; Kill hides everything at once. Tap turns a gamepad B press
 * or a hit test into a bar index, and handles index 2 itself by opening the crystal scoreboards.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class BeachScores : ControllableMenu
{

	public AssetControlMgr AssetMgr;

	public FEMaster femaster;

	public GameObject avatar;

	public CharacterManager characterManager;

	public PlayerAnimation playerAnimation;

	public Clothing2d ClothingScript;
	public GameObject PreFabTextControl;

	public LocationManager locationManager;

	public Character CurrentCharacter;

	public GUITexture WhiteBar;
	public GUITexture WhiteBar2;
	/// <summary>
	/// Kick eases this toward WhiteBarTargetX. FadeOn starts it at ScreenX(600) with target
	/// ScreenX(40), and FadeOff sets the target back to ScreenX(600).
	/// </summary>
	float WhiteBarX;
	float WhiteBarTargetX;

	float WhiteBarX2;
	float WhiteBarTargetX2;

	/// <summary>
	/// This is the local x of Top. FadeOn sets it from 2 toward 0, and FadeOff sets the target to 2
	/// so the text slides out.
	/// </summary>
	float TextX;
	float TextTargetX;

	public float fadeX;
	public float fadeY;

	/// <summary>
	/// Each unit moves the avatar 4 further left, because Kick sets x = -2.3 - 4 * ClothingFade. At
	/// 1 the avatar sits at -6.3 and at 0 at -2.3.
	/// </summary>
	public float ClothingFade;
	public float ClothingFadeTarget;

	float CurrentX;

	public int TapAccess;

	public GameObject ScoresLeft;
	public GameObject ScoresRight;
	public GameObject ScoresLeftSmall;
	public GameObject ScoresRightSmall;

	public GameObject Top;

	public bool fadeOff;

	int NumStrings;

	/// <summary>
	/// This indexes characterManager.characters and is read from PlayerPrefs "currentCharacter". A
	/// value of 0 picks the female idle animation; any other value uses menu_idle1.
	/// </summary>
	public int Sex = 1;

	public GameSave GS;
	public Texture Crystal;

	int currentState;

	// Use this for initialization
	void Start()
	{
		// Text and bars stay hidden until FadeOn. FInit has to run here so the Bars list and
		// button state exist before FUpdate reads them.
		characterManager = (CharacterManager)avatar.GetComponent(typeof(CharacterManager));
		playerAnimation = (PlayerAnimation)avatar.GetComponent(typeof(PlayerAnimation));

		characterManager.LoadCharacter();
		WhiteBar.enabled = false;
		WhiteBar2.enabled = false;

		ScoresLeft.active = false;
		ScoresRight.active = false;
		ScoresLeftSmall.active = false;
		ScoresRightSmall.active = false;

		FInit();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void Touch(float x, float y)
	{
	}

	public int Tap(float x, float y, bool doubleclick)
	{
		int result = -1;
		// A bar set by the gamepad path in FUpdate, which then calls SimulateTap, wins over the
		// hit test. It is cleared so it is used only once.
		if (BarToSelect != null)
		{
			result = (int)BarToSelect;
			BarToSelect = null;
		}
		else
		{
			result = AssetMgr.CheckButtons(x, y);
		}

		// Index 2 is handled here by opening the crystal scoreboards. The method then returns -1,
		// the same as its starting no-result value.
		if (result == 2)
		{
			femaster.OpenCrystalScoreboards();
			result = -1;
		}
		return result;
	}

	public void TouchRelease()
	{
	}

	/// <summary>
	/// Each Lerp closes deltaTime*5 of the remaining gap. At 60 fps that is about 8% per frame.
	/// Kick returns true when B was just pressed or bar 0 has reached its target.
	/// </summary>
	public bool Kick()
	{
		WhiteBar.enabled = true;
		WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime * 5);

		Rect r = WhiteBar.pixelInset;
		r.x = WhiteBarX;
		WhiteBar.pixelInset = r;

		WhiteBarX2 = Mathf.Lerp(WhiteBarX2, WhiteBarTargetX2, Time.deltaTime * 5);

		r = WhiteBar2.pixelInset;
		r.x = WhiteBarX2;
		WhiteBar2.pixelInset = r;

		TextX = Mathf.Lerp(TextX, TextTargetX, Time.deltaTime * 5);
		Top.transform.localPosition = new Vector3(TextX, 0, 0);

		// Rotation and position are written every frame, which overrides the Rotate done in
		// FadeOn.
		avatar.transform.localRotation = Quaternion.Euler(0, 150, 0);

		Vector3 pos = new Vector3(-2.3f + ClothingFade * -4, -1, -17.5f);
		if (Mathfx.MachineVersion == 1)
		{
			pos.x += 0.1f;
		}

		avatar.transform.localPosition = pos;

		// ClothingFade is eased after pos is set, so the avatar is placed with the previous
		// frame's value.
		ClothingFade = Mathf.Lerp(ClothingFade, ClothingFadeTarget, Time.deltaTime * 6);

		bool done = FUpdate();

		return done || AssetMgr.IsBarAtTarget(0);
	}

    public void FadeOn()
    {
        ScoresLeft.active = true;
        ScoresRight.active = true;

        string left = string.Empty;
        string right = string.Empty;

        // The location array is filled before GetNumLocations is read for the loop bound.
        locationManager.FullPopulateLocationsArray();

        for (int i = 0; i < locationManager.GetNumLocations(); ++i)
        {

            Location loc = locationManager.GetLocation(i);

            // Locked locations are left out of both columns, so each left row stays on the same
            // line as its score. For example, a BestScore of 1200 adds ": 1200\n", and 0 shows ":
            // ...".
            if (loc.unlocked)
            {
                left += loc.locationName + ", " + loc.locationCountry + "  \n";

                if (loc.BestScore == 0)
                {
                    right += ": ...\n";
                }
                else
                {
                    right += ": " + loc.BestScore + "\n";
                }
            }
        }

        // Below 700 pixels wide the small pair is shown. Both pairs get the same text, so either
        // one can be displayed.
        if (Screen.width < 700)
        {
            ScoresLeft.active = false;
            ScoresRight.active = false;
            ScoresLeftSmall.active = true;
            ScoresRightSmall.active = true;
        }
        else
        {
            ScoresLeft.active = true;
            ScoresRight.active = true;
            ScoresLeftSmall.active = false;
            ScoresRightSmall.active = false;
        }

        GameObject res = GameObject.Find("ResManager");
        ResManager rm = res.GetComponent<ResManager>();
        // Only the large pair is passed to ResManager.updateFont.
        rm.updateFont(ScoresLeft.guiText);
        rm.updateFont(ScoresRight.guiText);

        ScoresLeft.guiText.text = left;
        ScoresRight.guiText.text = right;
        ScoresLeftSmall.guiText.text = left;
        ScoresRightSmall.guiText.text = right;

        TextX = 2;
        TextTargetX = 0;

        ClothingFade = 1;
        ClothingFadeTarget = 0;

        ScoresLeft.guiText.material.color = Color.black;
        ScoresRight.guiText.material.color = Color.black;

        ScoresLeftSmall.guiText.material.color = Color.black;
        ScoresRightSmall.guiText.material.color = Color.black;

        WhiteBarX = Mathfx.ScreenX(600);
        WhiteBarTargetX = Mathfx.ScreenX(40);

        WhiteBar.enabled = true;

        WhiteBarX2 = Mathfx.ScreenX(-200);
        WhiteBarTargetX2 = 0;

        WhiteBar2.enabled = true;

        characterManager.LoadCharacter();
        Sex = PlayerPrefs.GetInt("currentCharacter");
        CurrentCharacter = characterManager.characters[Sex];

        avatar.SetActiveRecursively(true); 

        avatar.transform.Rotate(0, Time.deltaTime * 40, 0);

        // The avatar starts far off at x -204.8 (with ClothingFade 1) until the first Kick places
        // it at -6.3.
        avatar.transform.localPosition = new Vector3(-200.8f + ClothingFade * -4, -1, -1.5f);

        if (Sex == 0)
        {
            avatar.animation["menu_idle_female"].wrapMode = WrapMode.Loop;
            avatar.animation.Play("menu_idle_female", PlayMode.StopAll);
        }
        else
        {
            avatar.animation["menu_idle1"].wrapMode = WrapMode.Loop;
            avatar.animation.Play("menu_idle1", PlayMode.StopAll);
        }
        characterManager.SaveCharacter();
        playerAnimation.InitialiseCharacter(true);
        AssetMgr.SetBackground(3);
        InitAssets();

        // BecameActive runs after InitAssets, because in gamepad mode it reads bar 0 from
        // AssetMgr.BarComponent.
        BecameActive();
    }

    public void FadeOff()
    {
        // The score text is hidden at once, while the bars, title and avatar only get off-screen
        // targets. Kick must keep running to animate them out. fadeOff stays true until Kill.
        ScoresLeft.active = false;
        ScoresRight.active = false;
        ScoresLeftSmall.active = false;
        ScoresRightSmall.active = false;

        fadeOff = true;
        TextTargetX = 2;
        ClothingFadeTarget = 1;
        FadeOffAssets();

        femaster.CloseCrystal();

        WhiteBarTargetX = Mathfx.ScreenX(600);
        WhiteBarTargetX2 = Mathfx.ScreenX(-200);



        BecameInactive();
    }

    public void Kill()
    {
        ScoresLeft.active = false;
        ScoresRight.active = false;
        ScoresLeftSmall.active = false;
        ScoresRightSmall.active = false;

        WhiteBar.enabled = false;
        WhiteBar2.enabled = false;

        fadeOff = false;

        avatar.SetActiveRecursively(false);

        // This clears bar slots 0 to 8, although InitAssets activates only slots 0 and 1.
        for (int i = 0; i < 9; ++i)
        {
            AssetMgr.SetBarActive(i, false);
        }
    }

    /// <summary>
    /// Bar 0 is the "Back" bar, sliding from x -2 to -0.8. Bar 1 is the "Beach Scores" title,
    /// sliding from 2 to 0.54. The logo slides from -1 to -0.4.
    /// </summary>
    void InitAssets()
    {
        int index = 0;

        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, -2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(index, -0.8f, -0.4f);
        AssetMgr.SetFont(index, 1);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120f);
        AssetMgr.SetBarText(index, Language.Translate("Back"));
        AssetMgr.SetBarWidth(index, 256);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, 5);
        AssetMgr.SetBarColour(index, Color.black);

        ++index;

        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, 2.0f, 0.4f);
        AssetMgr.SetBarTargetPosition(index, 0.54f, 0.4f);
        AssetMgr.SetFont(index, 2);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120f);
        AssetMgr.SetBarText(index, Language.Translate("Beach Scores"));
        AssetMgr.SetBarWidth(index, 256);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, -6.3f);
        AssetMgr.SetBarColour(index, Color.black);
        AssetMgr.SetAlignment(index, 1);
        AssetMgr.SetZ(index, 0.3f);

        ++index;
        
        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100, 80);
        AssetMgr.SetLogoPosition(-1, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);


    }

    void FadeOffAssets()
    {
        for (int i = 0; i < 9; ++i)
        {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
        }

        // A target of -1 matches the logo's start x in InitAssets, so the logo slides back out.
        AssetMgr.SetLogoTargetPosition(-1, 0.35f);
    }

    protected override void FInit()
    {
        // B is seeded as already held, so FUpdate's check for a previous state of false cannot
        // fire on the first frame, even if B is down when the menu opens.
        Bars = new List<int>();

        LastButtonState = new Dictionary<GamePadButton, bool>
        {
            { GamePadButton.Button_B, true },
        };
    }

    protected override void BecameActive()
    {
        Debug.Log("Became Active - " + this);
        base.BecameActive();

        FBeforeUpdate();
        base.FUpdate();
        SelectedBarIndex = 1;

        // This is gamepad only. It puts the B button image on the left of bar 0, the Back bar. In
        // BarControl, Side.Left also pushes that bar's text right to make room.
        if (ControllerType == ControllerType.GamePad)
        {
            BarControl controller = (AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl);
            controller.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
        }
    }

    protected override bool FUpdate()
    {
        FBeforeUpdate();

        // The method returns true only on a frame where B is down and the stored state for B is
        // false. Without a gamepad it always returns false.
        if (ControllerType == ControllerType.GamePad)
        {
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B))
            {
                if (LastButtonState[GamePadButton.Button_B] == false)
                {
                    // The Back bar is chosen as 0, and SimulateTap leads to Tap returning it.
                    BarToSelect = 0;

                    femaster.SimulateTap();
                }
            }

            bool isDone = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && LastButtonState[GamePadButton.Button_B] == false);

            base.FUpdate();

            return isDone;
        }

        return false;
    }

    protected override void BecameInactive()
    {

    }
}
