/*
 * Drives a results screen that shows stored surf statistics next to an animated player avatar and
 * a set of sliding menu bars. FadeOn reads the saved stats from PlayerPrefs, fills the two text
 * columns, sets the start and target positions for every animated element, builds the bars through
 * InitAssets and then calls BecameActive. Kick is then called repeatedly: it eases each element
 * toward its target and reports through FUpdate whether the screen should close. FadeOff swaps the
 * targets so the same easing slides everything back out, and Kill hides what is left. Gamepad
 * presses are stored in BarToSelect so that the next Tap returns that bar's index instead of
 * hit-testing the touch point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementScreenNew : ControllableMenu
{
    /// <summary>
    /// Overwritten in FadeOn from the "currentCharacter" pref, where it indexes
    /// characterManager.characters; 0 selects the female idle animation.
    /// </summary>
    public int Sex = 1;
    /// <summary>
    /// Sizes ScoreText; initText fills one slot per label and one per value, so it can hold at most
    /// 8 label/value pairs.
    /// </summary>
    private const int ScoreCount = 16;
    public AssetControlMgr AssetMgr;
    public FEMaster femaster;
    private GameObject[] ScoreText = new GameObject[ScoreCount];
    public GameObject avatar;
    public CharacterManager characterManager;
    public PlayerAnimation playerAnimation;
    public Clothing2d ClothingScript;
    private bool OnceOnly;
    public Character CurrentCharacter;
    public GUIText LeftText;
    public GUIText RightText;
    public GUIText LeftTextSmall;
    public GUIText RightTextSmall;
    public GUITexture WhiteBar;
    public GUITexture WhiteBar2;
    /// <summary>
    /// Each X/TargetX pair is eased together in Kick: the X field moves toward its target every
    /// frame, and FadeOn and FadeOff only change the targets.
    /// </summary>
    private float WhiteBarX;
    private float WhiteBarTargetX;
    private float WhiteBarX2;
    private float WhiteBarTargetX2;
    private float TextX;
    private float TextTargetX;
    private float DisplayMoney;
    public float TapStartX;
    public float TapStartY;
    public int score;
    public float TapOffsetX;
    public float TapOffsetY;
    public float fadeX;
    public float fadeY;
    /// <summary>
    /// Runs from 1 to 0 on entry and back to 1 on exit; Kick uses it to slide the avatar sideways
    /// by up to 4 units.
    /// </summary>
    public float ClothingFade;
    public float ClothingFadeTarget;
    private float CurrentX;
    public int TapAccess;
    public GameObject TopObject;
    public bool fadeOff;
    private int NumStrings;
    public Tricks TricksScript;
    public GameSave GS;
    private int currentState;
    /// <summary>
    /// Selects the layout: 0 and 1 show career totals, and 2 shows the last session with fewer bars
    /// and different gamepad mapping.
    /// </summary>
    public int Mode;
    public TrickData TD;

    // Use this for initialization
    private void Start()
    {
        characterManager = (CharacterManager)avatar.GetComponent(typeof(CharacterManager));
        playerAnimation = (PlayerAnimation)avatar.GetComponent(typeof(PlayerAnimation));
        characterManager.LoadCharacter();
        WhiteBar.enabled = false;
        WhiteBar2.enabled = false;
        this.FInit();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void Touch(float x, float y)
    {
        // Horizontal drag since the previous Touch or Tap, because TapStartX is updated on every
        // call.
        TapOffsetX = x - TapStartX;
        TapStartX = x;
    }

    public int Tap(float x, float y, bool doubleclick)
    {
        // A double tap selects nothing and returns -1.
        int result = -1;
        if (doubleclick)
        {
        }
        else
        {
            // A bar chosen by a gamepad button in FUpdate takes priority over the touch point and
            // is cleared so it is used only once.
            if (BarToSelect.HasValue)
            {
                result = BarToSelect.Value;
                BarToSelect = null;
            }
            else
            {
                result = AssetMgr.CheckButtons(x, y);
            }
            TapStartX = x;
            TapStartY = y;
        }
        return result;
    }

    public void TouchRelease()
    {
    }

    public bool Kick()
    {
        // In mode 2 the score spots are posted once, after the Back bar has finished moving;
        // nothing in this class sets OnceOnly back to false.
        if (AssetMgr.IsBarAtTarget(0) && !OnceOnly && Mode == 2)
        {
            OnceOnly = true;
            if (PlayerPrefs.GetInt("GameType", 1) != 0)
            {
                femaster.PostCrystalScoreSpots();
            }
        }
        WhiteBar.enabled = true;
        // Lerp with a factor of deltaTime*5 moves a fixed share of the remaining gap each frame,
        // for example about 8% at 60 fps, so the value slows as it nears the target.
        WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime * 5f);
        Rect pixelInset = WhiteBar.pixelInset;
        pixelInset.x = WhiteBarX;
        WhiteBar.pixelInset = pixelInset;
        WhiteBarX2 = Mathf.Lerp(WhiteBarX2, WhiteBarTargetX2, Time.deltaTime * 5f);
        pixelInset = WhiteBar2.pixelInset;
        pixelInset.x = WhiteBarX2;
        WhiteBar2.pixelInset = pixelInset;
        TextX = Mathf.Lerp(TextX, TextTargetX, Time.deltaTime * 5f);
        TopObject.transform.localPosition = new Vector3(TextX, 0f, 0f);
        avatar.transform.localRotation = Quaternion.Euler(0f, 150f, 0f);
        // Overrides the position set in FadeOn every frame: with ClothingFade eased from 1 to 0, x
        // goes from -6.3 to -2.3.
        Vector3 localPosition = new Vector3(-2.3f + ClothingFade * -4f, -1f, -17.5f);
        if (Mathfx.MachineVersion == 1)
        {
            localPosition.x = localPosition.x + 0.1f;
        }
        avatar.transform.localPosition = localPosition;
        ClothingFade = Mathf.Lerp(ClothingFade, ClothingFadeTarget, Time.deltaTime * 6f);
        // FUpdate is called first, so gamepad input is still polled even when bar 0 has already
        // reached its target.
        return FUpdate() || AssetMgr.IsBarAtTarget(0);
    }

    public void FadeOn(int mode)
    {
        Mode = mode;
        score = PlayerPrefs.GetInt("LastScore", 0);
        // Kill sets alpha 0.45, so the bar's alpha differs between those two calls.
        WhiteBar.color = new Color(1f, 1f, 1f, 0.4f);
        GameObject gameObject = GameObject.Find("ResManager");
        ResManager component = gameObject.GetComponent<ResManager>();
        component.updateFont(LeftText);
        component.updateFont(RightText);
        LeftText.material.color = Color.black;
        RightText.material.color = Color.black;
        LeftTextSmall.material.color = Color.black;
        RightTextSmall.material.color = Color.black;
        // Narrow screens get the small text objects; both sets receive the same strings later, so
        // switching size needs no other change.
        if (Screen.width < 700)
        {
            LeftText.enabled = false;
            RightText.enabled = false;
            LeftTextSmall.enabled = true;
            RightTextSmall.enabled = true;
        }
        else
        {
            LeftText.enabled = true;
            RightText.enabled = true;
            LeftTextSmall.enabled = false;
            RightTextSmall.enabled = false;
        }
        DisplayMoney = PlayerPrefs.GetInt("mondoPoints", 0);
        string nextBeach = PlayerPrefs.GetString("NextBeach", "Unknown");

        // For the SEFREE version, this one beach name is replaced with an upgrade prompt.
        if (nextBeach.Equals(@"Uluwatu, Bali") && Interface.Version == Interface.GameVersion.SEFREE)
        {
            nextBeach = "Upgrade to play more beaches!";
        }

        int tricksDone = PlayerPrefs.GetInt("TricksDone", 0);
        int tubesDone = PlayerPrefs.GetInt("TubesDone", 0);
        int waves = PlayerPrefs.GetInt("waves", 0);
        // The stored value is multiplied by this factor and printed with a "feet" suffix.
        float largestWave = PlayerPrefs.GetFloat("largestWave", 0f) * 2.28084f;
        float maxTubeTime = PlayerPrefs.GetFloat("maxTubeTime", 0f);
        // Times are shown as minutes:seconds:hundredths. In the custom format "00:00" the colon is
        // literal, so 75.5 s gives minutes 1 and 15.5*100 = 1550, which formats as "01:15:50".
        int minutes = (int)(maxTubeTime / 60f);
        float hundredths = maxTubeTime % 60f * 100f;
        string tubeTime = string.Format("{0:00}:{1:00:00}", minutes, hundredths);
        float careerTotalSurfTime = PlayerPrefs.GetFloat("careertotalSurfTime", 0f);
        minutes = (int)(careerTotalSurfTime / 60f);
        hundredths = careerTotalSurfTime % 60f * 100f;
        string careerSurfTime = string.Format("{0:00}:{1:00:00}", minutes, hundredths);
        int careerWaves = PlayerPrefs.GetInt("careerwaves", 0);
        float careerLargestWave = PlayerPrefs.GetFloat("careerlargestWave", 0f) * 2.28084f;
        float careerMaxTubeTime = PlayerPrefs.GetFloat("careermaxTubeTime", 0f);
        minutes = (int)(careerMaxTubeTime / 60f);
        hundredths = careerMaxTubeTime % 60f * 100f;
        string careerTubeTime = string.Format("{0:00}:{1:00:00}", minutes, hundredths);
        int totalTubes = PlayerPrefs.GetInt("TotalTubesDone", 0);
        if (Debug.isDebugBuild)
        {
            Debug.Log("MODE :" + mode);
        }
        // Modes 0 and 1 show career totals and differ only in row order and in whether Mondos are
        // shown; any other mode shows per-session values from the non-career keys.
        switch (mode)
        {
            case 1:
                LeftText.text = Language.Translate("Total Surf time") + "\n" + Language.Translate("Waves Caught") + "\n" + Language.Translate("Tubes Caught") + " \n" + Language.Translate("Total Tube Time") + "\n" + Language.Translate("Biggest Wave") + "\n\n" + Language.Translate("Next Surf Spot");
                RightText.text = ": " + careerSurfTime + "\n: " + careerWaves + "\n: " + totalTubes + "\n: " + careerTubeTime + "\n: " + string.Format("{0:f}", careerLargestWave) + " feet\n\n: " + nextBeach;
                break;
            case 0:
                LeftText.text = Language.Translate("Mondos") + "\n" + Language.Translate("Total Surf time") + "\n" + Language.Translate("Waves Caught") + "\n" + Language.Translate("Biggest Wave") + "\n" + Language.Translate("Tubes Caught") + "\n" + Language.Translate("Total Tube Time") + "\n\n" + Language.Translate("Next Surf Spot");
                RightText.text = ": " + DisplayMoney + "\n: " + careerSurfTime + "\n: " + careerWaves + "\n: " + string.Format("{0:f}", careerLargestWave) + " feet\n: " + totalTubes + "\n: " + careerTubeTime + "\n\n: " + nextBeach;
                break;
            default:
                // GameType 0 adds a Mondos row; the default of 1 is used when the pref is missing.
                if (PlayerPrefs.GetInt("GameType", 1) == 0)
                {
                    LeftText.text = Language.Translate("Mondos") + "\n" + Language.Translate("Waves Caught") + "\n" + Language.Translate("Biggest Wave") + "\n" + Language.Translate("Tubes Caught") + "\n" + Language.Translate("Longest Tube") + "\n" + Language.Translate("Tricks done");
                    RightText.text = ": " + DisplayMoney + "\n: " + waves + "\n: " + string.Format("{0:f}", largestWave) + " feet\n: " + tubesDone + "\n: " + tubeTime + "\n: " + tricksDone;
                }
                else
                {
                    LeftText.text = Language.Translate("Waves Caught") + "\n" + Language.Translate("Biggest Wave") + "\n" + Language.Translate("Tubes Caught") + "\n" + Language.Translate("Longest Tube") + "\n" + Language.Translate("Tricks done");
                    RightText.text = ": " + waves + "\n: " + string.Format("{0:f}", largestWave) + " feet\n: " + tubesDone + "\n: " + tubeTime + "\n: " + tricksDone;
                }
                break;
        }
        LeftText.material.color = Color.black;
        RightText.material.color = Color.black;
        LeftTextSmall.material.color = Color.black;
        RightTextSmall.material.color = Color.black;
        // Copying after the switch keeps both text sizes identical, whichever pair FadeOn enabled.
        LeftTextSmall.text = LeftText.text;
        RightTextSmall.text = RightText.text;
        if (Debug.isDebugBuild)
        {
            Debug.Log("Text :" + LeftText.text);
        }
        // The starting values here and the targets below are reversed by FadeOff, which creates
        // the slide-in and slide-out; the white bar, for example, moves from ScreenX(600) to
        // ScreenX(40).
        ClothingFade = 1f;
        ClothingFadeTarget = 0f;
        WhiteBarX = Mathfx.ScreenX(600f);
        WhiteBarTargetX = Mathfx.ScreenX(40f);
        WhiteBar.enabled = true;
        WhiteBarX2 = Mathfx.ScreenX(-200f);
        WhiteBarTargetX2 = 0f;
        WhiteBar2.enabled = true;
        TextX = 2f;
        TextTargetX = 0f;
        characterManager.LoadCharacter();
        Sex = PlayerPrefs.GetInt("currentCharacter", 0);
        // Sex must be a valid index into characters, or this throws.
        CurrentCharacter = characterManager.characters[Sex];
        avatar.SetActiveRecursively(true);
        avatar.transform.Rotate(0f, Time.deltaTime * 40f, 0f);
        // Kick replaces this position on its first call.
        avatar.transform.localPosition = new Vector3(-200.8f + ClothingFade * -4f, -1f, -1.5f);
        characterManager.SaveCharacter();
        playerAnimation.InitialiseCharacter(true);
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
        // The bars are built only after the avatar and text are ready, and BecameActive must run
        // after InitAssets because it reads AssetMgr.BarComponent for the bars created there.
        AssetMgr.SetBackground(3);
        if (Debug.isDebugBuild)
        {
            Debug.Log("DONE TextX :" + TextX);
        }
        InitAssets();
        BecameActive();
    }

    public void FadeOff()
    {
        fadeOff = true;
        TextTargetX = 2f;
        ClothingFadeTarget = 1f;
        FadeOffAssets();
        WhiteBarTargetX = Mathfx.ScreenX(600f);
        WhiteBarTargetX2 = Mathfx.ScreenX(-200f);
        BecameInactive();
    }

    public void Kill()
    {
        WhiteBar.color = new Color(1f, 1f, 1f, 0.45f);
        WhiteBar.enabled = false;
        WhiteBar2.enabled = false;
        LeftText.enabled = false;
        RightText.enabled = false;
        LeftTextSmall.enabled = false;
        RightTextSmall.enabled = false;
        fadeOff = false;
        avatar.SetActiveRecursively(false);
        // Covers indices 0–8, which includes every bar InitAssets can create: eight outside mode
        // 2, six in mode 2.
        for (int i = 0; i < 9; i++)
        {
            AssetMgr.SetBarActive(i, false);
        }
    }

    private void InitAssets()
    {
        // Bar indices are assigned in order and matter elsewhere: 0 is Back (gamepad B), 1 is Next
        // (A), and outside mode 2, 2 and 3 are Maneuvers (X) and Scores (Y).
        int index = 0;
        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, -2f, -0.4f);
        AssetMgr.SetBarTargetPosition(index, -0.8f, -0.4f);
        // In mode 2 the Back bar targets x -2.8 instead of -0.8, so it moves away from its start
        // at -2 rather than toward the centre.
        if (Mode == 2)
        {
            AssetMgr.SetBarTargetPosition(index, -2.8f, -0.4f);
        }
        AssetMgr.SetFont(index, 1);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120f);
        AssetMgr.SetBarText(index, Language.Translate("Back"));
        AssetMgr.SetBarWidth(index, 256f);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, 5f);
        AssetMgr.SetBarColour(index, Color.black);
        index++;
        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, 2f, -0.4f);
        AssetMgr.SetBarTargetPosition(index, 0.7f, -0.4f);
        AssetMgr.SetFont(index, 1);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.black);
        AssetMgr.SetMargin(index, 140f);
        AssetMgr.SetBarText(index, Language.Translate("Next"));
        AssetMgr.SetBarWidth(index, 256f);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, -4f);
        AssetMgr.SetBarColour(index, Color.white);
        AssetMgr.SetChangeOnTap(index, true);
        index++;
        // These two bars exist only outside mode 2, so in mode 2 every later bar moves down two
        // indices.
        if (Mode != 2)
        {
            AssetMgr.SetBarActive(index, true);
            AssetMgr.SetBarPosition(index, 2.15f, 0.15f);
            AssetMgr.SetBarTargetPosition(index, 0.55f, 0.15f);
            AssetMgr.SetFont(index, 2);
            AssetMgr.SetRotation(index, Vector3.zero);
            AssetMgr.SetGuiTexture(index, 1);
            AssetMgr.SetColour(index, Color.black);
            AssetMgr.SetMargin(index, 120f);
            AssetMgr.SetBarText(index, Language.Translate("Maneuvers"));
            AssetMgr.SetBarWidth(index, 156f);
            AssetMgr.Start_Coroutine(index);
            AssetMgr.SetTextOffset(index, -3f);
            AssetMgr.SetBarColour(index, Color.white);
            AssetMgr.SetBarHeight(index, 0.8f);
            AssetMgr.SetZ(index, 0.2f);
            AssetMgr.SetAlignment(index, 1);
            index++;
            AssetMgr.SetBarActive(index, true);
            AssetMgr.SetBarPosition(index, 2.15f, 0f);
            AssetMgr.SetBarTargetPosition(index, 0.6f, 0f);
            AssetMgr.SetFont(index, 2);
            AssetMgr.SetRotation(index, Vector3.zero);
            AssetMgr.SetGuiTexture(index, 1);
            AssetMgr.SetColour(index, Color.black);
            AssetMgr.SetMargin(index, 120f);
            AssetMgr.SetBarText(index, Language.Translate("Scores"));
            AssetMgr.SetBarWidth(index, 156f);
            AssetMgr.Start_Coroutine(index);
            AssetMgr.SetTextOffset(index, -3f);
            AssetMgr.SetBarColour(index, Color.white);
            AssetMgr.SetBarHeight(index, 0.8f);
            AssetMgr.SetZ(index, 0.2f);
            AssetMgr.SetAlignment(index, 1);
            index++;
        }
        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, 2f, 0.4f);
        AssetMgr.SetBarTargetPosition(index, 0.6f, 0.4f);
        AssetMgr.SetFont(index, 2);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120f);
        // Modes other than 0, 1 and 2 leave this bar's text unchanged.
        switch (Mode)
        {
            case 0:
                AssetMgr.SetBarText(index, Language.Translate("Surf Trip"));
                break;
            case 1:
                AssetMgr.SetBarText(index, Language.Translate("Career Results"));
                break;
            case 2:
                AssetMgr.SetBarText(index, Language.Translate("Beach Results"));
                break;
        }
        AssetMgr.SetBarWidth(index, 256f);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, -3.9f);
        AssetMgr.SetBarColour(index, Color.black);
        AssetMgr.SetZ(index, 0.3f);
        index++;
        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, 2f, 0.3f);
        AssetMgr.SetBarTargetPosition(index, 2.7f, 0.3f);
        AssetMgr.SetFont(index, 2);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120f);
        AssetMgr.SetBarText(index, GS.GetPlayerName());
        AssetMgr.SetBarWidth(index, 256f);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, -4f);
        AssetMgr.SetBarColour(index, new Color(0.16f, 0.345f, 0.435f));
        AssetMgr.SetZ(index, 0.1f);
        index++;
        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, 2f, 0.305f);
        // The score bar moves to the visible x of 0.6 only for beach results; other modes send it
        // to 2.6.
        if (Mode == 2)
        {
            AssetMgr.SetBarTargetPosition(index, 0.6f, 0.305f);
        }
        else
        {
            AssetMgr.SetBarTargetPosition(index, 2.6f, 0.305f);
        }
        AssetMgr.SetFont(index, 2);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120f);
        AssetMgr.SetBarText(index, Language.Translate("Score") + " " + score);
        AssetMgr.SetBarWidth(index, 256f);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, -3f);
        AssetMgr.SetBarColour(index, new Color(0.16f, 0.345f, 0.435f));
        AssetMgr.SetZ(index, 0.1f);
        index++;
        AssetMgr.SetBarActive(index, true);
        AssetMgr.SetBarPosition(index, 2f, 0.4f);
        AssetMgr.SetBarTargetPosition(index, 2.1f, 0.393f);
        AssetMgr.SetFont(index, 2);
        AssetMgr.SetRotation(index, Vector3.zero);
        AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.black);
        AssetMgr.SetMargin(index, 120f);
        AssetMgr.SetBarText(index, GS.GetPlayerName());
        AssetMgr.SetBarWidth(index, 320f);
        AssetMgr.Start_Coroutine(index);
        AssetMgr.SetTextOffset(index, -7f);
        AssetMgr.SetBarColour(index, new Color(0.16f, 0.345f, 0.435f));
        AssetMgr.SetZ(index, 0f);
        AssetMgr.SetAlignment(index, 1);
        index++;
        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100f, 80f);
        AssetMgr.SetLogoPosition(-1f, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
    }

    private void FadeOffAssets()
    {
        // Uses the same 9-bar range as Kill, sending every bar back to its start position so that
        // the easing carries it out.
        for (int i = 0; i < 9; i++)
        {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
        }
        AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
    }

    private void initText(string[] stext)
    {
        NumStrings = stext.Length;
        int index = 0;
        // Every string starts at x 2000; the rows step down from ScreenY(60) by 14 pixels, or 25
        // when MachineVersion is 1.
        int x = 2000;
        int y = (int)Mathfx.ScreenY(60f);
        int spacing = -14;
        if (Mathfx.MachineVersion == 1)
        {
            spacing = -25;
        }
        // The labels use slots 0 to N-1 and the values use N to 2N-1, both starting at the same y,
        // so N above 8 runs past the 16-slot array.
        for (int i = 0; i < NumStrings; i++)
        {
            TextControl textControl = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
            ScoreText[index].SetActiveRecursively(true);
            textControl.SetText(stext[i]);
            textControl.SetPos(x, y);
            textControl.SetColor(Color.black);
            textControl.SetAnchor(2);
            textControl.EnableShadow(false);
            y += spacing;
            index++;
        }
        y = (int)Mathfx.ScreenY(60f);
        for (int j = 0; j < NumStrings; j++)
        {
            TextControl textControl2 = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
            ScoreText[index].SetActiveRecursively(true);
            textControl2.SetText(" ...");
            textControl2.SetPos(x, y);
            textControl2.SetColor(Color.black);
            textControl2.SetAnchor(0);
            textControl2.EnableShadow(false);
            y += spacing;
            index++;
        }
    }

    /// <summary>
    /// Seeding every button as already pressed means a button that is held down when the screen
    /// opens does not count as a new press.
    /// </summary>
    protected override void FInit()
    {
        Bars = new List<int>();
        LastButtonState = new Dictionary<GamePadButton, bool> {
		{
			GamePadButton.Button_A,
			true
		},
		{
			GamePadButton.Button_B,
			true
		},
		{
			GamePadButton.Button_X,
			true
		},
		{
			GamePadButton.Button_Y,
			true
		}
	};
    }

    protected override void BecameActive()
    {   
        Debug.Log("Became Active - " + this);
        // Repeats the FInit seeding so that edge detection works even if BecameActive runs before
        // FInit.
        if (LastButtonState == null)
        {
            LastButtonState = new Dictionary<GamePadButton, bool> {
				{
					GamePadButton.Button_A,
					true
				},
				{
					GamePadButton.Button_B,
					true
				},
				{
					GamePadButton.Button_X,
					true
				},
				{
					GamePadButton.Button_Y,
					true
				}
			};
        }
        base.BecameActive();
        base.FBeforeUpdate();
        base.FUpdate();
        // Bar 1, the Next bar, starts as the selected bar.
        SelectedBarIndex = 1;
        if (ControllerType != ControllerType.GamePad)
        {
            return;
        }
        // These bar-to-button icons must match the BarToSelect values set in FUpdate.
        BarControl barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
        barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
        barControl = (AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl);
        barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
        Debug.Log("Mode is - " + Mode);
        if (Mode != 2)
        {
            barControl = (AssetMgr.BarComponent[2].GetComponent(typeof(BarControl)) as BarControl);
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_X), Side.Right);
            barControl = (AssetMgr.BarComponent[3].GetComponent(typeof(BarControl)) as BarControl);
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_Y), Side.Right);
        }
    }

    protected override bool FUpdate()
    {
        base.FBeforeUpdate();
        if (ControllerType == ControllerType.GamePad)
        {
            // A press counts only on a down edge, meaning the button is down now and was not down
            // in LastButtonState. The press stores the bar index and then sends a simulated tap,
            // which reaches Tap.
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
            if (Mode != 2)
            {
                if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_X) && !LastButtonState[GamePadButton.Button_X])
                {
                    BarToSelect = 2;
                    femaster.SimulateTap();
                }
                if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_Y) && !LastButtonState[GamePadButton.Button_Y])
                {
                    BarToSelect = 3;
                    femaster.SimulateTap();
                }
            }
            bool result = false;
            // The close signal comes from the bar-1 button (A) in mode 2 and from Back (B)
            // otherwise.
            if (Mode == 2)
            {
                result = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A]);
            }
            else
            {
                result = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]);
            }
            base.FUpdate();
            return result;
        }
        // Without a gamepad this always returns false, so Kick depends only on bar 0's position.
        return false;
    }

    protected override void BecameInactive()
    {
    }
}
