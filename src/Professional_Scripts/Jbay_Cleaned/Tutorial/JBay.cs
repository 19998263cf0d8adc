/*
 * Runs an in-game tutorial as two coroutines started together in Start. MainTutorial pauses time,
 * hides the normal UI and steps through three sets of speech pages, with a suit screen and a board
 * screen between them. It advances whenever the shared NextTapped flag is raised by a tap on Next
 * or a new gamepad A press. EndMain, reached after the last page or from Skip or B, tears that
 * down, restores time and UI, and sets MainTutorialFinished, which releases EndTutorial.
 * EndTutorial then waits for the play timer to run out (WaitForTricks forces this once
 * achievements are done), scores the run and shows a closing page with Retry and Next.
 */
using System.Collections.Generic;
using UnityEngine;


public class JBay : ControllableGenericBase
{
    public GuiController GC;

    /// <summary>
    /// Each entry is one speech page, shown in array order: Page1 before the suit screen, Page2
    /// before the board screen and Page3 last.
    /// </summary>
    public TextAsset[] Page1;
    public TextAsset[] Page2;
    public TextAsset[] Page3;
    /// <summary>
    /// Closing speeches for EndTutorial. The text may hold (SCORE) and (MONDO), which are replaced
    /// with this run's score and earned points; WinSpeechVE replaces WinSpeech for one game
    /// version.
    /// </summary>
    public TextAsset WinSpeech;
    public TextAsset WinSpeechVE;
    public TextAsset LoseSpeech;
    /// <summary>
    /// Overwritten at the start of MainTutorial with a font pair picked by screen width.
    /// </summary>
    public Font font1;
    public Font font2;

    bool InitDone;

    /// <summary>
    /// Raised by the touch and gamepad handlers and polled by the coroutines; each page method
    /// clears it, so every page waits for a fresh press.
    /// </summary>
    bool NextTapped;
    /// <summary>
    /// Set only by EndMain; it gates EndTutorial and switches gamepad B from skipping to retrying.
    /// </summary>
    bool MainTutorialFinished;

    /// <summary>
    /// MondoPoints is the saved running total and NewMondoPoints only what the current run earned;
    /// CalcScore fills both.
    /// </summary>
    int MondoPoints;
    int NewMondoPoints;

    /// <summary>
    /// Character index read from PlayerPrefs; 0 picks the female artwork and suit rule, and any
    /// other value picks the male ones.
    /// </summary>
    int Sex;

    TimeManager timeManager;
    UI ui;
    Achievements achievements;
    LocationManager locationManager;
    GameManager GM;
    BoardManager boardManager;

    void Start()
    {
        MainTutorialFinished = false;
        GameObject GMO = GameObject.FindWithTag("GameManager");
        timeManager = (TimeManager)GMO.GetComponent(typeof(TimeManager));
        achievements = (Achievements)GMO.GetComponent(typeof(Achievements));
        locationManager = (LocationManager)GMO.GetComponent(typeof(LocationManager));
        GM = (GameManager)GMO.GetComponent(typeof(GameManager));
        boardManager = (BoardManager)GMO.GetComponent(typeof(BoardManager));
        GameObject UIO = GameObject.FindWithTag("UI");
        ui = (UI)UIO.GetComponent(typeof(UI));

        // Both coroutines run side by side, but EndTutorial idles until EndMain sets
        // MainTutorialFinished, so the end screen cannot appear before the main part is closed.
        StartCoroutine("MainTutorial");
        StartCoroutine("EndTutorial");

        // Seeding both buttons as already pressed means the first gamepad poll can never count as
        // a new press.
        LastButtonState = new Dictionary<GamePadButton, bool> { { GamePadButton.Button_A, true }, { GamePadButton.Button_B, true } };

        FInit();
    }

    void Update()
    {
        if (!InitDone)
        {
            InitDone = true;
        }
    }

    void InitSkip()
    {
        // Elements are sized against a 720-pixel-high layout: on a 1080-pixel screen scale is 1.5,
        // so the bar image is drawn at 1.5 times its pixel size.
        float scale = Screen.height / 720f;

        GC.CreateNew("Skip");
        GC.UseRealTime("Skip", true);
        GC.Activate("Skip", true);
        GC.ImageActive("Skip", true);
        GC.TextActive("Skip", true);
        GC.SetText("Skip", Language.Translate("Skip"));
        GC.SetImage("Skip", "whitebar");
        Vector2 t = GC.GetImagePixelWH("Skip");
        GC.SetImagePixelWH("Skip", t.x * scale, t.y * scale);
        GC.SetTextColour("Skip", Color.black);
        GC.SetImageColour("Skip", Color.white);
        GC.TextAlign("Skip", TextAlignment.Right, TextAnchor.MiddleLeft);
        GC.SetImageAnchor("Skip", TextAnchor.MiddleCenter);
        GC.SetTextOffset("Skip", new Vector2(-0.1f, 0.0f));
        GC.SetFont("Skip", font1);
        // Starts off the right edge at x 1.0 and slides to x 0.45, moving the button into view.
        GC.SetPosition("Skip", new Vector3((1.0f), (0.4f), 0.0f));
        GC.SetTarget("Skip", new Vector3((0.45f), (0.4f), 0.0f));

        if (GamePadController.Instance.CurrentDevice != null)
        {
            // The B-button icon is set only when a pad is connected, matching B's role in
            // GamePadListener.
            GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
        }
    }

    void InitNext()
    {
        float scale = Screen.height / 720f;

        GC.CreateNew("Next");
        GC.UseRealTime("Next", true);
        GC.Activate("Next", true);
        GC.ImageActive("Next", true);
        GC.TextActive("Next", true);
        GC.SetText("Next", Language.Translate("Next"));
        GC.SetImage("Next", "whitebar");
        Vector2 t = GC.GetImagePixelWH("Next");
        GC.SetImagePixelWH("Next", t.x * scale, t.y * scale);
        GC.SetTextColour("Next", Color.black);
        GC.SetImageColour("Next", Color.yellow);
        GC.TextAlign("Next", TextAlignment.Right, TextAnchor.MiddleLeft);
        GC.SetImageAnchor("Next", TextAnchor.MiddleCenter);
        GC.SetTextOffset("Next", new Vector2(-0.1f, 0.0f));
        GC.SetFont("Next", font1);
        // Sits below Skip at y -0.4. The page methods move its target between 0.45 (shown) and 1.0
        // (hidden).
        GC.SetPosition("Next", new Vector3((1.0f), (-0.4f), 0.0f));
        GC.SetTarget("Next", new Vector3((0.45f), (-0.4f), 0.0f));

        if (GamePadController.Instance.CurrentDevice != null)
        {
            GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
        }
    }

    void StartRiderPage(string _speech)
    {
        // Vertical position of the rider artwork; machine version 1 places it lower, at -0.20.
        float offset = -0.11f;
        if (Mathfx.MachineVersion == 1)
        {
            offset = -0.20f;
        }
        // This reset matters at the end screen. EndMain leaves NextTapped true, and without it
        // EndTutorial's wait would pass at once.
        NextTapped = false;
        //  CREATE RIDER
        GC.CreateNew("Rider");
        GC.UseRealTime("Rider", true);
        GC.Activate("Rider", true);
        GC.ImageActive("Rider", true);
        GC.TextActive("Rider", false);
        GC.SetImage("Rider", "joel");
        GC.SetImageAnchor("Rider", TextAnchor.MiddleCenter);
        GC.SetPosition("Rider", new Vector3((-1.0f), (offset), 0.0f));
        // The rider slides in from the left edge while the speech balloon slides in from the
        // right.
        GC.SetTarget("Rider", new Vector3((-0.37f), (offset), 0.0f));
        GC.SetImageLayer("Rider", 2);
        GC.SetScale("Rider", 1f, 1f, true);

        //  SPEECH BALLOON
        GC.CreateNew("Speech");
        GC.UseRealTime("Speech", true);
        GC.Activate("Speech", true);
        GC.ImageActive("Speech", true);
        GC.TextActive("Speech", true);
        GC.SetText("Speech", _speech);
        GC.SetImage("Speech", "frame");
        GC.SetTextColour("Speech", Color.white);
        GC.SetImageColour("Speech", new Color(0.0f, 0.0f, 0.0f, 0.6f));
        GC.TextAlign("Speech", TextAlignment.Left, TextAnchor.MiddleLeft);
        GC.SetImageAnchor("Speech", TextAnchor.MiddleCenter);
        GC.SetFont("Speech", font1);
        GC.SetPosition("Speech", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("Speech", new Vector3((0.1f), (0.0f), 0.0f));
        GC.TextShadowActive("Speech", true);
        GC.SetTextOffset("Speech", new Vector2(-0.3f, 0.0f));
        GC.SetScale("Speech", 1.5f, 1.5f, false);

        //  NEXT
        GC.SetTarget("Next", new Vector3((0.45f), (-0.4f), 0.0f));
    }

    void FadeRiderPage()
    {
        NextTapped = false;
        // Only the balloon and Next leave; the rider stays, so NextRiderPage can reuse it.
        // MainTutorial waits for the balloon to reach x 1.0 before showing the next page.
        GC.SetTarget("Speech", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("Next", new Vector3((1.0f), (-0.4f), 0.0f));
    }

    void NextRiderPage(string _speech)
    {
        NextTapped = false;
        // Reuses the existing balloon: swaps its text while it is off screen, then slides it back
        // in.
        GC.SetText("Speech", _speech);
        GC.SetTarget("Speech", new Vector3((0.1f), (0.0f), 0.0f));
        GC.SetTarget("Next", new Vector3((0.45f), (-0.4f), 0.0f));
    }

    void StopRiderPage()
    {
        NextTapped = false;
        // Exiting Rider and Speech lowers the active element count, and MainTutorial waits for
        // that count to return to its baseline before the next screen.
        GC.Exit("Rider");
        GC.Exit("Speech");
    }

    /// <summary>
    /// wearningsuit selects the message: true tells the player the current suit will do, and false
    /// sends them to the Outfit store.
    /// </summary>
    void InitGetSuitScreen(bool wearningsuit)
    {
        NextTapped = false;
        GC.CreateNew("frame");
        GC.UseRealTime("frame", true);
        GC.Activate("frame", true);
        GC.ImageActive("frame", true);
        GC.TextActive("frame", true);
        if (wearningsuit)
        {
            GC.SetText("frame", Language.Translate("Its cold out there.") + "\n" + Language.Translate("So you'll need all the insulation from that suit!"));
        }
        else
        {
            GC.SetText("frame", Language.Translate("Its cold out there.") + "\n" + Language.Translate("You need to be wearing a Wet Suit!") + "\n" + Language.Translate("Use the Outfit store to change!"));
        }
        GC.SetImage("frame", "frame");
        GC.SetTextColour("frame", Color.white);
        GC.SetImageColour("frame", new Color(0.0f, 0.0f, 0.0f, 0.6f));
        GC.TextAlign("frame", TextAlignment.Center, TextAnchor.UpperCenter);
        GC.SetImageAnchor("frame", TextAnchor.MiddleCenter);
        GC.SetFont("frame", font1);
        GC.SetScale("frame", 1.6f, 1.45f);
        GC.SetPosition("frame", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("frame", new Vector3((0.0f), (0.0f), 0.0f));
        GC.TextShadowActive("frame", true);
        GC.SetTextOffset("frame", new Vector2(0.0f, -0.32f));

        GC.CreateNew("chap1");
        GC.UseRealTime("chap1", true);
        GC.Activate("chap1", true);
        GC.ImageActive("chap1", true);
        GC.TextActive("chap1", false);
        // The left image shows the character without a suit and the right image shows them in a
        // wet suit, with the arrow between them.
        if (Sex == 0)
        {
            GC.SetImage("chap1", "womanBikini");
        }
        else
        {
            GC.SetImage("chap1", "manShort");
        }

        GC.SetScale("chap1", 0.8f, 0.8f);
        GC.SetPosition("chap1", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("chap1", new Vector3((-0.2f), (0.0f), 0.0f));
        GC.SetImageLayer("chap1", 1);

        GC.CreateNew("chap2");
        GC.UseRealTime("chap2", true);
        GC.Activate("chap2", true);
        GC.ImageActive("chap2", true);
        GC.TextActive("chap2", false);
        if (Sex == 0)
        {
            GC.SetImage("chap2", "womanWetsuit");
        }
        else
        {
            GC.SetImage("chap2", "manWetsuit");
        }

        GC.SetScale("chap2", 0.8f, 0.8f);
        GC.SetPosition("chap2", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("chap2", new Vector3((0.2f), (0.0f), 0.0f));
        GC.SetImageLayer("chap2", 1);

        GC.CreateNew("arrow");
        GC.UseRealTime("arrow", true);
        GC.Activate("arrow", true);
        GC.ImageActive("arrow", true);
        GC.TextActive("arrow", false);
        GC.SetImage("arrow", "white_arrow_2");

        GC.SetScale("arrow", 1f, 1f);
        GC.SetPosition("arrow", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("arrow", new Vector3((-0.0f), (0.0f), 0.0f));
        GC.SetImageLayer("arrow", 1);

        GC.CreateNew("logo");
        GC.UseRealTime("logo", true);
        GC.Activate("logo", true);
        GC.ImageActive("logo", true);
        GC.TextActive("logo", false);
        GC.SetImage("logo", "surfShop");
        GC.SetScale("logo", 1f, 1f);
        GC.SetPosition("logo", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("logo", new Vector3((-0.35f), (0.3f), 0.0f));
        GC.SetImageLayer("logo", 2);

        // Next slides back in so this screen can be dismissed like a speech page.
        GC.SetTarget("Next", new Vector3((0.45f), (-0.4f), 0.0f));
    }

    void StopGetSuitScreen()
    {
        // Removes the five elements InitGetSuitScreen created and hides Next, letting the active
        // count fall back to MainTutorial's baseline.
        GC.Exit("frame");
        GC.Exit("chap1");
        GC.Exit("chap2");
        GC.Exit("arrow");
        GC.Exit("logo");
        GC.SetTarget("Next", new Vector3((1.0f), (-0.4f), 0.0f));
    }

    void InitGetBoardScreen()
    {
        // Same layout as the suit screen, but with two captioned boards and no arrow or logo.
        NextTapped = false;
        GC.CreateNew("frame");
        GC.UseRealTime("frame", true);
        GC.Activate("frame", true);
        GC.ImageActive("frame", true);
        GC.TextActive("frame", true);
        GC.SetText("frame", Language.Translate("Or..."));
        GC.SetImage("frame", "frame");
        GC.SetTextColour("frame", Color.white);
        GC.SetImageColour("frame", new Color(0.0f, 0.0f, 0.0f, 0.6f));
        GC.TextAlign("frame", TextAlignment.Center, TextAnchor.UpperCenter);
        GC.SetImageAnchor("frame", TextAnchor.MiddleCenter);
        GC.SetFont("frame", font1);
        GC.SetScale("frame", 1.6f, 1.6f);
        GC.SetPosition("frame", new Vector3((1.0f), (0.0f), 0.0f));
        GC.SetTarget("frame", new Vector3((0.0f), (0.0f), 0.0f));
        GC.TextShadowActive("frame", true);
        GC.SetTextOffset("frame", new Vector2(0.0f, 0.0f));

        GC.CreateNew("chap1");
        GC.UseRealTime("chap1", true);
        GC.Activate("chap1", true);
        GC.ImageActive("chap1", true);
        GC.TextActive("chap1", true);
        GC.SetImage("chap1", "shortboard");
        GC.SetScale("chap1", 0.8f, 0.8f);
        GC.SetPosition("chap1", new Vector3((1.0f), (-0.08f), 0.0f));
        GC.SetTarget("chap1", new Vector3((-0.2f), (-0.08f), 0.0f));
        GC.SetImageLayer("chap1", 1);
        GC.SetText("chap1", Language.Translate("Small Waves.") + "\n" + Language.Translate("Use a short board."));
        GC.SetTextColour("chap1", Color.white);
        GC.TextAlign("chap1", TextAlignment.Center, TextAnchor.LowerCenter);
        GC.SetFont("chap1", font1);
        GC.TextShadowActive("chap1", true);
        GC.SetTextOffset("chap1", new Vector2(0.0f, 0.25f));

        GC.CreateNew("chap2");
        GC.UseRealTime("chap2", true);
        GC.Activate("chap2", true);
        GC.ImageActive("chap2", true);
        GC.TextActive("chap2", true);
        GC.SetImage("chap2", "funboard");
        GC.SetScale("chap2", 0.8f, 0.8f);
        GC.SetPosition("chap2", new Vector3((1.0f), (-0.08f), 0.0f));
        GC.SetTarget("chap2", new Vector3((0.2f), (-0.08f), 0.0f));
        GC.SetImageLayer("chap2", 1);
        GC.SetText("chap2", Language.Translate("Big Waves.") + "\n" + Language.Translate("Use a longer board."));
        GC.SetTextColour("chap2", Color.white);
        GC.TextAlign("chap2", TextAlignment.Center, TextAnchor.LowerCenter);
        GC.SetFont("chap2", font1);
        GC.TextShadowActive("chap2", true);
        GC.SetTextOffset("chap2", new Vector2(0.0f, 0.25f));

        GC.SetTarget("Next", new Vector3((0.45f), (-0.4f), 0.0f));
    }

    void StopGetBoardScreen()
    {
        // Removes the three elements of the board screen; Next is only moved off screen, not
        // exited.
        GC.Exit("frame");
        GC.Exit("chap1");
        GC.Exit("chap2");
        GC.SetTarget("Next", new Vector3((1.0f), (-0.4f), 0.0f));
    }

    void RemoveAll()
    {
        GC.ExitAll();
    }

    void UnlockLocal(string n)
    {
        // Loads the full location list first, then unlocks the beach with key n.
        locationManager.FullPopulateLocationsArray();
        locationManager.UnlockLocation(n);

        Location loc = locationManager.GetLocation(n);

        string debugStr = "Unlocked the beach " + loc.locationName + " , " + loc.locationCountry + ".";
    }

    void CalcScore(bool Win)
    {
        MondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);
        // The rate starts at 5% and drops by 0.0003 for each full 1000 points beyond the first
        // 1000. For a score of 5500 the loop runs five times (5500 down to 500), leaving about
        // 0.0485, so a win earns 266 points and a loss, at half rate, 133.
        float modifier = 0.05f;
        for (float tempMod = ui.score.score; tempMod > 1000f && modifier > 0.01f; tempMod -= 1000f, modifier -= 0.0003f)
        {
        }
        // The loop's last step can overshoot below 0.01, which needs a score above about 134000;
        // this clamps the rate to 1%.
        if (modifier < 0.01f)
        {
            modifier = 0.01f;
        }

        if (!Win)
        {
            modifier *= 0.5f;
        }


        float mondo = ui.score.score * modifier;
        // The cast truncates, so fractional points are dropped. The total is saved, while
        // NewMondoPoints keeps only this run's share for the end text.
        MondoPoints = MondoPoints + (int)mondo;
        NewMondoPoints = (int)mondo;
        PlayerPrefs.SetInt("mondoPoints", MondoPoints);

        int newScore = (int)ui.score.score;
        // The score is stored against the location saved in PlayerPrefs, with a fixed default key
        // when none is set.
        string loc = PlayerPrefs.GetString("location", "BurleighHeads");

        locationManager.SetLocationScore(loc, newScore);
        locationManager.SavePrefabInfo();

        Location theLocation = locationManager.GetLocation(loc);

        PlayerPrefs.SetInt("LastScore", newScore);
    }

    private void TouchTapMain(TouchInformation ti)
    {
        // Any tap clears NextTapped first, so only a tap on Next itself leaves it raised.
        NextTapped = false;
        if (GC.IsRegistered("Next"))
        {
            if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y))
            {
                NextTapped = true;
            }
        }
        if (GC.IsRegistered("Skip"))
        {
            // A tap on Skip ends the main tutorial at once through EndMain.
            if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y))
            {
                EndMain();
            }
        }
    }

    private void GamePadListener(GamePadDevice device)
    {
        // A press counts only when LastButtonState holds false for that button, so a button
        // already recorded as down does not fire again.
        if (device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
        {
            NextTapped = true;
        }

        if (device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
        {
            // The handler serves both phases. During the main tutorial B skips it, and on the end
            // screen B asks for a retry, like the Retry button.
            if (MainTutorialFinished)
            {
                GM.tutorialRetry = true;
            }
            else
            {
                EndMain();
            }
        }

        // Called after both checks, so the stored states are used by the next poll and not this
        // one.
        UpdateButtonStates();
    }

    System.Collections.IEnumerator MainTutorial()
    {
        Sex = PlayerPrefs.GetInt("currentCharacter", 0);
        // Screens narrower than 800 pixels use one font pair, and wider screens the other.
        if (Screen.width < 800)
        {
            font1 = ui.TutorialFont;
            font2 = ui.TutorialLargeFont;
        }
        else
        {
            font1 = ui.TutorialFontiPad;
            font2 = ui.TutorialLargeFontiPad;
        }
        yield return new WaitForSeconds(0.1f);
        ui.ActivateUI(false);

        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
        Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
        timeManager.PauseTime(1.0f);

        InitNext();
        InitSkip();

        // Baseline taken after Next and Skip exist. Each screen change below waits until the count
        // drops back to it, so a new screen starts only after the old elements have exited.
        int NumActive = GC.GetNumberActive();

        bool wearingsuit = false;

        int currentSuit = PlayerPrefs.GetInt("currentSuit", 0);

        // For character 0, currentSuit values up to 2 and the value 8 count as a wet suit; for
        // other characters, wearingShorts equal to 0 does.
        if (Sex == 0)
        {
            if (currentSuit <= 2)
            {
                wearingsuit = true;
            }
            if (currentSuit == 8)
            {
                wearingsuit = true;
            }
        }
        else
        {
            int suit = PlayerPrefs.GetInt("wearingShorts", 1);
            if (suit == 0)
            {
                wearingsuit = true;
            }
        }

        // PART 1
        int page = 0;
        // page always equals i, so page 0 builds the rider and balloon and later pages only swap
        // the text. After each tap the balloon slides off, and the loop waits until it is within
        // 0.01 of x 1.0.
        for (int i = 0; i < Page1.Length; ++i)
        {
            if (i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page1[page]));
                ++page;
            }
            else
            {
                NextRiderPage(Language.GetTextAsset(Page1[page]));
                ++page;
            }
            while (NextTapped == false)
            {
                yield return true;
            }
            FadeRiderPage();
            while (GC.PositionAtTarget("Speech", 0.01f) == false)
            {
                yield return true;
            }
        }
        StopRiderPage();
        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        // The suit screen advances on the next press of Next.
        InitGetSuitScreen(wearingsuit);
        while (NextTapped == false)
        {
            yield return true;
        }
        StopGetSuitScreen();

        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        //PART 2
        page = 0;
        // Same page loop as part 1, using Page2.
        for (int i = 0; i < Page2.Length; ++i)
        {
            if (i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page2[page]));
                ++page;
            }
            else
            {
                NextRiderPage(Language.GetTextAsset(Page2[page]));
                ++page;
            }
            while (NextTapped == false)
            {
                yield return true;
            }
            FadeRiderPage();
            while (GC.PositionAtTarget("Speech", 0.01f) == false)
            {
                yield return true;
            }
        }
        StopRiderPage();
        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        // The board screen advances on the next press, like the suit screen.
        InitGetBoardScreen();
        
        while (NextTapped == false)
        {
            yield return true;
        }
        StopGetBoardScreen();

        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        //PART 3
        page = 0;
        // Same page loop again, using Page3.
        for (int i = 0; i < Page3.Length; ++i)
        {
            if (i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page3[page]));
                ++page;
            }
            else
            {
                NextRiderPage(Language.GetTextAsset(Page3[page]));
                ++page;
            }
            while (NextTapped == false)
            {
                yield return true;
            }
            FadeRiderPage();
            while (GC.PositionAtTarget("Speech", 0.01f) == false)
            {
                yield return true;
            }
        }
        StopRiderPage();
        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        // Reaching the end of Page3 closes the tutorial the same way Skip does.
        EndMain();
    }

    private System.Collections.IEnumerator WaitForTricks()
    {
        Debug.Log("WAITING FOR TRICKS");
        ui.HuntingtonSpecialcase = false;

        // Polls every frame until achievements report done, then zeroes the timer so EndTutorial's
        // timer wait ends straight away.
        while (!achievements.CheckAchievementsDone())
        {
            yield return true;
        }

        ui.timer.currentTime = 0.0f;
    }

    private void EndMain()
    {
        // Stopping MainTutorial first keeps it from building further screens when EndMain is
        // triggered by Skip or B partway through.
        StopCoroutine("MainTutorial");
        StopRiderPage();
        // Leaves NextTapped raised; StartRiderPage in EndTutorial clears it before the end screen
        // waits.
        NextTapped = true;
        ui.HuntingtonSpecialcase = false;
        GM.skipPressed = true;
        // Removes every GUI element, including Next and Skip, which EndTutorial creates again.
        RemoveAll();
        // Setting this releases EndTutorial and switches gamepad B to retry.
        MainTutorialFinished = true;
        Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapMain);
        Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
        timeManager.UnpauseTime(1.0f);
        ui.ActivateUI(true);

        // Start Waiting for tricks to be completed
        StartCoroutine("WaitForTricks");

        if(Debug.isDebugBuild)
            Debug.Log("End Main");
    }

    /// <summary>
    /// End-screen counterpart of TouchTapMain. Next still raises NextTapped, but Skip, relabelled
    /// Retry, sets tutorialRetry instead of ending the tutorial.
    /// </summary>
    private void TouchTapEnd(TouchInformation ti)
    {
        NextTapped = false;

        if (GC.IsRegistered("Next"))
        {
            if (GC.CheckForTap("Next", (int)ti.Position.x, (int)ti.Position.y))
            {
                NextTapped = true;

                if (Debug.isDebugBuild)
                    Debug.Log("Next Tapped");
            }
        }
          
        if (GC.IsRegistered("Skip"))
        {
            if (GC.CheckForTap("Skip", (int)ti.Position.x, (int)ti.Position.y))
            {
                GM.tutorialRetry = true;
            }
        }
    }

    System.Collections.IEnumerator EndTutorial()
    {
        bool Win = false;
        // Defaults to the losing speech and is replaced only if achievements are done.
        string EndText = Language.GetTextAsset(LoseSpeech);
        
        while (MainTutorialFinished == false)
        {
            yield return true;
        }
        // Waits out the play timer, checking every 0.1 seconds. WaitForTricks sets the timer to 0
        // once achievements are done, which ends this wait early.
        while (ui.timer.currentTime > 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
        ui.ActivateUI(false);

        // A win unlocks one next beach, chosen by game version, and saves its display name under
        // NextBeach.
        if (achievements.CheckAchievementsDone() == true)
        {
            Win = true;
            
            if (Interface.Version == Interface.GameVersion.VERIZON)
            {
                EndText = Language.GetTextAsset(WinSpeechVE);
            }
            else
            {
                EndText = Language.GetTextAsset(WinSpeech);
            }
            if (Interface.Version == Interface.GameVersion.VERIZON)
            {
                UnlockLocal("LowerTrestles");
                PlayerPrefs.SetString("NextBeach", "Lower Trestles");
            }
            else
            {
                UnlockLocal("FernandoDeNoronha");
                PlayerPrefs.SetString("NextBeach", "Fernando De Noronha");
            }
        }

        // CalcScore runs for both outcomes; a loss earns points at half rate.
        CalcScore(Win);
        string Score = string.Format("{0:0}", (int)ui.score.score);
        string Mondo = string.Format("{0:0}", (int)NewMondoPoints);

        // For a score of 5500 and 266 earned points, the two placeholders become 5500 and 266.
        EndText = EndText.Replace("(SCORE)", Score);
        EndText = EndText.Replace("(MONDO)", Mondo);

        // Uses the end-screen tap handler, while the gamepad handler is shared and now sees
        // MainTutorialFinished set.
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapEnd);
        Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
        timeManager.PauseTime(1.0f);

        // Next and Skip are rebuilt because EndMain removed all elements.
        InitNext();
        InitSkip();


        int page = 0;
        // This also clears the NextTapped that EndMain left raised, so the loop below waits for a
        // real press.
        StartRiderPage(EndText);

        GC.SetText("Skip", Language.Translate("Retry"));
        if (Win)
        {
            GC.SetText("Next", Language.Translate("Next Beach"));
        }
        else
        {
            GC.SetText("Next", Language.Translate("Main Menu"));
        }

        while (!NextTapped)
        {
            yield return true;
        }
        // Flagged as soon as Next is pressed, before the closing animation finishes.
        GM.tutorialComplete = true;
        FadeRiderPage();
        while (GC.PositionAtTarget("Speech", 0.01f) == false)
        {
            yield return true;
        }
        // After the balloon has left, the rider and balloon are exited, input is detached, time is
        // restored and every remaining element is removed.
        StopRiderPage();
        Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapEnd);
        Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
        timeManager.UnpauseTime(1.0f);
        RemoveAll();
    }
}
