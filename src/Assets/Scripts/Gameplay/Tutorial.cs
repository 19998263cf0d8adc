/*
 * Runs the per-beach tutorial and end-of-level results panel for the current level, built from
 * inspector page lists when the stored game type is 0 and the stored location is a known beach.
 * Awake finds the shared managers by tag, lays out the panel for the device class and builds the
 * objective list. Each Update animates the panel and the page, then either waits on the shown
 * objective's buttons or steps through objectives: it checks the active one for completion, or
 * activates the next one and shows its pages. The last objective is the end-game screen, where
 * beach unlocks, the score multiplier and saved results are worked out. A Huntington Beach stage
 * machine, driven by outside calls, flashes the arrow and joysticks in turn.
 */
using System;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
   
    /// <summary>
    /// Portrait of the beach's pro surfer; Update slides it sideways with the panel, and its
    /// texture is loaded once, on the first Update.
    /// </summary>
    public GameObject Chappy;
    /// <summary>
    /// Only one of these two text objects is shown, picked by Mathfx.MachineVersion; both always
    /// get the same text.
    /// </summary>
    public GameObject objectiveText;
    public GameObject objectiveTextiPad;
    public GameObject objectiveTexture;
    public GameObject skipButtonText;
    public GameObject skipButtonTexture;
    public GameObject nextButtonText;
    public GameObject nextButtonTexture;
	public GameObject LeftTexture;
	public GameObject RightTexture;
	protected Player player;
	public Texture LeftNoneFlash;
	public Texture RightNoneFlash;
	/// <summary>
	/// Gamepad button icons, shown only when a controller device is present at Awake.
	/// </summary>
	public GUITexture controllerButtonSkip;
	public GUITexture controllerButtonNext;
	/// <summary>
	/// Set when the tutorial is skipped or ended; never cleared in this class after Awake.
	/// </summary>
	public bool SkipPressed;
	/// <summary>
	/// Joystick textures of the current page, restored on each "on" half of the flash cycle.
	/// </summary>
	public Texture CurrentLeft;
	public Texture CurrentRight;
	
	public float ScoreToPoints = 0.1f;

    public Achievements achievements;
	
	/// <summary>
	/// Indexed by a page's joystick value; index 0 is never read because 0 means no icon.
	/// </summary>
	public Texture[] Joysticks;
    public LocationManager locationManager;
    public BoardManager boardManager;
    public CharacterManager characterManager;

    public UI UIScript;
    /// <summary>
    /// Set by tapping the skip button on the end-game screen; not read in this class.
    /// </summary>
    public bool Retry;
	
	/// <summary>
	/// Text page that slides out and back along x when the page changes.
	/// </summary>
	public Transform page;

    /// <summary>
    /// One page list per beach; SetupLevelTutorials uses one of them to fill the objectives.
    /// </summary>
    public ObjectivePages[] Huntington_TextList;
    public ObjectivePages[] Puerto_TextList;
    public ObjectivePages[] Jeff_TextList;
    public ObjectivePages[] Fern_TextList;
    public ObjectivePages[] Isla_TextList;
    public ObjectivePages[] Burleigh_TextList;
    public ObjectivePages[] Hossegor_TextList;
    public ObjectivePages[] Mundaka_TextList;
    public ObjectivePages[] Tamarindo_TextList;
    public ObjectivePages[] Teahupoo_TextList;
    public ObjectivePages[] Ribeira_TextList;
    /// <summary>
    /// True when the end-game check found the beach's achievements done; it picks the button label
    /// and keeps the full score multiplier.
    /// </summary>
    public bool Win;

    private TimeManager timeManager;
    public AudioSource TutAudioSource;

    /// <summary>
    /// Built by SetupLevelTutorials and only indexed while tutorialComplete is false;
    /// currentObjective is the index being activated, checked or shown.
    /// </summary>
    private Objective[] objectives;
    private int currentObjective;
    /// <summary>
    /// True while the end-game screen is shown; it changes what the next button does.
    /// </summary>
    private bool EndgameTutorial;

    /// <summary>
    /// Starts true in Awake and only becomes false when a beach tutorial is built, so Update skips
    /// all objective logic otherwise.
    /// </summary>
    public bool tutorialComplete;
    /// <summary>
    /// True from DisplayObjective until HideObjective; it routes Update to button handling instead
    /// of objective checks.
    /// </summary>
    private bool displayingObjective;
    public GameManager gamemanager;
	
	/// <summary>
	/// Real-time moment the panel appeared; buttons are ignored until delayTime (1 s) has passed.
	/// </summary>
	private float displayTime;
	private float delayTime = 1f;
	private bool firstTouch;

	/// <summary>
	/// Panel position: 0 is on screen, 1 is hidden; Slide eases toward SlideTarget.
	/// </summary>
	private float Slide;
	private float SlideTarget;
	/// <summary>
	/// Page x offset: 0 is in place, 1 is slid out; PageSlide eases toward PageSlideTarget.
	/// </summary>
	private float PageSlide;
	private float PageSlideTarget;
	/// <summary>
	/// Extra pixels added on every side of the button rectangles when testing touches.
	/// </summary>
	private float buttonBorder = 8;
	
	/// <summary>
	/// MondoPoints is the value counted up on screen, NewMondoPoints the amount earned this level,
	/// CountUp the 0 to 1 progress of that count.
	/// </summary>
	private int MondoPoints;
    private int NewMondoPoints;
    private float CountUp;
    private bool portugalSpecialCaseDone;

	/// <summary>
	/// Real time accumulated to drive the joystick icon flashing.
	/// </summary>
	private float flashCounter;
    /// <summary>
    /// True while the Huntington Beach guided steps are running; HuntingtonTutorialStage tracks
    /// which step.
    /// </summary>
    public bool HuntingtonTutorial=false;
    public int HuntingtonTutorialStage=0;
    public float HuntingtonTutorialEndWaitTimer;
	
	private InputManager input;
	/// <summary>
	/// Touch rectangles, in screen pixels, for the skip button (first set) and the next button
	/// (second set).
	/// </summary>
	float minX, maxX, minY, maxY;
	float minX2, maxX2, minY2, maxY2;


    private WaveGenerator waveGenerator;
    private Arrow arrow;
    private UI ui;
	
    private AudioManager audioManager;
	
	private bool UseGamePad;
	public string tx;
	
	/// <summary>
	/// Plays the button sound at the global volume from the audio manager.
	/// </summary>
	private void PlayBeep()
	{
		TutAudioSource.volume = audioManager.globalVolume;
        TutAudioSource.Play();
	}
 
    /// <summary>
    /// Each tagged object must exist: FindWithTag returns null otherwise and the GetComponent call
    /// that follows throws.
    /// </summary>
    void Awake()
    {
		HuntingtonTutorial = false;
		
		SlideTarget = 1;
		Slide = 1;
		
		GameObject temp;
		temp = GameObject.FindWithTag("InputManager");
        input = (InputManager)temp.GetComponent(typeof(InputManager));
		
        temp = GameObject.FindWithTag("Player");
        player = (Player)temp.GetComponent(typeof(Player));

        temp = GameObject.FindWithTag("GameManager");
        timeManager = (TimeManager)temp.GetComponent(typeof(TimeManager));
        gamemanager = (GameManager)temp.GetComponent(typeof(GameManager));
        audioManager = (AudioManager)temp.GetComponent(typeof(AudioManager));
        boardManager = (BoardManager)temp.GetComponent(typeof(BoardManager));

        temp = GameObject.FindWithTag("WaveGenerator");
        waveGenerator = (WaveGenerator)temp.GetComponent(typeof(WaveGenerator));

        temp = GameObject.FindWithTag("Arrow");
        arrow = (Arrow)temp.GetComponent(typeof(Arrow));

       temp = GameObject.FindWithTag("UI");
       ui = (UI)temp.GetComponent(typeof(UI));

        objectiveText.active = false;
        objectiveTexture.active = false;
        MondoPoints = 0;
        CountUp = 0;
        currentObjective = 0;
        // The default is "no tutorial"; SetupLevelTutorials clears this only for known beaches.
        tutorialComplete = true;
        displayingObjective = false;
        skipButtonText.active = false;
        skipButtonTexture.active = false;
        nextButtonText.active = false;
        nextButtonTexture.active = false;
        EndgameTutorial = false;
        Retry = false;
        portugalSpecialCaseDone = false;
        SkipPressed = false;
        skipButtonText.guiText.material.color = Color.black;
        nextButtonText.guiText.material.color = Color.black;
        locationManager.FullPopulateLocationsArray();

        // Builds the objective list before the layout code below runs.
        SetupLevelTutorials();
		Mathfx.SetupMachine();
		// Version 1 and above uses the larger layout with the iPad text object and 128 px joystick
		// icons; lower versions use 64 px icons and the standard text object.
		if(Mathfx.MachineVersion >= 1)
		{
			// Scales the portrait's authored inset through Mathfx.ScreenX and Mathfx.ScreenY for
			// this machine.
			Rect r = Chappy.guiTexture.pixelInset;
			r.x = Mathfx.ScreenX(r.x);
			r.y = Mathfx.ScreenY(r.y);
			r.width = Mathfx.ScreenX(r.width);
			r.height = Mathfx.ScreenY(r.height);
			Chappy.guiTexture.pixelInset = r;
			r = objectiveTexture.guiTexture.pixelInset;
			r.x = -512;
			r.y = -500;
			r.width = 1024;
			r.height = 500;
			objectiveTexture.guiTexture.pixelInset = r;
			skipButtonText.transform.localPosition = new Vector3(0.935f, 0.499f, 9);
			skipButtonTexture.transform.localPosition = new Vector3(0.86f, 0.47f, 8);
			skipButtonTexture.guiTexture.pixelInset = new Rect (0, 0, 160, 48);

			nextButtonText.transform.localPosition = new Vector3(0.95f, 0.03f, 9);
			nextButtonTexture.transform.localPosition = new Vector3(0.86f, 0, 8);
			nextButtonTexture.guiTexture.pixelInset = new Rect (0, 0, 160, 48);
			
			LeftTexture.guiTexture.pixelInset = new Rect(0, 0, 128, 128);
			RightTexture.guiTexture.pixelInset = new Rect(0, 0, 128, 128);
			LeftTexture.transform.localPosition = new Vector3(0.34f, 0.05f, 7);
			RightTexture.transform.localPosition = new Vector3(0.5f, 0.05f, 7);
			objectiveText.active = false;
			objectiveTextiPad.active = true;
		}
		else
		{
			nextButtonText.transform.localPosition = new Vector3(0.915f, 0.05f, 9);
			nextButtonTexture.transform.localPosition = new Vector3(0.8f, 0, 8);
			
			skipButtonText.transform.localPosition = new Vector3(0.915f, 0.5f, 9);
			skipButtonTexture.transform.localPosition = new Vector3(0.8f, 0.45f, 8);
			LeftTexture.guiTexture.pixelInset = new Rect(0, 0, 64, 64);
			RightTexture.guiTexture.pixelInset = new Rect(0, 0, 64, 64);
			LeftTexture.transform.localPosition = new Vector3(0.34f, 0.05f, 7);
			RightTexture.transform.localPosition = new Vector3(0.5f, 0.05f, 7);
			objectiveText.active = true;
			objectiveTextiPad.active = false;
		}
		
		// The skip button maps to gamepad B and next to A; the icons are offset 85 px inside their
		// buttons and sized by Resolution.Scale.
		if(GamePadController.Instance.CurrentDevice != null)
		{
			UseGamePad = true;
			controllerButtonSkip.gameObject.active = true;
			controllerButtonNext.gameObject.active = true;
			
			controllerButtonSkip.texture = GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B);
			controllerButtonNext.texture = GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A);
		
			controllerButtonSkip.pixelInset = new Rect(85, 0, 75*Resolution.Scale, 75*Resolution.Scale);
			controllerButtonNext.pixelInset = new Rect(85, 0, 75*Resolution.Scale, 75*Resolution.Scale);
		}
		
		// Taken after the layout above so the rectangles match the final button positions; the
		// border makes each hit area 16 px wider and taller than the drawn button.
		Rect r2 = skipButtonTexture.guiTexture.GetScreenRect();
		minX = r2.xMin - buttonBorder;
		maxX = r2.xMax + buttonBorder;
		minY = r2.yMin - buttonBorder;
		maxY = r2.yMax + buttonBorder;
		
		Rect r3 = nextButtonTexture.guiTexture.GetScreenRect();
		minX2 = r3.xMin - buttonBorder;
		maxX2 = r3.xMax + buttonBorder;
		minY2 = r3.yMin - buttonBorder;
		maxY2 = r3.yMax + buttonBorder;
		
		Win = false;
    }

    public bool wasPressedA, wasPressedB, shouldSimulateA, shouldSimulateB;

    /// <summary>
    /// Uses real delta time for all animation, so it keeps running while the time manager has game
    /// time paused behind the panel.
    /// </summary>
    void Update()
    {
		if(PlayerPrefs.GetInt("GameType", 1) == 0)
		{
			string s = PlayerPrefs.GetString("location", "BurleighHeads");
		}
		
		// Runs once, on the first Update, loading the portrait named by the environment's star
		// name from the folder for this machine version.
		if (FirstTime)
		{
	    	string creatureName = gamemanager.environment.BeachStarName;
			Texture tex;
			if(Mathfx.MachineVersion == 0)
			{
				 tex = (Texture2D)CKResources.Load("pro surfers/" + creatureName);
			}
			else
			{
				tex = (Texture2D)CKResources.Load("pro surfers ipad/" + creatureName);
			}
        	Chappy.guiTexture.texture = tex;
        	FirstTime = false;
		}
		
		// Frame number t rises 8 times per second, so each texture shows for 0.125 s and the icons
		// blink 4 times a second.
		flashCounter = flashCounter + timeManager.realDeltaTime;
		int t = (int) (flashCounter*8);
		if((t & 1) == 0)
		{
			if (LeftTexture.active)
				LeftTexture.guiTexture.texture = CurrentLeft;
			if (RightTexture.active)
				RightTexture.guiTexture.texture = CurrentRight;
		}
		else
		{
			if (LeftTexture.active)
				LeftTexture.guiTexture.texture = LeftNoneFlash;
			if (RightTexture.active)
				RightTexture.guiTexture.texture = RightNoneFlash;
		}
		
		skipButtonText.guiText.material.color = Color.black;
		// Eases at rate 3 per second of real time; for example, at 60 fps each frame closes about
		// 5% of the remaining gap.
		PageSlide = Mathf.Lerp(PageSlide, PageSlideTarget, timeManager.realDeltaTime*3);
		Vector3 page_local = page.localPosition;
		page_local.x = PageSlide;
		page.localPosition = page_local;
		
		Slide = Mathf.Lerp(Slide, SlideTarget, timeManager.realDeltaTime*3);

		Vector3 local = transform.localPosition;
		local.y = -Slide;
		transform.localPosition = local;

		// Once the page is nearly slid out, the new text is set and the page slides back, so the
		// text change is hidden mid-slide.
		if((PageSlideTarget == 1) && (PageSlide > 0.9f))
		{
			SetText();
			PageSlideTarget = 0;
			if(Debug.isDebugBuild)
			{
				Debug.Log ("Set Text");
			}
		}

		// At Slide 1 the portrait sits at x -1.5, off screen; at Slide 0 it sits at 0.5.
		Vector3 pos = Chappy.transform.localPosition;
		pos.x = 0.5f - (Slide*2);
		Chappy.transform.localPosition = pos;

		
        if (!tutorialComplete)
        {
            //Display Tutorial
            if (displayingObjective)
            {
                // The end-game screen rewrites its text every frame so the points can count up.
                if (objectives[currentObjective].IsEndGameScreen())
                {
                    DoEndGameScreen();

                    skipButtonText.guiText.text = "Retry";
					if(Win)
						nextButtonText.guiText.text = "Next Beach";
					else
						nextButtonText.guiText.text = "Main Menu";
                    EndgameTutorial = true;
                }
                else
                {
                    skipButtonText.guiText.text = "Skip Tutorial";
                    EndgameTutorial = false;
                    if (objectives[currentObjective].LastPage())
                    {
                        nextButtonText.guiText.text = "Surf";
                    }
                    else
                    {
                        nextButtonText.guiText.text = "Next Page";
                    }
                }
                
                // The one-second delay stops a touch that was already held from pressing a button
                // the moment the panel appears.
                if (displayTime + delayTime < Time.realtimeSinceStartup)
                {
                    CheckTouch();
                }
            }
            else
            {
                if (objectives[currentObjective].isActive)
                {
                    // The right arrow key forces the active objective to complete.
                    if ((objectives[currentObjective].CheckComplete() || Input.GetKeyDown(KeyCode.RightArrow)))
                    {
						if(Debug.isDebugBuild)
						{
							Debug.Log ("Next");
						}
                        objectives[currentObjective].OnComplete();
                        currentObjective++;
                        // Running past the last objective ends the tutorial.
                        if (currentObjective >= objectives.Length)
                        {
                            EndTutorial();
                        }
                    }

                }
                else
                {
                    // An objective is activated only once its own condition holds; activation
                    // always leads straight to showing its pages.
                    if (objectives[currentObjective].CheckActivate())
                    {
                        objectives[currentObjective].OnActivate();
                        objectives[currentObjective].isActive = true;

                        // Runs before the points are worked out, so Win and any score bonus from
                        // the end-game check count toward them.
                        CheckBeachs();
                        if (objectives[currentObjective].IsEndGameScreen())
                        {
                            int mondo = PlayerPrefs.GetInt("mondoPoints", 0);
                            float multi = 0.05f;

                            // The multiplier starts at 0.05 and drops 0.0003 for each full 1000
                            // above 1000, with a floor of 0.01. For example, a score of 5000 loops
                            // four times, giving 0.0488 and about 244 points. The floor is reached
                            // once the score passes roughly 134,000.
                            for (float d = ui.score.score; d > 1000.0f && multi > 0.01f; d -= 1000.0f, multi -= 0.0003f)
                            {
                            }
                            if (multi < 0.01f)
                                multi = 0.01f;
                            // For example, a lost level at 5000 points gets 0.0244, about 122
                            // points.
                            if (!Win)
                                multi *= 0.5f;// Reduce multi if they did not complete the level
                            float mondoTotal = ui.score.score * multi;
                            mondo += (int)mondoTotal;
                            NewMondoPoints = (int)mondoTotal;
                            // Adds the earned points to the saved total, then saves this score as
                            // the location score and as LastScore.
                            PlayerPrefs.SetInt("mondoPoints", mondo);
                            int i = (int)ui.score.score;
                            String name = PlayerPrefs.GetString("location", "BurleighHeads");
                            locationManager.SetLocationScore(name, i);
                            locationManager.SavePrefabInfo();

                            Location loc = locationManager.GetLocation(name);
                       
                            PlayerPrefs.SetInt("LastScore", i);

                        }

                        DisplayObjective();
                    }
                }
            }


        }
    }

    /// <summary>
    /// Copies the current page of the current objective into both text objects and picks joystick
    /// icons; a joystick value of 0 hides that icon.
    /// </summary>
    void SetText()
    {
		tx = objectives[currentObjective].GetText().text;
        objectiveText.guiText.text = objectives[currentObjective].GetText().text;
        objectiveTextiPad.guiText.text = objectives[currentObjective].GetText().text;
		
		int left = objectives[currentObjective].GetJoyLeft();
		int right = objectives[currentObjective].GetJoyRight();
		
		if(left != 0)
		{
			LeftTexture.guiTexture.texture = Joysticks[left];
			LeftTexture.active = true;
			CurrentLeft = LeftTexture.guiTexture.texture;
		}
		else
		{
			LeftTexture.active = false;
		}
		
		if(right != 0)
		{
			RightTexture.guiTexture.texture = Joysticks[right];
			RightTexture.active = true;
			CurrentRight = RightTexture.guiTexture.texture;
		}
		else
		{
			RightTexture.active = false;
		}
    }
    /// <summary>
    /// Pauses game time, shows the panel and buttons, hides the game UI and sets the panel to slide
    /// in; displayTime starts the one-second input delay.
    /// </summary>
    void DisplayObjective()
    {
		displayingObjective = true;
		timeManager.PauseTime(1.0f);
		SetText();
        objectiveTexture.active = true;
        skipButtonText.active = true;
        skipButtonTexture.active = true;
        nextButtonText.active = true;
        nextButtonTexture.active = true;
		UIScript.ActivateUI(false);
		
		displayTime = Time.realtimeSinceStartup;
		firstTouch = false;
        Chappy.active = true;

		if(Mathfx.MachineVersion >= 1)
		{
			objectiveText.active = false;
			objectiveTextiPad.active = true;
		}
		else
		{
			objectiveText.active = true;
			objectiveTextiPad.active = false;
		}
		SlideTarget = 0;
    }

    /// <summary>
    /// Called each frame while the end-game screen shows. CountUp reaches 1 after one second of
    /// real time, counting the shown points from 0 up to NewMondoPoints.
    /// </summary>
    void DoEndGameScreen()
    {
        CountUp = CountUp + timeManager.realDeltaTime;
        CountUp = Mathf.Clamp01(CountUp);
        
        string str = objectives[currentObjective].GetText().text;
        string StrScore = String.Format("{0:0}", (int)ui.score.score);
        string StrMondo = String.Format("{0:0}", MondoPoints);
        // "(SCORE)" and "(MONDO)" in the page text are replaced with the current score and the
        // counted points.
        str = str.Replace("(SCORE)", StrScore);
        str = str.Replace("(MONDO)", StrMondo);
        objectiveText.guiText.text = str;
        objectiveTextiPad.guiText.text = str;

        // Updated after the text is built, so the shown number is one frame behind this value.
        MondoPoints = (int) Mathf.Lerp(0, NewMondoPoints, CountUp);
    }
    /// <summary>
    /// Resumes game time and slides the panel out without changing currentObjective; the
    /// objective's own completion check then moves the list on.
    /// </summary>
    void HideObjective()
    {
		if(Debug.isDebugBuild)
		{
			Debug.Log ("HideObjective Called");
		}
         timeManager.UnpauseTime(1.0f);
        displayingObjective = false;
		SlideTarget = 1;
		UIScript.ActivateUI(true);
    }
    /// <summary>
    /// Starts the page slide only if the objective had another page; the new text is set by Update
    /// once the slide passes 0.9.
    /// </summary>
    void NextPage()
    {
		if(Debug.isDebugBuild)
		{
			Debug.Log ("NextPage Called");
		}
		if (objectives[currentObjective].NextPage())
		{
			PageSlideTarget = 1;	
		}
    }

    /// <summary>
    /// Jumps to the final objective, the end-game screen, so skipping passes over every objective
    /// in between.
    /// </summary>
    void LastPage()
    {
        currentObjective = objectives.Length - 1;
    }

    /// <summary>
    /// Copies every page's text and joystick values from page list entry i into objective i; the
    /// list must have an entry at index i.
    /// </summary>
    void FillObjective(ObjectivePages[] dat, int i)
    {
        objectives[i].Initialise(dat[i].objectivePage.Length);
        for (int pp = 0; pp < dat[i].objectivePage.Length; pp++)
        {
            objectives[i].SetPage(pp, dat[i].objectivePage[pp].objectiveText);
			objectives[i].SetJoy(pp, dat[i].objectivePage[pp].leftstick, dat[i].objectivePage[pp].rightstick);
        }
    }

    /// <summary>
    /// Hides every tutorial element, marks the tutorial done here and in the game manager, then
    /// starts the waves and points the arrow at the wave peak.
    /// </summary>
    void EndTutorial()
    {
        objectiveTexture.active = false;
        skipButtonText.active = false;
        skipButtonTexture.active = false;
        nextButtonText.active = false;
        nextButtonTexture.active = false;
        LeftTexture.active = false;
        RightTexture.active = false;
        Chappy.active = false;
        objectiveText.active = false;
		objectiveTextiPad.active = false;
		UIScript.ActivateUI(true);

        tutorialComplete = true;
        gamemanager.tutorialComplete = true;
       	SkipPressed = true;

        currentObjective = 0;
        waveGenerator.spawningWaves = true;
        arrow.targetPoint = waveGenerator.wavePeak;
    }
	
	bool FirstTime = true;

	/// <summary>
	/// Checks every touch that has not ended or been cancelled against both button rectangles. A
	/// touch held across frames is tested again on each frame.
	/// </summary>
	void CheckTouch()
	{
		if(Input.touchCount == 0)
		{
			firstTouch = false;
		}
		for (int j=0; j < Input.touchCount; ++j)
		{
			Touch touch = Input.GetTouch(j);
			if((touch.phase != TouchPhase.Ended) && (touch.phase != TouchPhase.Canceled))
			{
				if((touch.position.x > minX) && (touch.position.x < maxX))
				if((touch.position.y > minY) && (touch.position.y < maxY))
				{
					// On the end-game screen the skip button is the "Retry" button and only sets
					// the flag.
					if(objectives[currentObjective].IsEndGameScreen())
					{
						if(Debug.isDebugBuild)
						{
							Debug.Log ("Tap retry!");
						}
				         Retry = true;
					}
					else
					{
						// Skipping during the Huntington Beach steps turns off their flashing and
						// restarts the level timer.
						if(HuntingtonTutorial)
						{
							arrow.FlashArrow = false;
							UIScript.timer.StopTime = false;
							UIScript.joystickLeft.FlashArrow = false;
							UIScript.joystickRight.FlashArrow = false;
						   HuntingtonTutorial = false;
						}
						if(!objectives[currentObjective].IsEndGameScreen())
						{
							PlayBeep();
						}
			            // Jumping to the last objective before hiding means the end-game objective
			            // is the next one to activate.
			            LastPage();
			            HideObjective();
				        SkipPressed = true;
					}
					        
				}
				if((touch.position.x > minX2) && (touch.position.x < maxX2))
				if((touch.position.y > minY2) && (touch.position.y < maxY2))
		       	{
					// Ignores the next button until the page slide has settled to within 0.1 of
					// its target, so one press cannot start a second page change mid-slide.
					float d = Mathf.Abs(PageSlideTarget - PageSlide);
					if(d < 0.1f)
					{
						if(!objectives[currentObjective].IsEndGameScreen())
						{
							PlayBeep();
						}
						firstTouch = true;
						// On the last page the panel closes; otherwise the page turns; on the
						// end-game screen the tutorial ends unless the Teahupoo case adds pages
						// first.
						if (objectives[currentObjective].LastPage())
			            {
							HideObjective();
			            }
			            else if (!EndgameTutorial)
			            {
			                NextPage();
			            }
						else if(!CheckPortugalSpecialCheck())
						{
							EndTutorial();
						}
					}
				}
			}
		}
		
		// Editor-only keys: Space closes the panel, the left arrow turns the page or ends the
		// end-game screen, and E ends the tutorial.
		if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                HideObjective();
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (!EndgameTutorial)
                {
					NextPage();
                }
                else
                {
                    EndTutorial();
                }
            }
			if (Input.GetKeyDown(KeyCode.E))
            {
					EndTutorial();
			}
        }
	}
	
	/// <summary>
	/// Only game type 0 gets a tutorial. The chosen beach list sets the array size, but only the
	/// first two objectives are filled (three for Huntington Beach), so that list needs at least
	/// that many entries.
	/// </summary>
	void SetupLevelTutorials()
	{
		string str = PlayerPrefs.GetString("location", "BurleighHeads");
		int c = 0;
		

		// Any other game type uses a name that matches no beach, so the default branch runs.
		if(PlayerPrefs.GetInt("GameType", 1) != 0)
		{
			str = "x";
		}
		
		
		switch (str)
		{
            // Huntington Beach adds a timed objective between the first and the end-game one, and
            // it starts the guided steps with the level timer stopped.
            case "HuntingtonBeach":
	                ObjectivePages[] daataaa = Huntington_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
					objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
					objectives[c] = new ObjectiveWaitSeconds();
	                FillObjective(daataaa, c++);
	                
					objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
				
					UIScript.timer.StopTime = true;
				 	HuntingtonTutorial = true;
					HuntingtonTutorialStage = 0;
	                break;
        case "PuertoEscondido":
			        daataaa = Puerto_TextList;
					tutorialComplete = false;
	            	objectives = new Objective[daataaa.Length];
	            		
	                objectives[c] = new ObjectiveDone();
                	FillObjective(daataaa, c++);
	            	
		            objectives[c] = new ObjectiveDoneWinLose();
	              	FillObjective(daataaa, c++);
	                break;
			case "JBay":
	                daataaa = Jeff_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "FernandoDeNoronha":
	                daataaa = Fern_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "IslaEnsenada":
	                daataaa = Isla_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "BurleighHeads":
	                daataaa = Burleigh_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "Hossegor":
	                daataaa = Hossegor_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "Mundaka":
	                daataaa = Mundaka_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "Tamarindo":
	                daataaa = Tamarindo_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "Teahupoo":
	                daataaa = Teahupoo_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
			case "RibeiraIlhas":
	                daataaa = Ribeira_TextList;
					tutorialComplete = false;
	                objectives = new Objective[daataaa.Length];
	                
		            objectives[c] = new ObjectiveDone();
	                FillObjective(daataaa, c++);
	                
		            objectives[c] = new ObjectiveDoneWinLose();
	                FillObjective(daataaa, c++);
	                break;
            // The single entry stays null; it is never read because tutorialComplete stays true.
            default:
                objectives = new Objective[1];
                break;
			}

	}
	
	/// <summary>
	/// Refreshes the location list, then unlocks the named location.
	/// </summary>
	void UnlockLocal(string n)
	{
		locationManager.FullPopulateLocationsArray();

            locationManager.UnlockLocation(n);
		Location loc = locationManager.GetLocation(n);

		String string123 = "Unlocked the beach " + loc.locationName + " , " + loc.locationCountry + ".";
	}
	/// <summary>
	/// Sets Win and the reward for the stored beach. When its achievements are not done, the
	/// activating objective moves to its next page; when they are done, the next beach is unlocked
	/// and its display name saved as NextBeach, with some beaches also unlocking gear.
	/// </summary>
	void CheckBeachs()
	{
		string str = PlayerPrefs.GetString("location", "BurleighHeads");
		Win = false;
		Debug.Log ("Check Beachs");
		switch (str)
		{
            case "HuntingtonBeach":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
	                	
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("PuertoEscondido");
						PlayerPrefs.SetString("NextBeach", "Puerto Escondido");

					}
	                break;
        case "PuertoEscondido":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("JBay");
						PlayerPrefs.SetString("NextBeach", "Jeffreys Bay");
					}
	                break;
			case "JBay":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("FernandoDeNoronha");
						PlayerPrefs.SetString("NextBeach", "Fernando De Noronha");
					}
	                break;
			case "FernandoDeNoronha":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("IslaEnsenada");
						PlayerPrefs.SetString("NextBeach", "Isla Ensenada");
						// Clothing is unlocked on fixed character slots, 0 and 1, of the character
						// manager.
						Character p = characterManager.characters[0];
						p.UnlockSuit(4);
						p = characterManager.characters[1];
						p.UnlockShorts(3);
					}
	                break;
			case "IslaEnsenada":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("BurleighHeads");
						PlayerPrefs.SetString("NextBeach", "Burleigh Heads");
						boardManager.UnlockBoard("Shortboard");
					}
	                break;
			case "BurleighHeads":
					Debug.Log ("HEREEEEEEEEEEEEEE");
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
		                objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("Hossegor");
						PlayerPrefs.SetString("NextBeach", "Hossegor");
						Character p = characterManager.characters[1];
						p.UnlockSuit(2);
					}
	                break;
			case "Hossegor":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("Mundaka");
						PlayerPrefs.SetString("NextBeach", "Mundaka");
						boardManager.UnlockBoard("SemiGun");
					}
	                break;
			case "Mundaka":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("Tamarindo");
						PlayerPrefs.SetString("NextBeach", "Tamarindo");
					}
	                break;
			case "Tamarindo":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("Teahupoo");
						PlayerPrefs.SetString("NextBeach", "Teahupoo");
						Character p = characterManager.characters[1];
						p.UnlockShirt(4);
					}
	                break;
			case "Teahupoo":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// YES
						UnlockLocal("RibeiraIlhas");
						PlayerPrefs.SetString("NextBeach", "Ribeira Ilhas");
						Character p = characterManager.characters[1];
						p.UnlockShirt(5);
					}
	                break;
			case "RibeiraIlhas":
					if(!achievements.CheckAchievementsDone())
					{
						// NOT YET
	                	objectives[currentObjective].NextPage();
					}
					else
					{
						Win = true;
						// The last beach adds a 50000 score bonus, which the points calculation
						// then includes.
						ui.score.score = ui.score.score + 50000;
					}
					// Saved whether or not the achievements are done, since no beach follows this
					// one.
					PlayerPrefs.SetString("NextBeach", "Any");
	                break;
		}
	}
	
	
	/// <summary>
	/// Returns true only on the first end-game next press at Teahupoo with achievements done; it
	/// moves two pages on, so that press shows more pages instead of ending the tutorial. Later
	/// presses return false and end it.
	/// </summary>
	bool CheckPortugalSpecialCheck()
	{
		string str = PlayerPrefs.GetString("location", "BurleighHeads");
		if(str == "Teahupoo")
		{
			if(!achievements.CheckAchievementsDone())
			{
				// NOT YET
				return false; 
            	
			}
			else
			if(!portugalSpecialCaseDone)
			{
				portugalSpecialCaseDone = true;
				// Both calls advance the objective's page, but they share one slide, so the text
				// shown is the page two ahead.
				NextPage();
				
				NextPage();
				return true;
			}
			else
			{
				return false; 
			}
		}
		return false; 
	}

    /// <summary>
    /// Moves the Huntington steps from the arrow stage to the joystick stage, swapping which
    /// control flashes.
    /// </summary>
    public void ArrowPressed()
    {
        if (HuntingtonTutorialStage == 1)
        {
			HuntingtonTutorialStage = 2;
			arrow.FlashArrow = false;
			UIScript.joystickLeft.FlashArrow = true;
			UIScript.joystickRight.FlashArrow = true;
            
        }
    }

    public bool HuntingtonSpecialcase()
    {
        return HuntingtonTutorial;
    }

    /// <summary>
    /// Calls ArrowPressed first, so an aerial done at stage 1 passes through stage 2 into stage 3.
    /// It then starts a two-second wait and stops the joystick flashing.
    /// </summary>
    public void DoneAerial()
    {
		ArrowPressed();  
        if (HuntingtonTutorialStage == 2)
        {
            HuntingtonTutorialStage = 3;
			HuntingtonTutorialEndWaitTimer = 2;
			UIScript.joystickLeft.FlashArrow = false;
			UIScript.joystickRight.FlashArrow = false;
        }
    }

    /// <summary>
    /// Advances the Huntington steps only when called. Stage 0 starts the arrow flashing once the
    /// second objective is current; stages 1 and 2 wait for ArrowPressed and DoneAerial.
    /// </summary>
    public void HuntingtonTutorialSpecialCase()
    {
        switch (HuntingtonTutorialStage)
        {
            case 0:
                {
					if(currentObjective == 1)
					{
                    	HuntingtonTutorialStage = 1;
						arrow.FlashArrow = true;
					}
                }
                break;
            case 1:
                {
                  
                }
                break;
            case 2:
                {
                }
                break;
            case 3:
                {
                    // Stage 3 counts down scaled game time. Once the wait is over and the player
                    // is paddling, sitting or lying down, the steps end and the level timer runs
                    // again.
                    HuntingtonTutorialEndWaitTimer -= Time.deltaTime;
                    if(player.GetState() == EPlayerState.E_PS_PADDLE ||
                        player.GetState() == EPlayerState.E_PS_SIT ||
                        player.GetState() == EPlayerState.E_PS_LIE_DOWN)
                    {
                        if (HuntingtonTutorialEndWaitTimer < 0)
                        {
                            HuntingtonTutorialStage = 4;
                            HuntingtonTutorial = false;
							arrow.FlashArrow = false;
							UIScript.timer.StopTime = false;
                        }
                    }
                }
                break;

        }

    }
}
