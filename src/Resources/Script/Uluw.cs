/*
 * Runs an in-game tutorial built from text pages, illustrated instruction screens and short
 * practice runs, then shows a win or lose summary with the score. Start sets up the current
 * location's three trick slots and launches two coroutines. MainTutorial steps through Page1 to
 * Page5 and the trick practices. EndTutorial waits for that to finish and for the timer to run
 * down, then scores the run. Screens are named elements built through GC, and each Init method is
 * paired with a Stop method that exits the same names. Touch and gamepad handlers, registered
 * through Messenger, reach the coroutines only through the NextTapped flag, the skip path into
 * EndMain and flags on GM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// All behaviour starts in Unity's Start and the two coroutines it launches; the input handlers and
/// page helpers are only reached from those coroutines or from Messenger callbacks they register.
/// </summary>
public class Uluw : ControllableGenericBase 
{
    /// <summary>
    /// Every element is addressed by string name, and names such as Title, bar and iphone are
    /// reused across screens, so each Stop method exits its names before the next Init method
    /// creates them again.
    /// </summary>
    public GuiController GC;
    /// <summary>
    /// Text pages for the first phase, shown one per Next press; entry 0 opens the rider page and
    /// later entries only replace its text.
    /// </summary>
    public TextAsset[] Page1;
    /// <summary>
    /// Page2 and Page3 come before and after the energy bar screen, Page4 comes before the Floater
    /// 360 screens, and Page5 is the closing group whose last page relabels Next.
    /// </summary>
    public TextAsset[] Page2;
	public TextAsset[] Page3;
    public TextAsset[] Page4;
    public TextAsset[] Page5;
    /// <summary>
    /// Summary texts for EndTutorial; any (SCORE) and (MONDO) tokens in them are replaced with this
    /// run's score and awarded points.
    /// </summary>
    public TextAsset WinSpeech;
    public TextAsset LoseSpeech;
    /// <summary>
    /// Body text font, with font2 used for titles; MainTutorial replaces both from ui by screen
    /// width before any element is built.
    /// </summary>
    public Font font1;
    public Font font2;
    private bool InitDone;
    /// <summary>
    /// Handshake between input and coroutines: the tap and gamepad handlers set it, every page and
    /// screen method clears it, and the coroutines loop one frame at a time until it is set.
    /// </summary>
    private bool NextTapped;
	/// <summary>
	/// Gate for EndTutorial's first wait; set by every EndMain call.
	/// </summary>
	private bool MainTutorialFinished;
	/// <summary>
	/// Running total loaded from and saved to the PlayerPrefs key mondoPoints in CalcScore;
	/// NewMondoPoints holds only this run's award for the summary text.
	/// </summary>
	private int MondoPoints;
	private int NewMondoPoints;
	/// <summary>
	/// Set by TrickDone when the matching trick is reported; each practice phase clears its own
	/// flag before handing control back and waits for it.
	/// </summary>
	private bool BarrelDone;
	private bool KerruptDone;
	private bool SixtyDone;
	
	/// <summary>
	/// Components of the tagged GameManager and UI objects, looked up once in Start; later methods
	/// use them without null checks.
	/// </summary>
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	private GameManager GM;


    /// <summary>
    /// Unity Start
    /// </summary>
    private void Start()
    {
        // Cleared before the coroutines start, so EndTutorial waits for the first EndMain call.
        MainTutorialFinished = false;
        // The local variable has the same name as the GameManager type, so global:: is needed
        // below to reach the class; the casts fetch components from this one tagged object.
        GameObject GameManager = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)GameManager.GetComponent(typeof(TimeManager));
		achievements = (Achievements)GameManager.GetComponent(typeof(Achievements));
		locationManager = (LocationManager)GameManager.GetComponent(typeof(LocationManager));
		GM = (global::GameManager)GameManager.GetComponent(typeof(global::GameManager));
		
		GameObject UIObj = GameObject.FindWithTag("UI");
		ui = (UI)UIObj.GetComponent(typeof(UI));
		
		// The locations array is filled before the lookup so GetLocation can find the current
		// beach.
		locationManager.FullPopulateLocationsArray();
        // The current beach comes from PlayerPrefs, falling back to BurleighHeads when the key is
        // unset.
        string tmpLocName = PlayerPrefs.GetString("location", "BurleighHeads");
        Location tmpLoc = locationManager.GetLocation(tmpLocName);
        // Overwrites the first three trick slots of that location so they ask for one Tube Riding,
        // one Kerrupt Flip and one Floater 360, the same three tricks the practice phases wait
        // for; the location needs at least three slots.
        tmpLoc.LocationTricks[0]._num = 1;
        tmpLoc.LocationTricks[0]._trick = LocationTrick.TricksNum.TubeRiding;
        tmpLoc.LocationTricks[1]._num = 1;
        tmpLoc.LocationTricks[1]._trick = LocationTrick.TricksNum.KerruptFlip;
        tmpLoc.LocationTricks[2]._num = 1;
        tmpLoc.LocationTricks[2]._trick = LocationTrick.TricksNum.Floater360;
        
		// Both coroutines are started by name, which lets the skip handlers stop MainTutorial with
		// StopCoroutine("MainTutorial"). EndTutorial runs alongside from the start and idles until
		// MainTutorialFinished is set.
		StartCoroutine("MainTutorial");
        StartCoroutine("EndTutorial");
		
		// Both buttons start marked as down, and the gamepad listeners act only when the stored
		// value is false, so A and B are ignored until that stored state changes.
		LastButtonState = new Dictionary<GamePadButton, bool>() {
			{ GamePadButton.Button_A, true },
			{ GamePadButton.Button_B, true }
		};
		FInit();
  
    }   
      
    /// <summary>
    /// Unity Update
    /// </summary>
    private void Update()
    {
        // Runs its branch once; after the first frame Update does nothing.
        if (!InitDone)
        {
            
            InitDone = true;
        }
    }


    /// <summary>
    /// Init textures
    /// </summary>
    private void InitSkip()
    {
        // Scales the bar image to screen height with 720 pixels as the reference: at 1080 pixels
        // high UIRes is 1.5, so a 200 by 50 image becomes 300 by 75.
        float UIRes = (float)Screen.height / 720.0f;
        // Skip text
        GC.CreateNew("Skip");
        // Every element in this class is set to real time; the tutorial calls
        // timeManager.PauseTime while these elements are on screen.
        GC.UseRealTime("Skip" , true);
        GC.Activate("Skip" , true);
        GC.ImageActive("Skip" , true);
        GC.TextActive("Skip" , true);
        GC.SetText("Skip", Language.Translate("Skip"));
        GC.SetImage("Skip" , "whitebar");
        Vector2 Base = GC.GetImagePixelWH("Skip");
        GC.SetImagePixelWH("Skip", Base.x * UIRes, Base.y * UIRes);
        GC.SetTextColour("Skip" , Color.black);
        GC.SetImageColour("Skip" , Color.white);
        GC.TextAlign("Skip" , TextAlignment.Center , TextAnchor.MiddleLeft);
        GC.SetImageAnchor("Skip" , TextAnchor.MiddleCenter);
        GC.SetTextOffset("Skip", new Vector2(-0.1f , 0.0f));
        GC.SetFont("Skip", font1);
        // Starts off the right edge at x 1.0 and slides to x 0.43; Skip sits at y 0.4, above the
        // centre, and Next sits at y -0.4.
        GC.SetPosition("Skip", new Vector3(1.0f,0.4f,0));
        GC.SetTarget("Skip", new Vector3(0.43f,0.4f,0));
		// The button prompt texture is attached only when a gamepad device is present; without one
		// the bar shows just its label.
		if(GamePadController.Instance.CurrentDevice != null){
			GC.SetControllerButtonTexture("Skip", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
		}
    }
    /// <summary>
    /// Init textures
    /// </summary>
    private void InitNext()
    {
        float UIRes = (float)Screen.height / 720.0f;
        // Next text
        GC.CreateNew("Next");
        GC.UseRealTime("Next" , true);
        GC.Activate("Next" , true);
        GC.ImageActive("Next" , true);
        GC.TextActive("Next" , true);
        GC.SetText("Next", Language.Translate("Next"));
        GC.SetImage("Next" , "whitebar");
        Vector2 Base = GC.GetImagePixelWH("Next");
        GC.SetImagePixelWH("Next", Base.x * UIRes, Base.y * UIRes);
        GC.SetTextColour("Next" , Color.black);
        // Next is tinted yellow and Skip white; apart from label and height the two bars are built
        // the same way.
        GC.SetImageColour("Next" , Color.yellow);
        GC.TextAlign("Next" , TextAlignment.Center , TextAnchor.MiddleLeft);
        GC.SetImageAnchor("Next" , TextAnchor.MiddleCenter);
        GC.SetTextOffset("Next", new Vector2(-0.1f , 0.0f));
        GC.SetFont("Next", font1);
        GC.SetPosition("Next", new Vector3(1.0f,-0.4f,0));
        GC.SetTarget("Next", new Vector3(0.43f,-0.4f,0));
		if(GamePadController.Instance.CurrentDevice != null){
			// Shows button A because the gamepad listeners treat a fresh A press as Next.
			GC.SetControllerButtonTexture("Next", GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
		}
    }
    /// <summary>
    /// Builds the rider portrait and speech box and brings Next on. It is used for the first page
    /// of each group; after that NextRiderPage only swaps the text on the existing Speech element.
    /// </summary>
    private void StartRiderPage(string _speech)    
    {
        float TargetJumpHeight = -0.51f;
        // Cleared here so a tap made before the page appeared cannot advance it.
        NextTapped = false;

        GC.CreateNew("Rider");
        GC.UseRealTime("Rider" , true);
	    GC.Activate("Rider" , true);
	    GC.ImageActive("Rider" , true);
	    GC.TextActive("Rider" , false);
	    GC.SetImage("Rider" , "irons");
	    GC.SetImageAnchor("Rider" , TextAnchor.LowerLeft);
	    // The rider slides along the bottom from the left edge to x -0.37, while Speech, below,
	    // slides in from the right to x 0.10.
	    GC.SetPosition("Rider" , new Vector3(-1.0f,TargetJumpHeight,0));
	    GC.SetTarget("Rider" , new Vector3(-0.37f,TargetJumpHeight,0));
        GC.SetImageLayer("Rider" , 2);
        GC.SetScale("Rider" , 1.0f , 1.0f , true );

        GC.CreateNew("Speech");
        GC.UseRealTime("Speech" , true);
	    GC.Activate("Speech" , true);
	    GC.ImageActive("Speech" , true);
	    GC.TextActive("Speech" , true);
	    GC.SetText("Speech" , _speech);
	    GC.SetImage("Speech" , "frame");
	    GC.SetTextColour("Speech" , Color.white);
	    // A translucent black frame (alpha 0.6) behind white text with a shadow.
	    GC.SetImageColour("Speech" , new Color(0,0,0,0.6f));
	    GC.TextAlign("Speech" , TextAlignment.Left , TextAnchor.MiddleLeft);
	    GC.SetImageAnchor("Speech" , TextAnchor.MiddleCenter);
	    GC.SetFont("Speech", font1);
	    GC.SetPosition("Speech" , new Vector3(1.0f,0,0));
	    GC.SetTarget("Speech" , new Vector3(0.10f,0,0));
	    GC.TextShadowActive("Speech" , true);
        GC.SetTextOffset("Speech", new Vector2(-0.3f , 0.0f));
        GC.SetScale("Speech" , 1.5f , 1.5f , false );

        // The Next target is 0.45, slightly further right than the 0.43 set in InitNext; every
        // screen uses this value when it brings Next back.
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }
    /// <summary>
    /// Sends Speech and Next back off the right edge. MainTutorial waits for Speech to reach that
    /// target before showing the next page, so the text never changes while it is visible.
    /// </summary>
    private void FadeRiderPage()
    {
        NextTapped = false;
        GC.SetTarget("Speech" , new Vector3(1.0f,0,0));
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));
    }
    /// <summary>
    /// Expects the Speech element created by StartRiderPage to still be registered; only its text
    /// and target change.
    /// </summary>
    private void NextRiderPage(string _speech)
    {
        NextTapped = false;
        GC.SetText("Speech" , _speech);
        GC.SetTarget("Speech" , new Vector3(0.10f,0,0));
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }
    /// <summary>
    /// Exits only Rider and Speech; Next and Skip stay registered for the following screen.
    /// </summary>
    private void StopRiderPage()
    {
        NextTapped = false;
        GC.Exit("Rider");
        GC.Exit("Speech");
    }
    /// <summary>
    /// Tube riding screen: a title, two frames tilted to -6 and 6 degrees, an image with
    /// instructions, an arrow, a figure and a balance bar, all rising from y -1.0. The layers stack
    /// the back frame lowest and the figure and bar on top.
    /// </summary>
    private void InitBarrelScreen()
    {
        NextTapped = false;
        GC.CreateNew("Title");
        GC.UseRealTime("Title" , true);
	    GC.Activate("Title" , true);
	    GC.ImageActive("Title" , false);
	    GC.TextActive("Title" , true);
	    GC.SetPosition("Title" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("Title" , new Vector3(0,-0.4f,0));
	    GC.SetText("Title" , Language.Translate("Tube Riding"));
	    GC.SetFont("Title", font2);
	    GC.TextShadowActive("Title" , true);

        GC.CreateNew("iphone2");
        GC.UseRealTime("iphone2" , true);
	    GC.Activate("iphone2" , true);
	    GC.ImageActive("iphone2" , true);
	    GC.TextActive("iphone2" , false);
        GC.SetImage("iphone2", "frame");
        GC.SetScale("iphone2", 1.0f, 1.0f, true);
	    GC.SetPosition("iphone2" , new Vector3(0.0f,-1.0f,0));
	    GC.SetTarget("iphone2" , new Vector3(0.0f,0.1f,0));
        GC.SetRotation("iphone2", -6.0f);
        // The back frame is drawn at 30% opacity behind the front one.
        GC.SetImageColour("iphone2", new Color(1.0f, 1.0f, 1.0f, 0.3f));
		 
        GC.CreateNew("iphone");
        GC.UseRealTime("iphone" , true);
	    GC.Activate("iphone" , true);
	    GC.ImageActive("iphone" , true);
	    GC.TextActive("iphone" , false);
        GC.SetImage("iphone" , "frame");
        GC.SetScale("iphone", 1.0f, 1.0f, true);
	    GC.SetPosition("iphone" , new Vector3(0.0f,-1.0f,0));
	    GC.SetTarget("iphone" , new Vector3(0.0f,0.1f,0));
        GC.SetRotation("iphone", 6.0f);
        GC.SetImageLayer("iphone", 1);

        GC.CreateNew("iphoneimage");
        GC.UseRealTime("iphoneimage" , true);
	    GC.Activate("iphoneimage" , true);
	    GC.ImageActive("iphoneimage" , true);
	    GC.TextActive("iphoneimage" , true);
        GC.SetImage("iphoneimage", "img_07");
        GC.SetScale("iphoneimage", 1.0f, 1.0f, true);
	    GC.SetPosition("iphoneimage" , new Vector3(0.0f,-1.0f,0));
	    GC.SetTarget("iphoneimage" , new Vector3(0.0f,0.1f,0));
        GC.SetFont("iphoneimage", font1);
        // The two translated lines are joined with a newline so each is looked up separately in
        // Language.
        GC.SetText("iphoneimage", Language.Translate("Tilt your device to control") + "\n" + Language.Translate("Surfer in the Barrel, try it!"));
        GC.SetTextOffset("iphoneimage", new Vector2(0.0f, -0.3f));
        GC.TextShadowActive("iphoneimage", true);
        GC.SetRotation("iphoneimage", 6.0f);
        GC.SetImageLayer("iphoneimage", 2);
		   
        GC.CreateNew("GreenArrow");
        GC.UseRealTime("GreenArrow" , true);
	    GC.Activate("GreenArrow" , true);
	    GC.ImageActive("GreenArrow" , true);
	    GC.TextActive("GreenArrow" , false);    
        GC.SetImage("GreenArrow","green_arrow");
        GC.SetScale("GreenArrow", 1.0f, 1.0f);
	    GC.SetPosition("GreenArrow" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("GreenArrow" , new Vector3(0,0.1f,0));
	    GC.SetImageLayer("GreenArrow" , 1);
	    
        GC.CreateNew("Chap");
        GC.UseRealTime("Chap" , true);
	    GC.Activate("Chap" , true);
	    GC.ImageActive("Chap" , true);
	    GC.TextActive("Chap" , false);
        GC.SetImage("Chap" , "man_6");
        GC.SetScale("Chap", 1.0f, 1.0f, true);
	    GC.SetPosition("Chap" , new Vector3(0.0f,-1.0f,0));
	    GC.SetTarget("Chap" , new Vector3(0.0f,0.08f,0));
        GC.SetImageLayer("Chap" , 3);
        
        GC.CreateNew("bar");
        GC.UseRealTime("bar" , true);
	    GC.Activate("bar" , true);
	    GC.ImageActive("bar" , true);
	    GC.TextActive("bar" , false);
        GC.SetImage("bar" , "balanceBar");
        GC.SetScale("bar", 1.0f, 1.0f, true);
	    GC.SetPosition("bar" , new Vector3(0.0f,-1.0f,0));
	    GC.SetTarget("bar" , new Vector3(0,-0.03f,0));
        GC.SetImageLayer("bar" , 3);
        
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }

    /// <summary>
    /// Exits the seven names InitBarrelScreen created and slides Next away. MainTutorial then waits
    /// until the active count returns to the value taken after Next and Skip were built.
    /// </summary>
    private void StopBarrelScreen()
    {
        GC.Exit("Title" );
        GC.Exit("iphone2" );
        GC.Exit("iphone" );
        GC.Exit("iphoneimage" );
        GC.Exit("GreenArrow");
        GC.Exit("Chap");
        GC.Exit("bar" );
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));

    }
    /// <summary>
    /// Energy bar screen: a frame with instruction text, the bar image and three arrows labelled
    /// Level 1 to 3. They are rotated 90 degrees and scaled 0.5, 1.0 and 1.5 on x, so their lengths
    /// grow with the level.
    /// </summary>
    private void InitBarScreen()
    {
        NextTapped = false;
        GC.CreateNew("Title");
        GC.UseRealTime("Title" , true);
	    GC.Activate("Title" , true);
	    GC.ImageActive("Title" , false);
	    GC.TextActive("Title" , true);
	    GC.SetPosition("Title" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("Title" , new Vector3(0,-0.4f,0));
	    GC.SetText("Title" , Language.Translate("Energy Bar Colours"));
	    GC.SetFont("Title", font2);
	    GC.TextShadowActive("Title" , true);
	    
        GC.CreateNew("iphone");
        GC.UseRealTime("iphone" , true);
	    GC.Activate("iphone" , true);
	    GC.ImageActive("iphone" , true);
	    GC.TextActive("iphone" , false);
        GC.SetImage("iphone" , "frame");
        GC.SetScale("iphone", 1.0f, 1.0f, true);
	    GC.SetPosition("iphone" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("iphone" , new Vector3(0,0.1f,0));
        GC.SetImageLayer("iphone", 1);
        
        GC.CreateNew("iphoneimage");
        GC.UseRealTime("iphoneimage" , true);
	    GC.Activate("iphoneimage" , true);
	    GC.ImageActive("iphoneimage" , true);
	    GC.TextActive("iphoneimage" , true);
        GC.SetImage("iphoneimage", "img_01");
        GC.SetScale("iphoneimage", 1.0f, 1.0f, true);
	    GC.SetPosition("iphoneimage" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("iphoneimage" , new Vector3(0,0.1f,0));
	    GC.SetImageLayer("iphoneimage", 2);
	    GC.SetText("iphoneimage" , Language.Translate("The more energy you have the more extreme the") + "\n"  + Language.Translate("manouvers you can perform."));
	    GC.SetTextOffset("iphoneimage" , new Vector2(0,-0.28f));
	    GC.SetFont("iphoneimage", font1);
	    GC.TextShadowActive("iphoneimage" , true); 
	    
        GC.CreateNew("Arrow1");
        GC.UseRealTime("Arrow1" , true);
	    GC.Activate("Arrow1" , true);
	    GC.ImageActive("Arrow1" , true);
	    GC.TextActive("Arrow1" , true);    
        GC.SetImage("Arrow1","white_arrow_2");
        GC.SetScale("Arrow1", 0.5f, 0.6f, true);
	    // Arrow1 and Arrow3 slide in from the left and right edges; Arrow2 rises from below.
	    GC.SetPosition("Arrow1" , new Vector3(-1,0.05f,0));
	    GC.SetTarget("Arrow1" , new Vector3(-0.1f,0.05f,0));
	    GC.SetImageLayer("Arrow1" , 1);
	    GC.SetText("Arrow1" , Language.Translate("Level 1"));
	    GC.SetTextOffset("Arrow1" , new Vector2(0,0.1f));
	    GC.SetFont("Arrow1", font1);
	    GC.TextShadowActive("Arrow1" , true);
	    GC.SetImageLayer("Arrow1" , 3);
	    GC.SetRotation("Arrow1", 90.0f);
	    	    
        GC.CreateNew("Arrow2");
        GC.UseRealTime("Arrow2" , true);
	    GC.Activate("Arrow2" , true);
	    GC.ImageActive("Arrow2" , true);
	    GC.TextActive("Arrow2" , true);    
        GC.SetImage("Arrow2","white_arrow_2");
        GC.SetScale("Arrow2", 1.0f, 0.6f, true);
	    GC.SetPosition("Arrow2" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("Arrow2" , new Vector3(0,0.06f,0));
	    GC.SetImageLayer("Arrow2" , 1);
	    GC.SetText("Arrow2" , Language.Translate("Level 2"));
	    GC.SetTextOffset("Arrow2" , new Vector2(0,0.15f));
	    GC.SetFont("Arrow2", font1);
	    GC.TextShadowActive("Arrow2" , true);
	    GC.SetImageLayer("Arrow2" , 3);
	    GC.SetRotation("Arrow2", 90.0f);
	    
        GC.CreateNew("Arrow3");
        GC.UseRealTime("Arrow3" , true);
	    GC.Activate("Arrow3" , true);
	    GC.ImageActive("Arrow3" , true);
	    GC.TextActive("Arrow3" , true);    
        GC.SetImage("Arrow3","white_arrow_2");
        GC.SetScale("Arrow3", 1.5f, 0.6f, true);
	    GC.SetPosition("Arrow3" , new Vector3(1,0.05f,0));
	    GC.SetTarget("Arrow3" , new Vector3(0.1f,0.09f,0));
	    GC.SetImageLayer("Arrow3" , 1);
	    GC.SetText("Arrow3" , Language.Translate("Level 3"));
	    GC.SetTextOffset("Arrow3" , new Vector2(0,0.16f));
	    GC.SetFont("Arrow3", font1);
	    GC.TextShadowActive("Arrow3" , true);
	    GC.SetImageLayer("Arrow3" , 3);
	    GC.SetRotation("Arrow3", 90.0f);

        GC.CreateNew("bar");
        GC.UseRealTime("bar" , true);
	    GC.Activate("bar" , true);
	    GC.ImageActive("bar" , true);
	    GC.TextActive("bar" , false);
        GC.SetImage("bar" , "ngrBar");
        GC.SetScale("bar", 1.0f, 1.0f, true);
	    GC.SetPosition("bar" , new Vector3(0.0f,-1.0f,0));
	    GC.SetTarget("bar" , new Vector3(0,-0.07f,0));
        GC.SetImageLayer("bar" , 3);  

        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));

    }
    
    /// <summary>
    /// Exits the same seven names InitBarScreen created.
    /// </summary>
    private void StopBarScreen()
    {
        GC.Exit("Title" );
        GC.Exit("iphone" );
        GC.Exit("iphoneimage" );
        GC.Exit("Arrow1" );
        GC.Exit("Arrow2" );
        GC.Exit("Arrow3" );
        GC.Exit("bar" );
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));
    }

    /// <summary>
    /// Three difficulty arrows, with text above each: green slides in from the left to x -0.3,
    /// yellow rises from below to the centre, and red slides in from the right to x 0.3.
    /// </summary>
    private void InitArrowScreen()
    {
        NextTapped = false;
        GC.CreateNew("GreenArrow");
        GC.UseRealTime("GreenArrow" , true);
	    GC.Activate("GreenArrow" , true);
	    GC.ImageActive("GreenArrow" , true);
	    GC.TextActive("GreenArrow" , true);    
        GC.SetImage("GreenArrow","green_arrow");
        GC.SetScale("GreenArrow", 1.2f, 1.2f, true);
	    GC.SetPosition("GreenArrow" , new Vector3(-1,-0.0f,0));
	    GC.SetTarget("GreenArrow" , new Vector3(-0.3f,-0.0f,0));
	    GC.SetImageLayer("GreenArrow" , 1);
	    GC.SetText("GreenArrow" , Language.Translate("Easy and\nGood Wave!"));
	    GC.SetTextOffset("GreenArrow" , new Vector2(0,0.18f));
	    GC.SetFont    ("GreenArrow", font1);
	    GC.TextShadowActive("GreenArrow" , true);
    
        GC.CreateNew("YellowArrow");
        GC.UseRealTime("YellowArrow" , true);
	    GC.Activate("YellowArrow" , true);
	    GC.ImageActive("YellowArrow" , true);
	    GC.TextActive("YellowArrow" , true);    
        GC.SetImage("YellowArrow","yellow_arrow");
        GC.SetScale("YellowArrow", 1.2f, 1.2f, true);
	    GC.SetPosition("YellowArrow" , new Vector3(-0.0f,-1,0));
	    GC.SetTarget("YellowArrow" , new Vector3(-0.0f,-0.0f,0));
	    GC.SetImageLayer("YellowArrow" , 1);
	    GC.SetText("YellowArrow" , Language.Translate("Medium and not\nso perfect Wave!"));
	    GC.SetTextOffset("YellowArrow" , new Vector2(0,0.18f));
	    GC.SetFont    ("YellowArrow", font1);
	    GC.TextShadowActive("YellowArrow" , true);
    
        GC.CreateNew("RedArrow");
        GC.UseRealTime("RedArrow" , true);
	    GC.Activate("RedArrow" , true);
	    GC.ImageActive("RedArrow" , true);
	    GC.TextActive("RedArrow" , true);    
        GC.SetImage("RedArrow","red_arrow"); 
        GC.SetScale("RedArrow", 1.2f, 1.2f, true);
	    GC.SetPosition("RedArrow" , new Vector3(1,0,0));
	    GC.SetTarget("RedArrow" , new Vector3(0.3f,0.0f,0));
	    GC.SetImageLayer("RedArrow" , 1);
	    GC.SetText("RedArrow"     , Language.Translate("Hard and\nshort wave"));
	    GC.SetTextOffset("RedArrow" , new Vector2(0,0.18f));
	    GC.SetFont    ("RedArrow", font1);
	    GC.TextShadowActive("RedArrow" , true);
	    
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }
    
    /// <summary>
    /// Exits the three arrows and slides Next away.
    /// </summary>
    private void StopArrowScreen()
    {
        GC.Exit("GreenArrow");
        GC.Exit("YellowArrow");
        GC.Exit("RedArrow");
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));
    }

    /// <summary>
    /// Kerrupt screen: three numbered steps whose flashes start 0, 20 and 40 frames apart, an
    /// energy bar, two pictures, and left and right stick icons with arrows for the directions to
    /// push.
    /// </summary>
    private void InitKerruptScreen()
    {
        NextTapped = false;
        // Offsets added to the step two and three targets so a group moves together. For example,
        // step two lands at (-0.18 - 0.05, 0 + 0.05) = (-0.23, 0.05).
        float yPos = 0.05f;
        float xPos = -0.05f;
        GC.CreateNew("Title");
        GC.UseRealTime("Title" , true);
	    GC.Activate("Title" , true);
	    GC.ImageActive("Title" , false);
	    GC.TextActive("Title" , true);
	    GC.SetPosition("Title" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("Title" , new Vector3(0,-0.4f,0));
	    GC.SetText("Title", Language.Translate("Perform an Kerrupt"));
	    GC.SetFont("Title", font2);
	    GC.TextShadowActive("Title" , true);
	    
        GC.CreateNew("one");
        GC.UseRealTime("one" , true);
	    GC.Activate("one" , true);
	    GC.ImageActive("one" , true);
	    GC.TextActive("one" , false);
        GC.SetImage("one" , "n1");
        GC.SetScale("one", 0.6f, 0.6f);
	    GC.SetPosition("one" , new Vector3(-1,0.3f,0));
	    GC.SetTarget("one" , new Vector3(-0.37f,0.3f,0));
        // Flash runs until "one" is exited, so StopKerruptScreen also ends these coroutines.
        StartCoroutine(Flash("one", 0, 0.6f));

        GC.CreateNew("NRG");
        GC.UseRealTime("NRG" , true);
	    GC.Activate("NRG" , true);
	    GC.ImageActive("NRG" , true);
	    GC.TextActive("NRG" , true);    
        GC.SetImage("NRG","ngrBarL1");
        GC.SetScale("NRG", 1.0f, 1.0f);
	    GC.SetPosition("NRG" , new Vector3(-1.0f,0,0));
	    GC.SetTarget("NRG" , new Vector3(-0.3f, 0.23f,0));
	    GC.SetImageLayer("NRG" , 1);
	    GC.SetText("NRG",Language.Translate("Energy Level 1 full") );
	    GC.SetTextOffset("NRG",new Vector2(0,-0.06f) );
	    GC.SetFont("NRG", font1);
	    GC.TextShadowActive("NRG" , true);

        GC.CreateNew("two");
        GC.UseRealTime("two" , true);
	    GC.Activate("two" , true);
	    GC.ImageActive("two" , true);
	    GC.TextActive("two" , false);
        GC.SetImage("two" , "n2");
        GC.SetScale("two", 0.6f, 0.6f);
	    GC.SetPosition("two" , new Vector3(-0.18f,-1.0f,0));
        GC.SetTarget("two", new Vector3(-0.18f + xPos, -0.0f + yPos, 0));
        StartCoroutine(Flash("two", 20, 0.6f));
	    
        GC.CreateNew("Image2");
        GC.UseRealTime("Image2" , true);
	    GC.Activate("Image2" , true);
	    GC.ImageActive("Image2" , true);
	    GC.TextActive("Image2" , true);
        GC.SetImage("Image2", "img_4");
        GC.SetScale("Image2", 0.8f, 0.8f);
	    GC.SetPosition("Image2" , new Vector3(-0.0f,-1.0f,0));
        GC.SetTarget("Image2", new Vector3(-0.0f + xPos, -0.1f + yPos, 0));
        GC.SetImageLayer("Image2", 0);
        GC.SetText("Image2", Language.Translate("Catch wave and gain speed."));
	    GC.SetTextOffset("Image2" , new Vector2(-0.0f,-0.2f));
	    GC.SetFont("Image2", font1);
	    GC.TextAlign("Image2" , TextAlignment.Center , TextAnchor.MiddleCenter);
	    GC.TextShadowActive("Image2" , true);
	    
        // Shifts only the third group. With xPos -0.03 the right pad lands at x 0.32, its up and
        // down arrows at x 0.32 (y 0.14 and 0.06), left at 0.295 and right at 0.345.
        xPos = -0.03f;

        GC.CreateNew("three");
        GC.UseRealTime("three" , true);
	    GC.Activate("three" , true);
	    GC.ImageActive("three" , true);
	    GC.TextActive("three" , false);
        GC.SetImage("three" , "n3");
        GC.SetScale("three", 0.6f, 0.6f);
	    GC.SetPosition("three" , new Vector3(0.07f,-1f,0));
        GC.SetTarget("three", new Vector3(0.07f + xPos, 0.2f + yPos, 0));
        StartCoroutine(Flash("three", 40, 0.6f));
	    
        GC.CreateNew("Image3");
        GC.UseRealTime("Image3" , true);
	    GC.Activate("Image3" , true);
	    GC.ImageActive("Image3" , true);
	    GC.TextActive("Image3" , true);
        GC.SetImage("Image3", "img_5");
        GC.SetScale("Image3", 0.8f, 0.8f);
	    GC.SetPosition("Image3" , new Vector3(0.25f,-1.0f,0));
        GC.SetTarget("Image3", new Vector3(0.25f + xPos, 0.1f + yPos, 0));
        GC.SetImageLayer("Image3", 0);
        GC.SetText("Image3", Language.Translate("At top of wave")+ "\n" +
		                     Language.Translate("Push Up on Left Stick!") + "\n" +
                             Language.Translate("And any direction on Right!"));
	    GC.SetTextOffset("Image3" , new Vector2(-0.1f,-0.25f));
	    GC.SetFont("Image3", font1);
	    GC.TextAlign("Image3" , TextAlignment.Left , TextAnchor.MiddleLeft);
	    GC.TextShadowActive("Image3" , true);
	   
        GC.CreateNew("3Left");
        GC.UseRealTime("3Left" , true);
	    GC.Activate("3Left" , true);
	    GC.ImageActive("3Left" , true);
	    GC.TextActive("3Left" , false);
        GC.SetImage("3Left" , "leftPad");
        GC.SetScale("3Left", 0.5f, 0.5f);
	    GC.SetPosition("3Left" , new Vector3(0.15f,-1.0f,0));
        GC.SetTarget("3Left", new Vector3(0.15f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("3Left" , 1);
	    GC.CreateNew("3LeftSel");
        GC.UseRealTime("3LeftSel" , true);
	    GC.Activate("3LeftSel" , true);
	    GC.ImageActive("3LeftSel" , true);
	    GC.TextActive("3LeftSel" , false);
        GC.SetImage("3LeftSel" , "selection_arrow");
        GC.SetScale("3LeftSel", 0.5f, 0.5f);
	    GC.SetPosition("3LeftSel" , new Vector3(0.15f,-1.0f,0));
        GC.SetTarget("3LeftSel", new Vector3(0.15f + xPos, 0.08f + yPos, 0));
        // One selection_arrow image serves every direction through rotation: -90 and 90 for the
        // arrows placed above and below a pad, 0 and 180 for those placed left and right.
        GC.SetRotation("3LeftSel", -90.0f);
        GC.SetImageLayer("3LeftSel" , 2);
	   
        GC.CreateNew("3Right");
        GC.UseRealTime("3Right" , true);
	    GC.Activate("3Right" , true);
	    GC.ImageActive("3Right" , true);
	    GC.TextActive("3Right" , false);
        GC.SetImage("3Right" , "rightPad");
        GC.SetScale("3Right", 0.5f, 0.5f);
	    GC.SetPosition("3Right" , new Vector3(0.35f,-1.0f,0));
        GC.SetTarget("3Right", new Vector3(0.35f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("3Right" , 1);
        
        GC.CreateNew("3RightU");
        GC.UseRealTime("3RightU" , true);
	    GC.Activate("3RightU" , true);
	    GC.ImageActive("3RightU" , true);
	    GC.TextActive("3RightU" , false);
        GC.SetImage("3RightU" , "selection_arrow");
        GC.SetScale("3RightU", 0.5f, 0.5f);
	    GC.SetPosition("3RightU" , new Vector3(0.35f,-1.0f,0));
        GC.SetTarget("3RightU", new Vector3(0.35f + xPos, 0.09f + yPos, 0));
        GC.SetRotation("3RightU", -90.0f);
        GC.SetImageLayer("3RightU" , 2);
        
        GC.CreateNew("3RightD");
        GC.UseRealTime("3RightD" , true);
	    GC.Activate("3RightD" , true);
	    GC.ImageActive("3RightD" , true);
	    GC.TextActive("3RightD" , false);
        GC.SetImage("3RightD" , "selection_arrow");
        GC.SetScale("3RightD", 0.5f, 0.5f);
	    GC.SetPosition("3RightD" , new Vector3(0.35f,-1.0f,0));
        GC.SetTarget("3RightD", new Vector3(0.35f + xPos, 0.01f + yPos, 0));
        GC.SetRotation("3RightD", 90.0f);
        GC.SetImageLayer("3RightD" , 2);
        
        GC.CreateNew("3RightL");
        GC.UseRealTime("3RightL" , true);
	    GC.Activate("3RightL" , true);
	    GC.ImageActive("3RightL" , true);
	    GC.TextActive("3RightL" , false);
        GC.SetImage("3RightL" , "selection_arrow");
        GC.SetScale("3RightL", 0.5f, 0.5f);
	    GC.SetPosition("3RightL" , new Vector3(0.35f,-1.0f,0));
        GC.SetTarget("3RightL", new Vector3(0.325f + xPos, 0.05f + yPos, 0));
        GC.SetRotation("3RightL", 0.0f);
        GC.SetImageLayer("3RightL" , 2);
        
        GC.CreateNew("3RightR");
        GC.UseRealTime("3RightR" , true);
	    GC.Activate("3RightR" , true);
	    GC.ImageActive("3RightR" , true);
	    GC.TextActive("3RightR" , false);
        GC.SetImage("3RightR" , "selection_arrow");
        GC.SetScale("3RightR", 0.5f, 0.5f);
	    GC.SetPosition("3RightR" , new Vector3(0.35f,-1.0f,0));
        GC.SetTarget("3RightR", new Vector3(0.375f + xPos, 0.05f + yPos, 0));
        GC.SetRotation("3RightR", 180.0f);
        GC.SetImageLayer("3RightR" , 2);
	    
        // The figure on layer 3 draws over the pads (layer 1) and arrows (layer 2).
        GC.CreateNew("3Chap");
        GC.UseRealTime("3Chap" , true);
	    GC.Activate("3Chap" , true);
	    GC.ImageActive("3Chap" , true);
        GC.TextActive("3Chap", false);
        GC.SetImage("3Chap", "man_2");
        GC.SetScale("3Chap", 0.6f, 0.6f);
        GC.SetPosition("3Chap", new Vector3(0.3f, -1.0f, 0));
        GC.SetTarget("3Chap", new Vector3(0.3f + xPos, 0.14f + yPos, 0));
        GC.SetImageLayer("3Chap" , 3);
        
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }
    
    /// <summary>
    /// Exits all fifteen names InitKerruptScreen created, including the flashing numbers, which
    /// ends their Flash loops.
    /// </summary>
    private void StopKerruptScreen()
    {
        GC.Exit("Title" );
        GC.Exit("one" );
        GC.Exit("NRG" );
        GC.Exit("two" );
        GC.Exit("Image2" );
        GC.Exit("three");
        GC.Exit("Image3" );
        GC.Exit("3Left" );
        GC.Exit("3LeftSel" );
        GC.Exit("3Right" );
        GC.Exit("3RightU");
        GC.Exit("3RightD" );
        GC.Exit("3RightL" );
        GC.Exit("3RightR" );
        GC.Exit("3Chap" );
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));
    }
    
     /// <summary>
     /// First Floater 360 screen: step one with the energy bar on the left, and step two with a
     /// picture, both stick icons and a figure to its right.
     /// </summary>
     private void InitSIXTYScreen1()
    {
        NextTapped = false;
        float yPos = -0.05f;
        float xPos = 0.05f;
        GC.CreateNew("Title");
        GC.UseRealTime("Title" , true);
        GC.Activate("Title", true);
	    GC.ImageActive("Title" , false);
	    GC.TextActive("Title" , true);
	    GC.SetPosition("Title" , new Vector3(0,-1.0f,0));
	    GC.SetTarget("Title" , new Vector3(0,-0.4f,0));
	    GC.SetText("Title", Language.Translate("Perform an Floater 360"));
	    GC.SetFont("Title", font2);
	    GC.TextShadowActive("Title" , true);
	    
        GC.CreateNew("one");
        GC.UseRealTime("one" , true);
	    GC.Activate("one" , true);
	    GC.ImageActive("one" , true);
	    GC.TextActive("one" , false);
        GC.SetImage("one" , "n1");
        GC.SetScale("one", 0.6f, 0.6f);
	    // Step one and the energy bar use fixed coordinates rather than the offsets.
	    GC.SetPosition("one" , new Vector3(-1,0.08f,0));
	    GC.SetTarget("one" , new Vector3(-0.37f,0.08f,0));
        StartCoroutine(Flash("one", 0, 0.6f));
        
        GC.CreateNew("NRG");
        GC.UseRealTime("NRG" , true);
	    GC.Activate("NRG" , true);
	    GC.ImageActive("NRG" , true);
	    GC.TextActive("NRG" , true);    
        GC.SetImage("NRG","ngrBarL1");
        GC.SetScale("NRG", 1.0f, 1.0f);
	    GC.SetPosition("NRG" , new Vector3(-1.0f,0,0));
	    GC.SetTarget("NRG" , new Vector3(-0.3f, 0,0));
	    GC.SetImageLayer("NRG" , 1);
	    GC.SetText("NRG",Language.Translate("Energy Level 1 full") );
	    GC.SetTextOffset("NRG",new Vector2(0,-0.06f) );
	    GC.SetFont("NRG", font1);
	    GC.TextShadowActive("NRG" , true);

        // Offsets for the right-hand group. Step two lands at (0.07 - 0.03, 0.18 - 0.1) = (0.04,
        // 0.08), and its picture at (0.22, 0.0).
        xPos = -0.03f;
        yPos = -0.1f;

        GC.CreateNew("two");
        GC.UseRealTime("two" , true);
	    GC.Activate("two" , true);
	    GC.ImageActive("two" , true);
	    GC.TextActive("two" , false);
        GC.SetImage("two" , "n2");
        GC.SetScale("two", 0.6f, 0.6f);
	    GC.SetPosition("two" , new Vector3(0.07f + xPos, -1.0f, 0));
        GC.SetTarget("two", new Vector3(0.07f + xPos, 0.18f + yPos, 0));
        StartCoroutine(Flash("two", 20, 0.6f));
	    
        GC.CreateNew("Image3");
        GC.UseRealTime("Image3" , true);
	    GC.Activate("Image3" , true);
	    GC.ImageActive("Image3" , true);
	    GC.TextActive("Image3" , true);
        GC.SetImage("Image3", "img_5");
        GC.SetScale("Image3", 0.8f, 0.8f);
	    GC.SetPosition("Image3" , new Vector3(0.25f + xPos, -1.0f, 0));
        GC.SetTarget("Image3", new Vector3(0.25f + xPos, 0.1f + yPos, 0));
        GC.SetImageLayer("Image3", 0);
        GC.SetText("Image3", Language.Translate("Use Left Stick to goto")+ "\n" +
                             Language.Translate("top of wave!"));
	    GC.SetTextOffset("Image3" , new Vector2(-0.0f,-0.2f));
	    GC.SetFont("Image3", font1);
	    GC.TextAlign("Image3" , TextAlignment.Center , TextAnchor.MiddleCenter);
	    GC.TextShadowActive("Image3" , true);
	   
        GC.CreateNew("3Left");
        GC.UseRealTime("3Left" , true);
	    GC.Activate("3Left" , true);
	    GC.ImageActive("3Left" , true);
	    GC.TextActive("3Left" , false);
        GC.SetImage("3Left" , "leftPad");
        GC.SetScale("3Left", 0.5f, 0.5f);
	    GC.SetPosition("3Left" , new Vector3(0.15f,-1.0f,0));
        GC.SetTarget("3Left", new Vector3(0.15f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("3Left" , 1);
	    GC.CreateNew("3LeftSel");
        GC.UseRealTime("3LeftSel" , true);
	    GC.Activate("3LeftSel" , true);
	    GC.ImageActive("3LeftSel" , true);
	    GC.TextActive("3LeftSel" , false);
        GC.SetImage("3LeftSel" , "selection_arrow");
        GC.SetScale("3LeftSel", 0.5f, 0.5f);
	    GC.SetPosition("3LeftSel" , new Vector3(0.15f,-1.0f,0));
        GC.SetTarget("3LeftSel", new Vector3(0.15f + xPos, 0.08f + yPos, 0));
        GC.SetRotation("3LeftSel", -90.0f);
        GC.SetImageLayer("3LeftSel" , 2);
	         
        GC.CreateNew("3Right");
        GC.UseRealTime("3Right" , true);
	    GC.Activate("3Right" , true);
	    GC.ImageActive("3Right" , true);
	    GC.TextActive("3Right" , false);
        GC.SetImage("3Right" , "rightPad");
        GC.SetScale("3Right", 0.5f, 0.5f);
	    GC.SetPosition("3Right" , new Vector3(0.35f,-1.0f,0));
        GC.SetTarget("3Right", new Vector3(0.35f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("3Right" , 1);
        
        GC.CreateNew("3Chap");
        GC.UseRealTime("3Chap" , true);
	    GC.Activate("3Chap" , true);
	    GC.ImageActive("3Chap" , true);
        GC.TextActive("3Chap", false);
        GC.SetImage("3Chap", "man_2");
        GC.SetScale("3Chap", 0.6f, 0.6f);
        GC.SetPosition("3Chap", new Vector3(0.3f, -1.0f, 0));
        GC.SetTarget("3Chap", new Vector3(0.3f + xPos, 0.14f + yPos, 0));
        GC.SetImageLayer("3Chap" , 3);
        
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }
    
    /// <summary>
    /// Exits the nine names InitSIXTYScreen1 created and slides Next away.
    /// </summary>
    private void StopSIXTYScreen1()
    {
        GC.Exit("Title" );
        GC.Exit("one" );
        GC.Exit("NRG" );
        GC.Exit("two" );
        GC.Exit("Image3" );
        GC.Exit("3Left" );
        GC.Exit("3LeftSel" );
        GC.Exit("3Right" );
        GC.Exit("3Chap" );
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));
    }

    /// <summary>
    /// Second Floater 360 screen with steps three and four side by side. The left group is shifted
    /// by xPos -0.45, so step three lands at (0.07 - 0.45, 0.25) = (-0.38, 0.25).
    /// </summary>
    private void InitSIXTYScreen2()
    {
        NextTapped = false;
        float yPos = 0.0f;
        float xPos = -0.45f;
        GC.CreateNew("Title");
        GC.UseRealTime("Title", true);
        GC.Activate("Title", true);
        GC.ImageActive("Title", false);
        GC.TextActive("Title", true);
        GC.SetPosition("Title", new Vector3(0, -1.0f, 0));
        GC.SetTarget("Title", new Vector3(0, -0.4f, 0));
        GC.SetText("Title", Language.Translate("Perform an Floater 360"));
        GC.SetFont("Title", font2);
	    GC.TextShadowActive("Title" , true);
	    
        GC.CreateNew("three");
        GC.UseRealTime("three" , true);
	    GC.Activate("three" , true);
	    GC.ImageActive("three" , true);
	    GC.TextActive("three" , false);
        GC.SetImage("three" , "n3");
        GC.SetScale("three", 0.6f, 0.6f);
	    GC.SetPosition("three" , new Vector3(0.07f + xPos,-1.0f,0));
        GC.SetTarget("three", new Vector3(0.07f + xPos, 0.25f + yPos, 0));
        // Step three flashes at once and step four 20 frames later, so the two pulse out of step.
        StartCoroutine(Flash("three", 0, 0.6f));
    
        GC.CreateNew("Image3");
        GC.UseRealTime("Image3" , true);
	    GC.Activate("Image3" , true);
	    GC.ImageActive("Image3" , true);
	    GC.TextActive("Image3" , true);
        GC.SetImage("Image3", "img_5");
        GC.SetScale("Image3", 0.8f, 0.8f);
	    GC.SetPosition("Image3" , new Vector3(0.25f + xPos,-1.0f,0));
        GC.SetTarget("Image3", new Vector3(0.25f + xPos, 0.1f + yPos, 0));
        GC.SetImageLayer("Image3", 0);
        GC.SetText("Image3", Language.Translate("Perform a Floater by")+ "\n" +
                             Language.Translate("pushing left stick left or right."));
	    GC.SetTextOffset("Image3" , new Vector2(-0.0f,-0.2f));
	    GC.SetFont("Image3", font1);
	    GC.TextAlign("Image3" , TextAlignment.Center , TextAnchor.MiddleCenter);
	    GC.TextShadowActive("Image3" , true);
	   
        GC.CreateNew("3Left");
        GC.UseRealTime("3Left" , true);
	    GC.Activate("3Left" , true);
	    GC.ImageActive("3Left" , true);
	    GC.TextActive("3Left" , false);
        GC.SetImage("3Left" , "leftPad");
        GC.SetScale("3Left", 0.5f, 0.5f);
	    GC.SetPosition("3Left" , new Vector3(0.15f + xPos,-1.0f,0));
        GC.SetTarget("3Left", new Vector3(0.15f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("3Left" , 1);
	    
        GC.CreateNew("3Right");
        GC.UseRealTime("3Right" , true);
	    GC.Activate("3Right" , true);
	    GC.ImageActive("3Right" , true);
	    GC.TextActive("3Right" , false);
        GC.SetImage("3Right" , "rightPad");
        GC.SetScale("3Right", 0.5f, 0.5f);
	    GC.SetPosition("3Right" , new Vector3(0.35f + xPos, -1.0f, 0));
        GC.SetTarget("3Right", new Vector3(0.35f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("3Right" , 1);
        
        GC.CreateNew("3RightL");
        GC.UseRealTime("3RightL" , true);
	    GC.Activate("3RightL" , true);
	    GC.ImageActive("3RightL" , true);
	    GC.TextActive("3RightL" , false);
        GC.SetImage("3RightL" , "selection_arrow");
        GC.SetScale("3RightL", 0.5f, 0.5f);
	    GC.SetPosition("3RightL" , new Vector3(0.125f + xPos,-1.0f,0));
        GC.SetTarget("3RightL", new Vector3(0.125f + xPos, 0.05f + yPos, 0));
        GC.SetRotation("3RightL", 0.0f);
        GC.SetImageLayer("3RightL" , 2);
        
        GC.CreateNew("3RightR");
        GC.UseRealTime("3RightR" , true);
	    GC.Activate("3RightR" , true);
	    GC.ImageActive("3RightR" , true);
	    GC.TextActive("3RightR" , false);
        GC.SetImage("3RightR" , "selection_arrow");
        GC.SetScale("3RightR", 0.5f, 0.5f);
	    GC.SetPosition("3RightR" , new Vector3(0.175f + xPos,-1.0f,0));
        GC.SetTarget("3RightR", new Vector3(0.175f + xPos, 0.05f + yPos, 0));
        GC.SetRotation("3RightR", 180.0f);
        GC.SetImageLayer("3RightR" , 2);
	    
        GC.CreateNew("3Chap");
        GC.UseRealTime("3Chap" , true);
	    GC.Activate("3Chap" , true);
	    GC.ImageActive("3Chap" , true);
        GC.TextActive("3Chap", false) ;
        GC.SetImage("3Chap", "man_5");
        GC.SetScale("3Chap", 0.6f, 0.6f);
	    GC.SetPosition("3Chap" , new Vector3(0.30f + xPos,-1.0f,0));
        GC.SetTarget("3Chap", new Vector3(0.30f + xPos, 0.14f + yPos, 0));
        GC.SetImageLayer("3Chap" , 3);

        // Right group offsets: step four lands at (0.04, 0.15) and its picture at (0.20, 0.0).
        yPos = -0.1f;
        xPos = -0.03f;

        GC.CreateNew("four");
        GC.UseRealTime("four" , true);
	    GC.Activate("four" , true);
	    GC.ImageActive("four" , true);
	    GC.TextActive("four" , false);
        GC.SetImage("four" , "n4");
        GC.SetScale("four", 0.6f, 0.6f);
	    GC.SetPosition("four" , new Vector3(0.07f + xPos,-1.0f,0));
        GC.SetTarget("four", new Vector3(0.07f + xPos, 0.25f + yPos, 0));
        StartCoroutine(Flash("four", 20, 0.6f));
	    
        GC.CreateNew("Image4");
        GC.UseRealTime("Image4" , true);
	    GC.Activate("Image4" , true);
	    GC.ImageActive("Image4" , true);
	    GC.TextActive("Image4" , true);
        GC.SetImage("Image4", "img_5");
        GC.SetScale("Image4", 0.8f, 0.8f);
	    GC.SetPosition("Image4" , new Vector3(0.25f + xPos,-1.0f,0));
        GC.SetTarget("Image4", new Vector3(0.23f + xPos, 0.1f + yPos, 0));
        GC.SetImageLayer("Image4", 0);
        GC.SetText("Image4", Language.Translate("When on floater push right") + "\n" +
                             Language.Translate("stick left or right to perform") + "\n" +
                             Language.Translate("a Floater 360, Try it!"));
	    GC.SetTextOffset("Image4" , new Vector2(-0.0f,-0.23f));
	    GC.SetFont("Image4", font1);
	    GC.TextAlign("Image4" , TextAlignment.Center , TextAnchor.MiddleCenter);
	    GC.TextShadowActive("Image4" , true);
	   
        GC.CreateNew("4Left");
        GC.UseRealTime("4Left" , true);
	    GC.Activate("4Left" , true);
	    GC.ImageActive("4Left" , true);
	    GC.TextActive("4Left" , false);
        GC.SetImage("4Left" , "leftPad");
        GC.SetScale("4Left", 0.5f, 0.5f);
	    GC.SetPosition("4Left" , new Vector3(0.15f + xPos,-1.0f,0));
        GC.SetTarget("4Left", new Vector3(0.15f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("4Left" , 1);
	    
        GC.CreateNew("4Right");
        GC.UseRealTime("4Right" , true);
	    GC.Activate("4Right" , true);
	    GC.ImageActive("4Right" , true);
	    GC.TextActive("4Right" , false);
        GC.SetImage("4Right" , "rightPad");
        GC.SetScale("4Right", 0.5f, 0.5f);
	    GC.SetPosition("4Right" , new Vector3(0.35f + xPos, -1.0f, 0));
        GC.SetTarget("4Right", new Vector3(0.35f + xPos, 0.05f + yPos, 0));
        GC.SetImageLayer("4Left" , 1);     
        
        GC.CreateNew("4RightL");
        GC.UseRealTime("4RightL" , true);
	    GC.Activate("4RightL" , true);
	    GC.ImageActive("4RightL" , true);
	    GC.TextActive("4RightL" , false);
        GC.SetImage("4RightL" , "selection_arrow");
        GC.SetScale("4RightL", 0.5f, 0.5f);
	    GC.SetPosition("4RightL" , new Vector3(0.125f + xPos,-1.0f,0));
        // The start x (0.095) differs from the target x (0.295), so this arrow moves sideways as
        // it rises; 4RightR does the same from 0.145 to 0.345.
        GC.SetTarget("4RightL", new Vector3(0.325f + xPos, 0.05f + yPos, 0));
        GC.SetRotation("4RightL", 0.0f);
        GC.SetImageLayer("4RightL" , 2);
        
        GC.CreateNew("4RightR");
        GC.UseRealTime("4RightR" , true);
	    GC.Activate("4RightR" , true);
	    GC.ImageActive("4RightR" , true);
	    GC.TextActive("4RightR" , false);
        GC.SetImage("4RightR" , "selection_arrow");
        GC.SetScale("4RightR", 0.5f, 0.5f);
	    GC.SetPosition("4RightR" , new Vector3(0.175f + xPos,-1.0f,0));
        GC.SetTarget("4RightR", new Vector3(0.375f + xPos, 0.05f + yPos, 0));
        GC.SetRotation("4RightR", 180.0f);
        GC.SetImageLayer("4RightR" , 2);
	    
        GC.CreateNew("4Chap");
        GC.UseRealTime("4Chap" , true);
	    GC.Activate("4Chap" , true);
	    GC.ImageActive("4Chap" , true);
        GC.TextActive("4Chap", false) ;
        GC.SetImage("4Chap", "man_6");
        GC.SetScale("4Chap", 0.6f, 0.6f);
	    GC.SetPosition("4Chap" , new Vector3(0.30f + xPos,-1.0f,0));
        GC.SetTarget("4Chap", new Vector3(0.30f + xPos, 0.15f + yPos, 0));
        GC.SetImageLayer("4Chap" , 3);
	    
        GC.SetTarget("Next" , new Vector3(0.45f,-0.4f,0));
    }
    
    /// <summary>
    /// Exits all fifteen names from InitSIXTYScreen2 and slides Next away.
    /// </summary>
    private void StopSIXTYScreen2()
    {
        GC.Exit("Title" );
        GC.Exit("three" );
        GC.Exit("Image3" );
        GC.Exit("3Left" );
        GC.Exit("3Right" );
        GC.Exit("3RightL" );
        GC.Exit("3RightR" );
        GC.Exit("3Chap" );
        GC.Exit("four" );
        GC.Exit("Image4" );
        GC.Exit("4Left" );
        GC.Exit("4Right" );
        GC.Exit("4RightL" );
        GC.Exit("4RightR" );
        GC.Exit("4Chap" );
        GC.SetTarget("Next" , new Vector3(1.0f,-0.4f,0));
    }
    
    /// <summary>
    /// Clears every element, including Next and Skip; EndMain and the end of EndTutorial rely on
    /// this to leave the screen empty.
    /// </summary>
    private void RemoveAll()
    {
        GC.ExitAll();
    }

    /// <summary>
    /// Rocks an element between two angles for as long as it stays registered, advancing once per
    /// frame. It starts at -_minAngle heading for 20 degrees and swaps its target each time
    /// RotationAtTarget reports arrival with tolerance 10.
    /// </summary>
    private IEnumerator Wiggle(string _name, float _minAngle, float _maxAngle)
    {
        print("Wiggle start");
        GC.SetRotation(_name, -_minAngle);
        GC.SetTargetRotation(_name, 20.0f);
        bool Direction = true;
        while(GC.IsRegistered(_name))
        {
            if(Direction)
            {
                if(GC.RotationAtTarget(_name, 10.0f))
                {
                    GC.SetTargetRotation(_name, _minAngle);
                    Direction = false;
                }
            }else
            {
                if(GC.RotationAtTarget(_name, 10.0f))
                {
                    GC.SetTargetRotation(_name, _maxAngle);
                    Direction = true;
                } 
            }
            yield return true;
        }
        print("Wiggle end");
    }

    /// <summary>
    /// Pulses an element. After _Delay frames it resets the scale to _scale, aims at _scale + 0.5
    /// (0.6 to 1.1 here), waits 20 frames, snaps back and rests 60 frames. One cycle is 80 frames,
    /// so its length in seconds depends on frame rate.
    /// </summary>
    private IEnumerator Flash(string _name , int _Delay, float _scale)
    {
        print("Flash start");
        while( _Delay > 0 )
        {
            _Delay--;
            yield return true;
        }       
         
        // Registration is checked only at the start of each cycle, so a cycle can finish after its
        // element has been exited.
        while(GC.IsRegistered(_name))
        {
            GC.SetScale(_name,  _scale , _scale);
            GC.SetTargetScale(_name ,  _scale + 0.5f , _scale + 0.5f);
            // This local named Time hides UnityEngine.Time inside the method.
            int Time = 0;
            while(Time < 20)
            {
                Time++;
                yield return true;
            }
            GC.SetScale(_name,  _scale , _scale);
            Time = 0;
            while(Time < 60)
            {
                Time++;
                yield return true;
            }
        }
        print("Flash end");
    }

    /// <summary>
    /// Refreshes the locations array before unlocking, so the unlock and lookup work on current
    /// data.
    /// </summary>
    private void UnlockLocal(string n)
    {
		locationManager.FullPopulateLocationsArray();
       	locationManager.UnlockLocation(n);
		Location tmpLoc = locationManager.GetLocation(n);
        string log = "Unlocked the beach " + tmpLoc.locationName + " , " + tmpLoc.locationCountry + ".";
    }

    /// <summary>
    /// Awards a share of the run's score as points. The share starts at 0.05, and the empty loop
    /// takes 0.0003 off it for each full 1000 the score exceeds 1000. For 5500 the loop runs five
    /// times (5500, 4500, 3500, 2500, 1500), leaving 0.0485, so the award is (int)(5500 * 0.0485) =
    /// 266.
    /// </summary>
    private void CalcScore(bool Win)
    {
        MondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);
        float employeeCut = 0.05f;
        float EmployeeRemove = 0.0003f;

        for (float i = ui.score.score; i > 1000.0f && employeeCut > 0.01f; i = i - 1000.0f, employeeCut = employeeCut - EmployeeRemove)
        {
        }

        // Floors the share at 0.01. Reaching it takes about 134 steps, so only very large scores
        // are affected. The loss halving below can still bring it to 0.005.
        if (employeeCut < 0.01f)
		{
            employeeCut = 0.01f;
		}
        if(!Win)
        {
            // A lost run halves the share: the 5500 example becomes (int)(5500 * 0.02425) = 133.
            employeeCut = employeeCut * 0.5f;
        }

        float cut = ui.score.score * employeeCut;
        // Each award is truncated to an int. NewMondoPoints keeps just this run's amount for the
        // (MONDO) token in EndTutorial.
        MondoPoints = MondoPoints + (int)cut;
        NewMondoPoints = (int)cut;

        PlayerPrefs.SetInt("mondoPoints", MondoPoints);
		
		// The truncated score is stored against the current location, which is then saved, and
		// also as LastScore.
		int result = (int)ui.score.score;
        string location = PlayerPrefs.GetString("location", "BurleighHeads");
		locationManager.SetLocationScore(location,result);
		locationManager.SavePrefabInfo();
		Location compId = locationManager.GetLocation(location);

        PlayerPrefs.SetInt("LastScore", result);
    }

    /// <summary>
    /// Every tap first clears NextTapped, so only a tap that lands on Next leaves it set. A tap
    /// elsewhere also cancels an earlier hit that no coroutine has polled yet.
    /// </summary>
    private void TouchTapMain(TouchInformation ti)
    {
        NextTapped = false;  
        if(GC.IsRegistered("Next" ))
        {
            if(GC.CheckForTap("Next" , (int)ti.Position.x , (int)ti.Position.y ))
            {
                NextTapped = true;
                    if (Debug.isDebugBuild)
				{
                    Debug.Log("Next Tapped");
				}
            }
        }

        // Skip stops MainTutorial by name before calling EndMain, so no later phase runs and play
        // continues to EndTutorial's timer wait.
        if(GC.IsRegistered("Skip" ))
        {
            if(GC.CheckForTap("Skip" , (int)ti.Position.x , (int)ti.Position.y ))
            {
                StopCoroutine("MainTutorial");
                EndMain();
            }
        }
    }

	/// <summary>
	/// Edge-triggered: a button counts only when it is down now and LastButtonState holds false for
	/// it, so holding A does not page through several screens.
	/// </summary>
	private void GamePadListener(GamePadDevice device){
     		
		if(device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A]){
			NextTapped = true;
		}
		
		// B works as the Skip bar does, stopping MainTutorial and ending it through EndMain.
		if(device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]){
			StopCoroutine("MainTutorial");
			EndMain();
		}
		// Runs after both checks, so both read the state stored before this call.
		UpdateButtonStates();
	}

	/// <summary>
	/// End-screen variant: A still advances, but B only sets GM.tutorialRetry and does not skip.
	/// </summary>
	private void GamePadListenerEnd(GamePadDevice device){
		if(device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A]){
			NextTapped = true;
		}
		if(device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B]){
			GM.tutorialRetry = true;
		}
		UpdateButtonStates();
	}

	/// <summary>
	/// Listener for TrickDone messages during practice phases. A trick counts only when
	/// Time.timeScale is exactly 1.0, and the names must match these strings exactly.
	/// </summary>
	private void TrickDone(string trick)
	{
		if(Time.timeScale == 1.0f && trick == "Tube Riding")
		{
			BarrelDone = true;
		}
		if(Time.timeScale == 1.0f && trick == "Kerrupt Flip")
		{
			KerruptDone = true;
		}
		if(Time.timeScale == 1.0f && trick == "Floater 360")
		{
			SixtyDone = true;
		}
	}
	
    /// <summary>
    /// Runs the tutorial as a chain of phases. Page1, the tube riding screen and a tube riding
    /// practice; Page2, the energy bar screen, Page3 and the Kerrupt screen with a Kerrupt Flip
    /// practice; Page4, two Floater 360 screens and a Floater 360 practice; then Page5 and EndMain.
    /// Text phases pause time and add the listeners, and practices hand control back through
    /// EndMain, which removes them.
    /// </summary>
    private IEnumerator MainTutorial()
    {
        // Screens narrower than 800 pixels get the small tutorial fonts and wider ones the iPad
        // set. This has to happen before InitNext and InitSkip, since every Init method reads
        // font1 and font2.
        if(Screen.width < 800)
        {
            font1 = ui.TutorialFont;
            font2 = ui.TutorialLargeFont;
        }else{
            font1 = ui.TutorialFontiPad;
            font2 = ui.TutorialLargeFontiPad;
        }
		
        yield return new WaitForSeconds(0.1f);
        ui.ActivateUI(false);
        
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
        // Time stays paused while the pages are read; EndMain unpauses it for each practice.
        timeManager.PauseTime(1.0f);

        InitNext();
        InitSkip();
        // Baseline element count with only Next and Skip built. Each screen's wait loop compares
        // against it to tell when the Stop method's elements have gone.
        int NumActive = GC.GetNumberActive();

        // page always equals i in these loops, so each press shows the next TextAsset in array
        // order.
        int page = 0;

        for(int i = 0; i < Page1.Length; ++i)
        {
            // The first page builds Rider and Speech and later pages only change the text. Each
            // pass then waits for Next, slides the text out and waits for it to arrive before
            // continuing.
            if(i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page1[page]));
                page++;
            }else
            {
                NextRiderPage(Language.GetTextAsset(Page1[page]));
                 page++;
            }
            while(!NextTapped)
            {
                yield return true;
            }
            FadeRiderPage();
            // Without this wait, the next page's text would be set while the old box is still
            // sliding out.
            while(!GC.PositionAtTarget("Speech",0.01f))
            {
                yield return true;
            }
        }
        StopRiderPage();
        InitBarrelScreen();
        while(!NextTapped)
        {
            yield return true;
        }
        
        StopBarrelScreen();
        // Lets the exited elements finish leaving before the next phase creates elements that
        // reuse the same names.
        while(NumActive != GC.GetNumberActive())
        {
            yield return true;
        }
          
        // Practice setup: the timer is stopped, the TrickDone listener is added and BarrelDone is
        // cleared before EndMain gives control back to the player.
        ui.HuntingtonSpecialcase = true;
        ui.timer.StopTime = true;
        Messenger<string>.AddListener("TrickDone", TrickDone);
        BarrelDone = false;
        // EndMain here resumes play rather than ending the tutorial. It also sets
        // MainTutorialFinished, so EndTutorial passes its first wait now and then waits on
        // ui.timer.currentTime.
        EndMain();
        while (!BarrelDone)
        {
            yield return true;
        }
        // The listener is removed as soon as the trick is seen, so later tricks in this wait do
        // not set other flags.
        Messenger<string>.RemoveListener("TrickDone", TrickDone);
        // Play continues for six seconds of scaled time after the tube ride (two seconds after the
        // later tricks), and then the timer resumes and the next text phase pauses the game.
        yield return new WaitForSeconds(6.0f);
        ui.timer.StopTime = false;
        ui.HuntingtonSpecialcase = false;
        
        ui.ActivateUI(false);
        
        // The listeners are added again because EndMain removed them.
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
        timeManager.PauseTime(1.0f);

        InitNext();
        InitSkip();

        // Retaken after the new Next and Skip bars are built, since EndMain cleared all elements.
        NumActive = GC.GetNumberActive();

        page = 0;

        for(int i = 0; i < Page2.Length; ++i)
        {
            if(i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page2[page]));
                page++;
            }else
            {
                NextRiderPage(Language.GetTextAsset(Page2[page]));
                page++;
            }
            while(!NextTapped)
            {
                yield return true;
            }
            FadeRiderPage();
            while(!GC.PositionAtTarget("Speech",0.01f))
            {
                yield return true;
            }
        }
        StopRiderPage();
        InitBarScreen();
        while(!NextTapped)
        {
            yield return true;
        }

        StopBarScreen();
        while(NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        // Page3 follows the energy bar screen without a practice in between, so the Next, Skip and
        // listeners from Page2 are still in place.
        page = 0;

        for(int i = 0; i < Page3.Length; ++i)
        {
            if(i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page3[page]));
                page++;
            }else
            {
                NextRiderPage(Language.GetTextAsset(Page3[page]));
                page++;
            }
            while(!NextTapped)
            {
                yield return true;
            }
            FadeRiderPage();
            while(!GC.PositionAtTarget("Speech",0.01f))
            {
                yield return true;
            }
        }
        StopRiderPage();

        InitKerruptScreen();
        while(!NextTapped)
        {
            yield return true;
        }
        
        StopKerruptScreen();
        
        while(NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        // Same practice pattern as the tube ride, now waiting for a Kerrupt Flip.
        ui.HuntingtonSpecialcase = true;
        ui.timer.StopTime = true;
        Messenger<string>.AddListener("TrickDone", TrickDone);
        KerruptDone = false;
        EndMain();
        while (!KerruptDone)
        {
            yield return true;
        }
        Messenger<string>.RemoveListener("TrickDone", TrickDone);
        yield return new WaitForSeconds(2.0f);
        ui.timer.StopTime = false;
        ui.HuntingtonSpecialcase = false;

        ui.ActivateUI(false);
        
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
        timeManager.PauseTime(1.0f);

        InitNext();
        InitSkip();

        NumActive = GC.GetNumberActive();

        page = 0;

        for (int i = 0; i < Page4.Length; ++i)
        {
            if (i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page4[page]));
                page++;
            }
            else
            {
                NextRiderPage(Language.GetTextAsset(Page4[page]));
                page++;
            }
            while (!NextTapped)
            {
                yield return true;
            }
            FadeRiderPage();
            while (!GC.PositionAtTarget("Speech", 0.01f))
            {
                yield return true;
            }
        }
        StopRiderPage();

        // The two Floater 360 screens run back to back, and each waits for its own Next press and
        // for its elements to leave.
        InitSIXTYScreen1();
        while (!NextTapped)
        {
            yield return true;
        }

        StopSIXTYScreen1();

        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }

        InitSIXTYScreen2();
        while (!NextTapped)
        {
            yield return true;
        }

        StopSIXTYScreen2();
        while (NumActive != GC.GetNumberActive())
        {
            yield return true;
        }


        // Third practice, waiting for a Floater 360.
        ui.HuntingtonSpecialcase = true;
        ui.timer.StopTime = true;
        Messenger<string>.AddListener("TrickDone", TrickDone);
        SixtyDone = false;
        EndMain();
        while (!SixtyDone)
        {
            yield return true;
        }
        Messenger<string>.RemoveListener("TrickDone", TrickDone);
        yield return new WaitForSeconds(2.0f);
        ui.timer.StopTime = false;
        ui.HuntingtonSpecialcase = false;

        ui.ActivateUI(false);

        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
        timeManager.PauseTime(1.0f);

        InitNext();
        InitSkip();

        NumActive = GC.GetNumberActive();

        page = 0;

        for (int i = 0; i < Page5.Length; ++i)
        {
            // On the last Page5 page, Next is relabelled Surf before it is shown; an empty Page5
            // leaves the label unchanged.
            if(i == Page5.Length - 1)
            {
                GC.SetText("Next" , Language.Translate("Surf"));
            }

            if (i == 0)
            {
                StartRiderPage(Language.GetTextAsset(Page5[page]));
                page++;
            }
            else
            {
                NextRiderPage(Language.GetTextAsset(Page5[page]));
                page++;
            }
            while (!NextTapped)
            {
                yield return true;
            }
            FadeRiderPage();
            while (!GC.PositionAtTarget("Speech", 0.01f))
            {
                yield return true;
            }
        }
        StopRiderPage();

        // Final hand-over: play resumes, and EndTutorial continues once its timer wait ends.
        EndMain();
    }

    /// <summary>
    /// A new instance starts with every EndMain call. It waits until achievements reports done and
    /// then zeroes the timer, which ends EndTutorial's wait on currentTime.
    /// </summary>
    private IEnumerator WaitForTricks()
    {
        Debug.Log("WAITING FOR TRICKS");
        ui.HuntingtonSpecialcase = false;
        while(!achievements.CheckAchievementsDone())
        {
            yield return true;
        }
        ui.timer.currentTime = 0.0f;
    }

    /// <summary>
    /// Returns the game to normal play. It clears the rider page, sets NextTapped so any wait on it
    /// ends, sets GM.skipPressed, removes every element and both listeners, unpauses time and shows
    /// the UI. It is called at each practice, after Page5 and from the skip handlers.
    /// </summary>
    private void EndMain()
    {	
        StopRiderPage();
        NextTapped = true;
        ui.HuntingtonSpecialcase = false;	
        GM.skipPressed = true;
        // RemoveAll also exits Next and Skip, which is why each later phase calls InitNext and
        // InitSkip again.
        RemoveAll();
        MainTutorialFinished = true;
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
        timeManager.UnpauseTime(1.0f);


        ui.ActivateUI(true);
		StartCoroutine("WaitForTricks");
		if (Debug.isDebugBuild)
		{
			Debug.Log("End Main");
		}
    }
   
    /// <summary>
    /// End-screen tap handler: Next behaves as in TouchTapMain, but Skip, relabelled Retry, sets
    /// GM.tutorialRetry instead of stopping a coroutine.
    /// </summary>
    private void TouchTapEnd(TouchInformation ti)
    {
        NextTapped = false;  
        if(GC.IsRegistered("Next" ))
        {
            if(GC.CheckForTap("Next" , (int)ti.Position.x , (int)ti.Position.y ))
            {
                NextTapped = true;
				if (Debug.isDebugBuild)
				{
                	Debug.Log("Next Tapped");
				}
            }
        }

        if(GC.IsRegistered("Skip" ))
        {
            if(GC.CheckForTap("Skip" , (int)ti.Position.x , (int)ti.Position.y ))
            {
                GM.tutorialRetry = true;
            }
        }
    }

    /// <summary>
    /// Shows the closing summary. It waits for MainTutorialFinished and then for
    /// ui.timer.currentTime to reach zero, decides win or lose from achievements, awards points and
    /// shows one rider page with the result.
    /// </summary>
    private IEnumerator EndTutorial()
    {
		// Defaults to the lose text; only a completed achievements check switches both Win and the
		// text.
		bool Win = false;
        string EndText = Language.GetTextAsset(LoseSpeech);
		while(!MainTutorialFinished)
		{
			yield return true;
		}

        // Checks every 0.1 seconds. WaitForTricks zeroes the time when achievements are done;
        // otherwise the timer has to run down on its own.
        while(ui.timer.currentTime > 0.0f)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        ui.ActivateUI(false);

        

        if (achievements.CheckAchievementsDone())
        {
			Win = true;
            EndText = Language.GetTextAsset(WinSpeech);
            
            
			// A win unlocks HuntingtonBeach and stores Huntington Beach under the NextBeach key.
			UnlockLocal("HuntingtonBeach");
			PlayerPrefs.SetString("NextBeach", "Huntington Beach");
        }
        
        // CalcScore has to run before formatting because it fills NewMondoPoints. Both values are
        // printed as whole numbers, such as 5500 and 266.
        CalcScore(Win);
        string Score = string.Format("{0:0}", (int)ui.score.score);
        string Mondo = string.Format("{0:0}", (int)NewMondoPoints);

        // Replaces the placeholder tokens; text without them is shown unchanged.
        EndText = EndText.Replace("(SCORE)", Score);
        EndText = EndText.Replace("(MONDO)", Mondo);

        // End-screen handlers replace the main ones, so Skip and B now request a retry instead of
        // ending the tutorial.
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListenerEnd);
        timeManager.PauseTime(1.0f);

        InitNext();
        InitSkip();


        int page = 0;

        StartRiderPage(EndText);
        
        // Labels are set after InitNext, InitSkip and StartRiderPage so they replace the defaults:
        // Skip reads Retry, and Next names the next step by result.
        GC.SetText("Skip" , Language.Translate("Retry"));
        
        if (Win)
        {
            GC.SetText("Next", Language.Translate("Next Beach"));
        }else{ 
            GC.SetText("Next", Language.Translate("Main Menu"));
        }

        // Only Next ends this wait; Retry sets GM.tutorialRetry but leaves the page up.
        while (!NextTapped)
        {
            yield return true;
        }
        // Marked complete as soon as Next is pressed, before the page finishes sliding away.
        GM.tutorialComplete = true;
        FadeRiderPage();
        while(!GC.PositionAtTarget("Speech",0.01f))
        {
            yield return true;
        }
        StopRiderPage();
        
       	// Cleanup reverses the setup above: listeners removed, time unpaused and every element
       	// exited.
       	Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTapEnd);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListenerEnd);
        timeManager.UnpauseTime(1.0f);

        RemoveAll();
    }
}
