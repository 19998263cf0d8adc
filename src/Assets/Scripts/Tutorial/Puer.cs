/*
 * Runs a scripted tutorial with game time paused. It alternates speech pages that slide in and
 * illustrated instruction screens, then hands control back to play until the player performs the
 * trick just taught (tube riding, Kerrupt Flip, then Floater 360) before the next section starts.
 * MainTutorial drives that sequence. EndTutorial starts alongside it, waits for
 * MainTutorialFinished and for the round timer to reach zero, then scores the run and shows a win
 * or lose page. Each element shown here is a named GuiController entry, so each Init screen has a
 * Stop partner that exits the same names. Taps and gamepad presses set the shared NextTapped flag,
 * which the coroutines poll every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
 
/// <summary>
/// Tutorial controller built on ControllableGenericBase, which supplies the LastButtonState
/// dictionary and the FInit and UpdateButtonStates calls used here; all tutorial flow runs in
/// coroutines rather than in Update.
/// </summary>
public class Puer : ControllableGenericBase 
{
	//reference to guiController 
	public GuiController GC;

	//set these in inspector
	public TextAsset[] Page1;
	public TextAsset[] Page2;
	public TextAsset[] Page3;
	public TextAsset[] Page4;
	public TextAsset[] Page5;
	/// <summary>
	/// Win and lose page text; EndTutorial replaces the tokens (SCORE) and (MONDO) in whichever one
	/// is chosen, so those tokens must appear literally in the assets for the numbers to show.
	/// </summary>
	public TextAsset WinSpeech;
	public TextAsset LoseSpeech;

	/// <summary>
	/// Inspector values are replaced at the start of MainTutorial by the UI's tutorial fonts chosen
	/// by screen width; font1 is used for body text and buttons, font2 for screen titles.
	/// </summary>
	public Font font1;
	public Font font2;
	
	//temp vars
	private bool InitDone;
	/// <summary>
	/// Set true by a hit on Next (touch) or a fresh A press (gamepad); cleared by every page or
	/// screen setup so an earlier press cannot skip the newly shown page.
	/// </summary>
	private bool NextTapped;
	/// <summary>
	/// Set by EndMain; EndTutorial stays idle until it becomes true, so the end sequence cannot
	/// begin before the first hand-back to play.
	/// </summary>
	private bool MainTutorialFinished;
	/// <summary>
	/// Switches the meaning of the B button in GamePadListener: false means skip the tutorial, true
	/// means retry on the end screen.
	/// </summary>
	private bool EndScreen;
	/// <summary>
	/// Running total loaded from and saved to the "mondoPoints" preference; NewMondoPoints holds
	/// only this run's gain for the end-page text.
	/// </summary>
	private int MondoPoints;
	private int NewMondoPoints;

	/// <summary>
	/// Each flag is cleared just before its practice phase and set by TrickDone when the matching
	/// trick name arrives.
	/// </summary>
	private bool BarrelDone;
	private bool KerruptDone;
	private bool SixtyDone;

	//get things we may need
	private TimeManager timeManager;
	private UI ui;
	private Achievements achievements;
	private LocationManager locationManager;
	/// <summary>
	/// Separate from the local GameObject named GM in Start, which is why Start assigns through
	/// this.GM.
	/// </summary>
	private GameManager GM;
		
	//Use this for initialization
	void Start () 
	{
		// Cleared before either coroutine starts so EndTutorial waits for the main sequence.
		MainTutorialFinished = false;

		// This local shadows the GM field; the component lookups below read from the tagged
		// GameObject, and the field is reached with this.GM.
		GameObject GM = GameObject.FindWithTag("GameManager");//get the GM object

		timeManager = (TimeManager)GM.GetComponent(typeof(TimeManager));

		achievements = (Achievements)GM.GetComponent(typeof(Achievements));

		locationManager = (LocationManager) GM.GetComponent(typeof(LocationManager));

		this.GM = (GameManager)GM.GetComponent(typeof(GameManager));

		GameObject UImanager = GameObject.FindWithTag("UI");//get UI object
		ui = (UI)UImanager.GetComponent(typeof(UI));

		// The locations array is filled before the lookup; the current location comes from the
		// "location" preference, defaulting to BurleighHeads.
		locationManager.FullPopulateLocationsArray();
		string name = PlayerPrefs.GetString("location", "BurleighHeads");
		Location l =  locationManager.GetLocation(name);

		// Overwrites the first three trick goals of the current location so each asks for one of
		// the three taught tricks; the location must have at least three LocationTricks entries or
		// indexing throws.
		l.LocationTricks[0]._num = 1;
		l.LocationTricks[0]._trick = LocationTrick.TricksNum.TubeRiding;

		l.LocationTricks[1]._num = 1;
		l.LocationTricks[1]._trick = LocationTrick.TricksNum.KerruptFlip;

		l.LocationTricks[2]._num = 1;
		l.LocationTricks[2]._trick = LocationTrick.TricksNum.Floater360;


		// Started by name so that StopCoroutine("MainTutorial") in the skip paths can stop it;
		// Unity only stops by name coroutines that were started by name.
		StartCoroutine("MainTutorial"); //start main tutorial
		StartCoroutine("EndTutorial"); //end tutorial

		// Both buttons begin as already pressed, so a button held while the scene loads is not
		// counted as a new press until it has been released once.
		LastButtonState = new Dictionary<GamePadButton, bool>(){{GamePadButton.Button_A,true},{GamePadButton.Button_B,true}};

		FInit();
	}

	/// <summary>
	/// Only flips InitDone on the first frame; no other per-frame work happens here.
	/// </summary>
	void Update () 
	{
		if(!InitDone)
		{

			InitDone = true;
		}
	}
	
	/// <summary>
	/// Builds the Skip button off-screen right (x = 1) and slides it to x = 0.43 near the top. It
	/// runs on real time, so it still animates while game time is paused.
	/// </summary>
	void InitSkip()
	{
		// Scales the bar image to the screen height against a 720-pixel reference; on a
		// 1080-pixel-high screen rescale is 1.5, so a 200×60 image becomes 300×90.
		float rescale = (float)Screen.height / 720;
				
		GC.CreateNew("Skip");
		GC.UseRealTime("Skip",true);
		GC.Activate("Skip",true);
		GC.ImageActive("Skip",true);
		GC.TextActive("Skip",true);
		GC.SetText("Skip",Language.Translate("Skip"));
		GC.SetImage("Skip","whitebar"); 
		Vector2 p = GC.GetImagePixelWH("Skip");
		GC.SetImagePixelWH("Skip",p.x*rescale,p.y*rescale);
		GC.SetTextColour("Skip",Color.black);
		GC.SetImageColour("Skip",Color.white);
		GC.TextAlign("Skip",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Skip",TextAnchor.MiddleCenter);
		GC.SetTextOffset("Skip",new Vector2(-0.1f,0f));
		GC.SetFont("Skip",font1);

		GC.SetPosition("Skip",new Vector3(1f,0.4f,0f));
		GC.SetTarget("Skip",new Vector3(0.43f,0.4f,0f));

		// With a gamepad connected, the button also shows the B glyph, matching the B handling in
		// GamePadListener.
		if (GamePadController.Instance.CurrentDevice != null)
		{
			GC.SetControllerButtonTexture("Skip", 
                GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B));
		}
	}

	/// <summary>
	/// Same construction as the Skip button but yellow and placed low at y = -0.4. It shows the A
	/// glyph because A sets NextTapped in GamePadListener.
	/// </summary>
	void InitNext()
	{
		float rescale = (float)Screen.height / 720;
				
		GC.CreateNew("Next");
		GC.UseRealTime("Next",true);
		GC.Activate("Next",true);
		GC.ImageActive("Next",true);
		GC.TextActive("Next",true);
		GC.SetText("Next",Language.Translate("Next"));
		GC.SetImage("Next","whitebar"); 
		Vector2 p = GC.GetImagePixelWH("Next");
		GC.SetImagePixelWH("Next",p.x*rescale,p.y*rescale);
		GC.SetTextColour("Next",Color.black);
		GC.SetImageColour("Next",Color.yellow);
		GC.TextAlign("Next",TextAlignment.Center,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Next",TextAnchor.MiddleCenter);
		GC.SetTextOffset("Next",new Vector2(-0.1f,0f));
		GC.SetFont("Next",font1);

		GC.SetPosition("Next",new Vector3(1f,-0.4f,0f));
		GC.SetTarget("Next",new Vector3(0.43f,-0.4f,0f));


		if (GamePadController.Instance.CurrentDevice != null)
		{
			GC.SetControllerButtonTexture("Next", 
				GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A));
		}
	}

	/// <summary>
	/// Opens a speech page: the rider image slides in from the left, and a dark translucent speech
	/// frame holding _speech slides in from the right. The Next button is moved to its shown
	/// position at x = 0.45.
	/// </summary>
	void StartRiderPage(string _speech)
	{
		float speechHeight = 0f;
		float riderPos = -0.51f;
		// Reset so only a press made after this page appears can advance it.
		NextTapped = false;
				
		GC.CreateNew("Rider");
		GC.UseRealTime("Rider",true);
		GC.Activate("Rider",true);
		GC.ImageActive("Rider",true);
		GC.TextActive("Rider",false);
		GC.SetImage("Rider","irons");
		GC.SetImageAnchor("Rider",TextAnchor.LowerCenter); 
		// The image is anchored at its lower centre, so riderPos = -0.51 places the rider's feet
		// near the bottom of the screen.
		GC.SetPosition("Rider", new Vector3(-1f,riderPos,0f));
		GC.SetTarget("Rider",new Vector3(-0.37f,riderPos,0f));
		GC.SetImageLayer("Rider",2);
		GC.SetScale("Rider",1f,1f,true);


		// The Speech element is created once per rider section; later pages only change its text
		// through NextRiderPage.
		GC.CreateNew("Speech");
		GC.UseRealTime("Speech",true);
		GC.Activate("Speech",true);
		GC.ImageActive("Speech",true);
		GC.TextActive("Speech",true);
		GC.SetText("Speech",_speech);
		GC.SetImage("Speech","frame");
		GC.SetTextColour("Speech",Color.white);
		GC.SetImageColour("Speech",new Color(0f,0f,0f,0.6f));
		GC.TextAlign("Speech",TextAlignment.Left,TextAnchor.MiddleLeft);
		GC.SetImageAnchor("Speech",TextAnchor.MiddleCenter); 
		GC.SetFont("Speech",font1);

		GC.SetPosition("Speech",new Vector3(1f,speechHeight,0f));
		GC.SetTarget("Speech",new Vector3(0.1f,speechHeight,0f));
		GC.TextShadowActive("Speech",true);
		GC.SetTextOffset("Speech",new Vector2(-0.3f,0f));
		GC.SetScale("Speech",1.5f,1.5f,false);

		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}

	/// <summary>
	/// Sends the speech frame and Next button back off-screen right; the caller waits for Speech to
	/// reach x = 1 before showing the next page, which gives the slide-out, slide-in effect.
	/// </summary>
	void FadeRiderPage()
	{
		NextTapped = false;
		GC.SetTarget("Speech",new Vector3(1f,0f,0f));
		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// Reuses the Speech element left off-screen by FadeRiderPage: it swaps the text first, then
	/// targets it back to x = 0.1 so the new text slides in.
	/// </summary>
	void NextRiderPage(string _speech)
	{
		NextTapped = false;

		GC.SetText("Speech",_speech);
		GC.SetTarget("Speech",new Vector3(0.1f,0f,0f));
		
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}

	/// <summary>
	/// Exits the rider and speech elements together; EndMain also calls this, whether or not a
	/// rider page is on screen.
	/// </summary>
	void StopRiderPage()
	{
		NextTapped = false;
		GC.Exit("Rider");
		GC.Exit("Speech");
	}

	/// <summary>
	/// Tube-riding instruction screen: a title rising from below and two overlapping tilted device
	/// frames (a faint one at -6° and a solid one at +6°). The frames hold a screenshot with tilt
	/// instructions, an arrow, a surfer and a balance bar, layered 1 to 3. Every element starts at
	/// y = -1 and rises to its target.
	/// </summary>
	void InitBarrelScreen()
	{
		NextTapped = false;

		GC.CreateNew("Title");
		GC.UseRealTime("Title",true);
		GC.Activate("Title",true);
		GC.ImageActive("Title",false);
		GC.TextActive("Title",true);
		// Text-only element; the image is turned off, so only the translated title shows.
		GC.SetPosition("Title",new Vector3(0f,-1f,0f));
		GC.SetTarget("Title",new Vector3(0f,-0.4f,0f));
		GC.SetText("Title",Language.Translate("Tube Riding"));
		GC.SetFont("Title",font2);
		GC.TextShadowActive("Title",true);


		GC.CreateNew("iphone2");
		GC.UseRealTime("iphone2",true);
		GC.Activate("iphone2",true);
		GC.ImageActive("iphone2",true);
		GC.TextActive("iphone2",false);
		GC.SetImage("iphone2","frame");
		GC.SetScale("iphone2",1f,1f,true);
		GC.SetPosition("iphone2",new Vector3(0f,-1f,0f));
		GC.SetTarget("iphone2",new Vector3(0f,0.1f,0f));
		GC.SetRotation("iphone2",-6f);
		// Alpha 0.3 keeps this second frame as a faint backdrop behind the opaque frame drawn on
		// layer 1.
		GC.SetImageColour("iphone2", new Color(1f,1f,1f,0.3f));

		GC.CreateNew("iphone");
		GC.UseRealTime("iphone",true);
		GC.Activate("iphone",true);
		GC.ImageActive("iphone",true);
		GC.TextActive("iphone",false);
		GC.SetImage("iphone","frame");
		GC.SetScale("iphone",1f,1f,true);
		GC.SetPosition("iphone",new Vector3(0f,-1f,0f));
		GC.SetTarget("iphone",new Vector3(0f,0.1f,0f));
		GC.SetRotation("iphone",6f);
		GC.SetImageLayer("iphone",1);

		GC.CreateNew("iphoneimage");
		GC.UseRealTime("iphoneimage",true);
		GC.Activate("iphoneimage",true);
		GC.ImageActive("iphoneimage",true);
		GC.TextActive("iphoneimage",true);
		GC.SetImage("iphoneimage","img_07");
		GC.SetScale("iphoneimage",1f,1f,true);
		GC.SetPosition("iphoneimage",new Vector3(0f,-1f,0f));
		GC.SetTarget("iphoneimage",new Vector3(0f,0.1f,0f));
		GC.SetFont("iphoneimage",font1);
		GC.SetText("iphoneimage",Language.Translate("Tilt your device to control")+"\n"+Language.Translate("Surfer in the Barrel, try it!"));
		GC.SetTextOffset("iphoneimage",new Vector2(0f,-0.3f));
		GC.TextShadowActive("iphoneimage",true);
		GC.SetRotation("iphoneimage",6f);
		GC.SetImageLayer("iphoneimage",2);


		GC.CreateNew("GreenArrow");
		GC.UseRealTime("GreenArrow",true);
		GC.Activate("GreenArrow",true);
		GC.ImageActive("GreenArrow",true);
		GC.TextActive("GreenArrow",false);
		GC.SetImage("GreenArrow","green_arrow");
		GC.SetScale("GreenArrow",1f,1f);
		GC.SetPosition("GreenArrow",new Vector3(0f,-1f,0f));
		GC.SetTarget("GreenArrow",new Vector3(0f,0.1f,0f));
		GC.SetImageLayer("GreenArrow",1);

		GC.CreateNew("Chap");
		GC.UseRealTime("Chap",true);
		GC.Activate("Chap",true);
		GC.ImageActive("Chap",true);
		GC.TextActive("Chap",false);
		GC.SetImage("Chap","man_6");
		GC.SetScale("Chap",1f,1f,true);
		GC.SetPosition("Chap",new Vector3(0f,-1f,0f));
		GC.SetTarget("Chap",new Vector3(0f,0.08f,0f));
		GC.SetImageLayer("Chap",3);


		GC.CreateNew("bar");
		GC.UseRealTime("bar",true);
		GC.Activate("bar",true);
		GC.ImageActive("bar",true);
		GC.TextActive("bar",false);
		GC.SetImage("bar","balanceBar");
		GC.SetScale("bar",1f,1f,true);
		GC.SetPosition("bar",new Vector3(0f,-1f,0f));
		GC.SetTarget("bar",new Vector3(0f,-0.03f,0f));
		GC.SetImageLayer("bar",3);

		// Brings Next back on-screen; StopBarrelScreen sends it away again.
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}
	
	/// <summary>
	/// Exits exactly the seven names created by InitBarrelScreen and hides Next. MainTutorial then
	/// waits for the active count to drop before building the next screen, which reuses names such
	/// as Title.
	/// </summary>
	void StopBarrelScreen()
	{
		GC.Exit("Title");
		GC.Exit("iphone2");
		GC.Exit("iphone");
		GC.Exit("iphoneimage");
		GC.Exit("GreenArrow");
		GC.Exit("Chap");
		GC.Exit("bar");

		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// Energy-bar screen: a title, a device frame with a screenshot and caption, three level
	/// labels, and the energy bar. Its element names overlap with the barrel screen's (Title,
	/// iphone, iphoneimage, bar), so it must only be built after that screen's elements are gone.
	/// </summary>
	void InitBarScreen()
	{
		NextTapped = false;
		
		GC.CreateNew("Title");
		GC.UseRealTime("Title",true);
		GC.Activate("Title",true);
		GC.ImageActive("Title",false);
		GC.TextActive("Title",true);
		GC.SetPosition("Title",new Vector3(0f,-1f,0f));
		GC.SetTarget("Title",new Vector3(0f,-0.4f,0f));
		GC.SetText("Title",Language.Translate("Energy Bar Colours"));
		GC.SetFont("Title",font2);
		GC.TextShadowActive("Title",true);
		
		GC.CreateNew("iphone");
		GC.UseRealTime("iphone",true);
		GC.Activate("iphone",true);
		GC.ImageActive("iphone",true);
		GC.TextActive("iphone",false);
		GC.SetImage("iphone","frame");
		GC.SetScale("iphone",1f,1f,true);
		GC.SetPosition("iphone",new Vector3(0f,-1f,0f));
		GC.SetTarget("iphone",new Vector3(0f,0.1f,0f));
		GC.SetImageLayer("iphone",1);
		
		GC.CreateNew("iphoneimage");
		GC.UseRealTime("iphoneimage",true);
		GC.Activate("iphoneimage",true);
		GC.ImageActive("iphoneimage",true);
		GC.TextActive("iphoneimage",true);
		GC.SetImage("iphoneimage","img_01");
		GC.SetScale("iphoneimage",1f,1f,true);
		GC.SetPosition("iphoneimage",new Vector3(0f,-1f,0f));
		GC.SetTarget("iphoneimage",new Vector3(0f,0.1f,0f));
		GC.SetImageLayer("iphoneimage",2);
		GC.SetText("iphoneimage",Language.Translate("The more energy you have the more extreme the")+"\n"+Language.Translate("manouvers you can perform."));
		GC.SetTextOffset("iphoneimage",new Vector2(0f,-0.28f));
		GC.SetFont("iphoneimage",font1);
		GC.TextShadowActive("iphoneimage",true);
		
		// The three level arrows are rotated 90° and stretched along x by 0.5, 1.0 and 1.5, so
		// their lengths grow with the level; the first slides in from the left, the second from
		// below and the third from the right.
		GC.CreateNew("Arrow1");
		GC.UseRealTime("Arrow1",true);
		GC.Activate("Arrow1",true);
		GC.ImageActive("Arrow1",true);
		GC.TextActive("Arrow1",true);
		GC.SetImage("Arrow1","white_arrow_2");
		GC.SetScale("Arrow1",0.5f,0.6f,true);
		GC.SetPosition("Arrow1",new Vector3(-1f,0.05f,0f));
		GC.SetTarget("Arrow1",new Vector3(-0.1f,0.05f,0f));
		GC.SetImageLayer("Arrow1",1);
		GC.SetText("Arrow1",Language.Translate("Level 1"));
		GC.SetTextOffset("Arrow1",new Vector2(0f,0.1f));
		GC.SetFont("Arrow1",font1);
		GC.TextShadowActive("Arrow1",true);
		GC.SetImageLayer("Arrow1",3);
		GC.SetRotation("Arrow1",90f);

		GC.CreateNew("Arrow2");
		GC.UseRealTime("Arrow2",true);
		GC.Activate("Arrow2",true);
		GC.ImageActive("Arrow2",true);
		GC.TextActive("Arrow2",true);
		GC.SetImage("Arrow2","white_arrow_2");
		GC.SetScale("Arrow2",1f,0.6f,true);
		GC.SetPosition("Arrow2",new Vector3(0f,-1f,0f));
		GC.SetTarget("Arrow2",new Vector3(0f,0.06f,0f));
		GC.SetImageLayer("Arrow2",1);
		GC.SetText("Arrow2",Language.Translate("Level 2"));
		GC.SetTextOffset("Arrow2",new Vector2(0f,0.15f));
		GC.SetFont("Arrow2",font1);
		GC.TextShadowActive("Arrow2",true);
		GC.SetImageLayer("Arrow2",3);
		GC.SetRotation("Arrow2",90f);
		
		GC.CreateNew("Arrow3");
		GC.UseRealTime("Arrow3",true);
		GC.Activate("Arrow3",true);
		GC.ImageActive("Arrow3",true);
		GC.TextActive("Arrow3",true);
		GC.SetImage("Arrow3","white_arrow_2");
		GC.SetScale("Arrow3",1.5f,0.6f,true);
		GC.SetPosition("Arrow3",new Vector3(1f,0.05f,0f));
		GC.SetTarget("Arrow3",new Vector3(0.1f,0.09f,0f));
		GC.SetImageLayer("Arrow3",1);
		GC.SetText("Arrow3",Language.Translate("Level 3"));
		GC.SetTextOffset("Arrow3",new Vector2(0f,0.16f));
		GC.SetFont("Arrow3",font1);
		GC.TextShadowActive("Arrow3",true);
		GC.SetImageLayer("Arrow3",3);
		GC.SetRotation("Arrow3",90f);


		GC.CreateNew("bar");
		GC.UseRealTime("bar",true);
		GC.Activate("bar",true);
		GC.ImageActive("bar",true);
		GC.TextActive("bar",false);
		GC.SetImage("bar","ngrBar");
		GC.SetScale("bar",1f,1f,true);
		GC.SetPosition("bar",new Vector3(0f,-1f,0f));
		GC.SetTarget("bar",new Vector3(0f,-0.07f,0f));
		GC.SetImageLayer("bar",3);

		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}
	
	/// <summary>
	/// Counterpart of InitBarScreen; it exits the same seven names and hides Next.
	/// </summary>
	void StopBarScreen()
	{
		GC.Exit("Title");
		GC.Exit("iphone");
		GC.Exit("iphoneimage");
		GC.Exit("Arrow1");
		GC.Exit("Arrow2");
		GC.Exit("Arrow3");
		GC.Exit("bar");
		
		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// Three captioned arrows in green, yellow and red, arriving from the left, bottom and right,
	/// each labelled with a wave difficulty.
	/// </summary>
	void InitArrowScreen()
	{
		NextTapped = false;

		GC.CreateNew("GreenArrow");
		GC.UseRealTime("GreenArrow",true);
		GC.Activate("GreenArrow",true);
		GC.ImageActive("GreenArrow",true);
		GC.TextActive("GreenArrow",true);
		GC.SetImage("GreenArrow","green_arrow");
		GC.SetScale("GreenArrow",1.2f,1.2f,true);
		GC.SetPosition("GreenArrow",new Vector3(-1f,0f,0f));
		GC.SetTarget("GreenArrow",new Vector3(-0.3f,0f,0f));
		GC.SetImageLayer("GreenArrow",1);
		GC.SetText("GreenArrow",Language.Translate("Easy and\nGood Wave!"));
		GC.SetTextOffset("GreenArrow",new Vector2(0f,0.18f));
		GC.SetFont("GreenArrow",font1);
		GC.TextShadowActive("GreenArrow",true);


		GC.CreateNew("YellowArrow");
		GC.UseRealTime("YellowArrow",true);
		GC.Activate("YellowArrow",true);
		GC.ImageActive("YellowArrow",true);
		GC.TextActive("YellowArrow",true);
		GC.SetImage("YellowArrow","yellow_arrow");
		GC.SetScale("YellowArrow",1.2f,1.2f,true);
		GC.SetPosition("YellowArrow",new Vector3(-0f,-1f,0f));
		GC.SetTarget("YellowArrow",new Vector3(-0f,0f,0f));
		GC.SetImageLayer("YellowArrow",1);
		GC.SetText("YellowArrow",Language.Translate("Medium and not\nso perfect Wave!"));
		GC.SetTextOffset("YellowArrow",new Vector2(0f,0.18f));
		GC.SetFont("YellowArrow",font1);
		GC.TextShadowActive("YellowArrow",true);

		GC.CreateNew("RedArrow");
		GC.UseRealTime("RedArrow",true);
		GC.Activate("RedArrow",true);
		GC.ImageActive("RedArrow",true);
		GC.TextActive("RedArrow",true);
		GC.SetImage("RedArrow","red_arrow");
		GC.SetScale("RedArrow",1.2f,1.2f,true);
		GC.SetPosition("RedArrow",new Vector3(1f,0f,0f));
		GC.SetTarget("RedArrow",new Vector3(0.3f,0f,0f));
		GC.SetImageLayer("RedArrow",1);
		GC.SetText("RedArrow",Language.Translate("Hard and\nshort wave"));
		GC.SetTextOffset("RedArrow",new Vector2(0f,0.18f));
		GC.SetFont("RedArrow",font1);
		GC.TextShadowActive("RedArrow",true);

		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}

	/// <summary>
	/// Counterpart of InitArrowScreen; it exits its three arrows and hides Next.
	/// </summary>
	void StopArrowScreen()
	{
		GC.Exit("GreenArrow");
		GC.Exit("YellowArrow");
		GC.Exit("RedArrow");
		
		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// Kerrupt Flip screen: three numbered steps with pictures and stick diagrams. The numbers
	/// pulse one after another through Flash. Fifteen elements are created, and StopKerruptScreen
	/// must exit all of them.
	/// </summary>
	void InitKerruptScreen()
	{
		NextTapped = false;
		// Despite their names, moveTextX is added to y coordinates and moveTextY to x coordinates
		// throughout this method.
		float moveTextX = 0.05f;
		float moveTextY = -0.05f;
		
		GC.CreateNew("Title");
		GC.UseRealTime("Title",true);
		GC.Activate("Title",true);
		GC.ImageActive("Title",false);
		GC.TextActive("Title",true);
		GC.SetPosition("Title",new Vector3(0f,-1f,0f));
		GC.SetTarget("Title",new Vector3(0f,-0.4f,0f));
		GC.SetText("Title",Language.Translate("Perform an Kerrupt"));
		GC.SetFont("Title",font2);
		GC.TextShadowActive("Title",true);
		
		GC.CreateNew("one");
		GC.UseRealTime("one",true);
		GC.Activate("one",true);
		GC.ImageActive("one",true);
		GC.TextActive("one",false);
		GC.SetImage("one","n1");
		GC.SetScale("one",0.6f,0.6f);
		GC.SetPosition("one",new Vector3(-1f,0.3f,0f));
		GC.SetTarget("one",new Vector3(-0.37f,0.3f,0f));
		// Flash delays of 0, 20 and 40 frames stagger the pulses of the step numbers one, two and
		// three.
		StartCoroutine(Flash("one",0,0.6f));

		GC.CreateNew("NRG");
		GC.UseRealTime("NRG",true);
		GC.Activate("NRG",true);
		GC.ImageActive("NRG",true);
		GC.TextActive("NRG",true);
		GC.SetImage("NRG","ngrBarL1");
		GC.SetScale("NRG",1f,1f);
		GC.SetPosition("NRG",new Vector3(-1f,0.0f,0f));
		GC.SetTarget("NRG",new Vector3(-0.3f,0.23f,0f));
		GC.SetImageLayer("NRG",1);
		GC.SetText("NRG",Language.Translate("Energy Level 1 full"));
		GC.SetTextOffset("NRG",new Vector2(0f,-0.06f));
		GC.SetFont("NRG",font1);
		GC.TextShadowActive("NRG",true);
	
		GC.CreateNew("two");
		GC.UseRealTime("two",true);
		GC.Activate("two",true);
		GC.ImageActive("two",true);
		GC.TextActive("two",false);
		GC.SetImage("two","n2");
		GC.SetScale("two",0.6f,0.6f);
		GC.SetPosition("two",new Vector3(-0.18f,-1f,0f));
		// With moveTextY = -0.05 and moveTextX = 0.05, step two ends at x = -0.18 - 0.05 = -0.23,
		// y = 0 + 0.05 = 0.05.
		GC.SetTarget("two",new Vector3(-0.18f+moveTextY,-0f+moveTextX,0f));
		StartCoroutine(Flash("two",20,0.6f));

		GC.CreateNew("Image2");
		GC.UseRealTime("Image2",true);
		GC.Activate("Image2",true);
		GC.ImageActive("Image2",true);
		GC.TextActive("Image2",true);
		GC.SetImage("Image2","img_4");
		GC.SetScale("Image2",0.8f,0.8f);
		GC.SetPosition("Image2",new Vector3(-0f,-1f,0f));
		GC.SetTarget("Image2",new Vector3(-0f+moveTextY,-0.1f+moveTextX,0f));
		GC.SetImageLayer("Image2",0);
		GC.SetText("Image2",Language.Translate("Catch wave and gain speed."));
		GC.SetTextOffset("Image2",new Vector2(-0f,-0.2f));
		GC.SetFont("Image2",font1);
		GC.TextAlign("Image2",TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.TextShadowActive("Image2",true);
		
		// From here the x shift is -0.03, so step three and its diagrams sit slightly right of
		// where the first value would put them; for example, three ends at x = 0.04, y = 0.25.
		moveTextY = -0.03f;
		GC.CreateNew("three");
		GC.UseRealTime("three",true);
		GC.Activate("three",true);
		GC.ImageActive("three",true);
		GC.TextActive("three",false);
		GC.SetImage("three","n3");
		GC.SetScale("three",0.6f,0.6f);
		GC.SetPosition("three",new Vector3(0.07f,-1f,0f));
		GC.SetTarget("three",new Vector3(0.07f+moveTextY,0.20f+moveTextX,0f));
		StartCoroutine(Flash("three",40,0.6f));

		GC.CreateNew("Image3");
		GC.UseRealTime("Image3",true);
		GC.Activate("Image3",true);
		GC.ImageActive("Image3",true);
		GC.TextActive("Image3",true);
		GC.SetImage("Image3","img_5");
		GC.SetScale("Image3",0.8f,0.8f);
		GC.SetPosition("Image3",new Vector3(0.25f,-1f,0f));
		GC.SetTarget("Image3",new Vector3(0.25f+moveTextY,0.1f+moveTextX,0f));
		GC.SetImageLayer("Image3",0);
		GC.SetText("Image3",Language.Translate("At top of wave")+"\n"+Language.Translate("Push Up on Left Stick!")+"\n"+Language.Translate("And any direction on Right!"));
		GC.SetTextOffset("Image3",new Vector2(-0.1f,-0.25f));
		GC.SetFont("Image3",font1);
		GC.TextAlign("Image3",TextAlignment.Left,TextAnchor.MiddleLeft);
		GC.TextShadowActive("Image3",true);
			
		// Stick diagram: two pad images, one arrow above the left pad and four arrows around the
		// right pad. The rotations are -90° for up, 90° for down, 0° for left and 180° for right,
		// which gives the arrow image's directions.
		GC.CreateNew("3Left");
		GC.UseRealTime("3Left",true);
		GC.Activate("3Left",true);
		GC.ImageActive("3Left",true);
		GC.TextActive("3Left",false);
		GC.SetImage("3Left","leftPad");
		GC.SetScale("3Left",0.5f,0.5f);
		GC.SetPosition("3Left",new Vector3(0.15f,-1f,0f));
		GC.SetTarget("3Left",new Vector3(0.15f+moveTextY,0.05f+moveTextX,0f));
		GC.SetImageLayer("3Left",1);
		
		GC.CreateNew("3LeftSel");
		GC.UseRealTime("3LeftSel",true);
		GC.Activate("3LeftSel",true);
		GC.ImageActive("3LeftSel",true);
		GC.TextActive("3LeftSel",false);
		GC.SetImage("3LeftSel","selection_arrow");
		GC.SetScale("3LeftSel",0.5f,0.5f);
		GC.SetPosition("3LeftSel",new Vector3(0.15f,-1f,0f));
		GC.SetTarget("3LeftSel",new Vector3(0.15f+moveTextY,0.08f+moveTextX,0f));
		GC.SetRotation("3LeftSel",-90f);
		GC.SetImageLayer("3LeftSel",2);
				
		GC.CreateNew("3Right");
		GC.UseRealTime("3Right",true);
		GC.Activate("3Right",true);
		GC.ImageActive("3Right",true);
		GC.TextActive("3Right",false);
		GC.SetImage("3Right","rightPad");
		GC.SetScale("3Right",0.5f,0.5f);
		GC.SetPosition("3Right",new Vector3(0.35f,-1f,0f));
		GC.SetTarget("3Right",new Vector3(0.35f+moveTextY,0.05f+moveTextX,0f));
		GC.SetImageLayer("3Right",1);
		
		GC.CreateNew("3RightU");
		GC.UseRealTime("3RightU",true);
		GC.Activate("3RightU",true);
		GC.ImageActive("3RightU",true);
		GC.TextActive("3RightU",false);
		GC.SetImage("3RightU","selection_arrow");
		GC.SetScale("3RightU",0.5f,0.5f);
		GC.SetPosition("3RightU",new Vector3(0.35f,-1f,0f));
		GC.SetTarget("3RightU",new Vector3(0.35f+moveTextY,0.09f+moveTextX,0f));
		GC.SetRotation("3RightU",-90f);
		GC.SetImageLayer("3RightU",2);
			
		
		GC.CreateNew("3RightD");
		GC.UseRealTime("3RightD",true);
		GC.Activate("3RightD",true);
		GC.ImageActive("3RightD",true);
		GC.TextActive("3RightD",false);
		GC.SetImage("3RightD","selection_arrow");
		GC.SetScale("3RightD",0.5f,0.5f);
		GC.SetPosition("3RightD",new Vector3(0.35f,-1f,0f));
		GC.SetTarget("3RightD",new Vector3(0.35f+moveTextY,0.01f+moveTextX,0f));
		GC.SetRotation("3RightD",90f);
		GC.SetImageLayer("3RightD",2);
		
		GC.CreateNew("3RightL");
		GC.UseRealTime("3RightL",true);
		GC.Activate("3RightL",true);
		GC.ImageActive("3RightL",true);
		GC.TextActive("3RightL",false);
		GC.SetImage("3RightL","selection_arrow");
		GC.SetScale("3RightL",0.5f,0.5f);
		GC.SetPosition("3RightL",new Vector3(0.35f,-1f,0f));
		GC.SetTarget("3RightL",new Vector3(0.325f+moveTextY,0.05f+moveTextX,0f));
		GC.SetRotation("3RightL",0f);
		GC.SetImageLayer("3RightL",2);
		
		GC.CreateNew("3RightR");
		GC.UseRealTime("3RightR",true);
		GC.Activate("3RightR",true);
		GC.ImageActive("3RightR",true);
		GC.TextActive("3RightR",false);
		GC.SetImage("3RightR","selection_arrow");
		GC.SetScale("3RightR",0.5f,0.5f);
		GC.SetPosition("3RightR",new Vector3(0.35f,-1f,0f));
		GC.SetTarget("3RightR",new Vector3(0.375f+moveTextY,0.05f+moveTextX,0f));
		GC.SetRotation("3RightR",180f);
		GC.SetImageLayer("3RightR",2);
		
		GC.CreateNew("3Chap");
		GC.UseRealTime("3Chap",true);
		GC.Activate("3Chap",true);
		GC.ImageActive("3Chap",true);
		GC.TextActive("3Chap",false);
		GC.SetImage("3Chap","man_2");
		GC.SetScale("3Chap",0.6f,0.6f);
		GC.SetPosition("3Chap",new Vector3(0.3f,-1f,0f));
		GC.SetTarget("3Chap",new Vector3(0.3f+moveTextY,0.14f+moveTextX,0f));
		GC.SetImageLayer("3Chap",3);
	
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}
	
	/// <summary>
	/// Exits all fifteen Kerrupt elements and hides Next; the names must stay in step with
	/// InitKerruptScreen.
	/// </summary>
	void StopKerruptScreen()
	{
		GC.Exit("Title");
		GC.Exit("one");
		GC.Exit("NRG");
		GC.Exit("two");
		GC.Exit("Image2");
		GC.Exit("three");
		GC.Exit("Image3");
		GC.Exit("3Left");
		GC.Exit("3LeftSel");
		GC.Exit("3Right");
		GC.Exit("3RightU");
		GC.Exit("3RightD");
		GC.Exit("3RightL");
		GC.Exit("3RightR");
		GC.Exit("3Chap");

		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// First Floater 360 screen: an energy-bar reminder (step one) and a left-stick instruction to
	/// reach the top of the wave (step two).
	/// </summary>
	void InitSIXTYScreen1()
	{
		NextTapped = false;
		float moveTextX = 0.05f;
		float moveTextY = -0.05f;
		
		GC.CreateNew("Title");
		GC.UseRealTime("Title",true);
		GC.Activate("Title",true);
		GC.ImageActive("Title",false);
		GC.TextActive("Title",true);
		GC.SetPosition("Title",new Vector3(0f,-1f,0f));
		GC.SetTarget("Title",new Vector3(0f,-0.4f,0f));
		GC.SetText("Title",Language.Translate("Perform an Floater 360"));
		GC.SetFont("Title",font2);
		GC.TextShadowActive("Title",true);
		
		GC.CreateNew("one");
		GC.UseRealTime("one",true);
		GC.Activate("one",true);
		GC.ImageActive("one",true);
		GC.TextActive("one",false);
		GC.SetImage("one","n1");
		GC.SetScale("one",0.6f,0.6f);
		GC.SetPosition("one",new Vector3(-1f,0.08f,0f));
		GC.SetTarget("one",new Vector3(-0.37f,0.08f,0f));
		StartCoroutine(Flash("one",0,0.6f));

		GC.CreateNew("NRG");
		GC.UseRealTime("NRG",true);
		GC.Activate("NRG",true);
		GC.ImageActive("NRG",true);
		GC.TextActive("NRG",true);
		GC.SetImage("NRG","ngrBarL1");
		GC.SetScale("NRG",1f,1f);
		GC.SetPosition("NRG",new Vector3(-1f,0f,0f));
		GC.SetTarget("NRG",new Vector3(-0.3f,0f,0f));
		GC.SetImageLayer("NRG",1);
		GC.SetText("NRG",Language.Translate("Energy Level 1 full"));
		GC.SetTextOffset("NRG",new Vector2(0f,-0.06f));
		GC.SetFont("NRG",font1);
		GC.TextShadowActive("NRG",true);
		
		// moveTextY = -0.03 shifts x and moveTextX = -0.1 shifts y; for example, "two" ends at x =
		// 0.04, y = 0.08.
		moveTextY = -0.03f;
		moveTextX = -0.1f;
		GC.CreateNew("two");
		GC.UseRealTime("two",true);
		GC.Activate("two",true);
		GC.ImageActive("two",true);
		GC.TextActive("two",false);
		GC.SetImage("two","n2");
		GC.SetScale("two",0.6f,0.6f);
		GC.SetPosition("two",new Vector3(0.07f+moveTextY,-1f,0f));
		GC.SetTarget("two",new Vector3(0.07f+moveTextY,0.18f+moveTextX,0f));
		StartCoroutine(Flash("two",20,0.6f));
		
	
		
		GC.CreateNew("Image3");
		GC.UseRealTime("Image3",true);
		GC.Activate("Image3",true);
		GC.ImageActive("Image3",true);
		GC.TextActive("Image3",true);
		GC.SetImage("Image3","img_5");
		GC.SetScale("Image3",0.8f,0.8f);
		GC.SetPosition("Image3",new Vector3(0.25f+moveTextY,-1f,0f));
		GC.SetTarget("Image3",new Vector3(0.25f+moveTextY,0.1f+moveTextX,0f));
		GC.SetImageLayer("Image3",0);
		GC.SetText("Image3",Language.Translate("Use Left Stick to goto")+"\n"+Language.Translate("top of wave!"));
		GC.SetTextOffset("Image3",new Vector2(-0f,-0.2f));
		GC.SetFont("Image3",font1);
		GC.TextAlign("Image3",TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.TextShadowActive("Image3",true);
		
		GC.CreateNew("3Left");
		GC.UseRealTime("3Left",true);
		GC.Activate("3Left",true);
		GC.ImageActive("3Left",true);
		GC.TextActive("3Left",false);
		GC.SetImage("3Left","leftPad");
		GC.SetScale("3Left",0.5f,0.5f);
		GC.SetPosition("3Left",new Vector3(0.15f,-1f,0f));
		GC.SetTarget("3Left",new Vector3(0.15f+moveTextY,0.05f+moveTextX,0f));
		GC.SetImageLayer("3Left",1);
		
		GC.CreateNew("3LeftSel");
		GC.UseRealTime("3LeftSel",true);
		GC.Activate("3LeftSel",true);
		GC.ImageActive("3LeftSel",true);
		GC.TextActive("3LeftSel",false);
		GC.SetImage("3LeftSel","selection_arrow");
		GC.SetScale("3LeftSel",0.5f,0.5f);
		GC.SetPosition("3LeftSel",new Vector3(0.15f,-1f,0f));
		GC.SetTarget("3LeftSel",new Vector3(0.15f+moveTextY,0.08f+moveTextX,0f));
		GC.SetRotation("3LeftSel",-90f);
		GC.SetImageLayer("3LeftSel",2);
				
		GC.CreateNew("3Right");
		GC.UseRealTime("3Right",true);
		GC.Activate("3Right",true);
		GC.ImageActive("3Right",true);
		GC.TextActive("3Right",false);
		GC.SetImage("3Right","rightPad");
		GC.SetScale("3Right",0.5f,0.5f);
		GC.SetPosition("3Right",new Vector3(0.35f,-1f,0f));
		GC.SetTarget("3Right",new Vector3(0.35f+moveTextY,0.05f+moveTextX,0f));
		GC.SetImageLayer("3Right",1);
				
		GC.CreateNew("3Chap");
		GC.UseRealTime("3Chap",true);
		GC.Activate("3Chap",true);
		GC.ImageActive("3Chap",true);
		GC.TextActive("3Chap",false);
		GC.SetImage("3Chap","man_2");
		GC.SetScale("3Chap",0.6f,0.6f);
		GC.SetPosition("3Chap",new Vector3(0.3f,-1f,0f));
		GC.SetTarget("3Chap",new Vector3(0.3f+moveTextY,0.14f+moveTextX,0f));
		GC.SetImageLayer("3Chap",3);
		
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}
	
	/// <summary>
	/// Exits the nine elements of the first Floater 360 screen and hides Next.
	/// </summary>
	void StopSIXTYScreen1()
	{
		GC.Exit("Title");
		GC.Exit("one");
		GC.Exit("NRG");
		GC.Exit("two");
		GC.Exit("Image3");
		GC.Exit("3Left");
		GC.Exit("3LeftSel");
		GC.Exit("3Right");
		GC.Exit("3Chap");
		
		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// Second Floater 360 screen, with two step groups. Step three (floater on the left stick) is
	/// shifted 0.45 to the left. Step four (right stick while on the floater) sits near the centre
	/// and starts pulsing 20 frames after step three.
	/// </summary>
	void InitSIXTYScreen2()
	{
		NextTapped = false;
		float moveTextY = 0f;
		// Here moveTextX shifts x and moveTextY shifts y; for example, "three" ends at x = 0.07 -
		// 0.45 = -0.38, y = 0.25.
		float moveTextX = -0.45f;
		
		GC.CreateNew("Title");
		GC.UseRealTime("Title",true);
		GC.Activate("Title",true);
		GC.ImageActive("Title",false);
		GC.TextActive("Title",true);
		GC.SetPosition("Title",new Vector3(0f,-1f,0f));
		GC.SetTarget("Title",new Vector3(0f,-0.4f,0f));
		GC.SetText("Title",Language.Translate("Perform an Floater 360"));
		GC.SetFont("Title",font2);
		GC.TextShadowActive("Title",true);
		
		
		
		GC.CreateNew("three");
		GC.UseRealTime("three",true);
		GC.Activate("three",true);
		GC.ImageActive("three",true);
		GC.TextActive("three",false);
		GC.SetImage("three","n3");
		GC.SetScale("three",0.6f,0.6f);
		GC.SetPosition("three",new Vector3(0.07f+moveTextX,-1f,0f));
		GC.SetTarget("three",new Vector3(0.07f+moveTextX,0.25f+moveTextY,0f));
		StartCoroutine(Flash("three",0,0.6f));
		
		GC.CreateNew("Image3");
		GC.UseRealTime("Image3",true);
		GC.Activate("Image3",true);
		GC.ImageActive("Image3",true);
		GC.TextActive("Image3",true);
		GC.SetImage("Image3","img_5");
		GC.SetScale("Image3",0.8f,0.8f);
		GC.SetPosition("Image3",new Vector3(0.25f+moveTextX,-1f,0f));
		GC.SetTarget("Image3",new Vector3(0.25f+moveTextX,0.1f+moveTextY,0f));
		GC.SetImageLayer("Image3",0);
		GC.SetText("Image3",Language.Translate("Perform a Floater by")+"\n"+Language.Translate("pushing left stick left or right."));
		GC.SetTextOffset("Image3",new Vector2(-0f,-0.2f));
		GC.SetFont("Image3",font1);
		GC.TextAlign("Image3",TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.TextShadowActive("Image3",true);
		
		GC.CreateNew("3Left");
		GC.UseRealTime("3Left",true);
		GC.Activate("3Left",true);
		GC.ImageActive("3Left",true);
		GC.TextActive("3Left",false);
		GC.SetImage("3Left","leftPad");
		GC.SetScale("3Left",0.5f,0.5f);
		GC.SetPosition("3Left",new Vector3(0.15f+moveTextX,-1f,0f));
		GC.SetTarget("3Left",new Vector3(0.15f+moveTextX,0.05f+moveTextY,0f));
		GC.SetImageLayer("3Left",1);
		
		GC.CreateNew("3Right");
		GC.UseRealTime("3Right",true);
		GC.Activate("3Right",true);
		GC.ImageActive("3Right",true);
		GC.TextActive("3Right",false);
		GC.SetImage("3Right","rightPad");
		GC.SetScale("3Right",0.5f,0.5f);
		GC.SetPosition("3Right",new Vector3(0.35f+moveTextX,-1f,0f));
		GC.SetTarget("3Right",new Vector3(0.35f+moveTextX,0.05f+moveTextY,0f));
		GC.SetImageLayer("3Right",1);
			
		GC.CreateNew("3RightL");
		GC.UseRealTime("3RightL",true);
		GC.Activate("3RightL",true);
		GC.ImageActive("3RightL",true);
		GC.TextActive("3RightL",false);
		GC.SetImage("3RightL","selection_arrow");
		GC.SetScale("3RightL",0.5f,0.5f);
		GC.SetPosition("3RightL",new Vector3(0.125f+moveTextX,-1f,0f));
		GC.SetTarget("3RightL",new Vector3(0.125f+moveTextX,0.05f+moveTextY,0f));
		GC.SetRotation("3RightL",0f);
		GC.SetImageLayer("3RightL",2);
		
		GC.CreateNew("3RightR");
		GC.UseRealTime("3RightR",true);
		GC.Activate("3RightR",true);
		GC.ImageActive("3RightR",true);
		GC.TextActive("3RightR",false);
		GC.SetImage("3RightR","selection_arrow");
		GC.SetScale("3RightR",0.5f,0.5f);
		GC.SetPosition("3RightR",new Vector3(0.175f+moveTextX,-1f,0f));
		GC.SetTarget("3RightR",new Vector3(0.175f+moveTextX,0.05f+moveTextY,0f));
		GC.SetRotation("3RightR",180f);
		GC.SetImageLayer("3RightR",2);
		
		GC.CreateNew("3Chap");
		GC.UseRealTime("3Chap",true);
		GC.Activate("3Chap",true);
		GC.ImageActive("3Chap",true);
		GC.TextActive("3Chap",false);
		GC.SetImage("3Chap","man_5");
		GC.SetScale("3Chap",0.6f,0.6f);
		GC.SetPosition("3Chap",new Vector3(0.3f+moveTextX,-1f,0f));
		GC.SetTarget("3Chap",new Vector3(0.3f+moveTextX,0.14f+moveTextY,0f));
		GC.SetImageLayer("3Chap",3);
		
		// The shift for step four is 0.03 left and 0.1 down; for example, "four" ends at x = 0.04,
		// y = 0.15.
		moveTextY = -0.1f;
		moveTextX = -0.03f;
		GC.CreateNew("four");
		GC.UseRealTime("four",true);
		GC.Activate("four",true);
		GC.ImageActive("four",true);
		GC.TextActive("four",false);
		GC.SetImage("four","n4");
		GC.SetScale("four",0.6f,0.6f);
		GC.SetPosition("four",new Vector3(0.07f+moveTextX,-1f,0f));
		GC.SetTarget("four",new Vector3(0.07f+moveTextX,0.25f+moveTextY,0f));
		StartCoroutine(Flash("four",20,0.6f));
		
		GC.CreateNew("Image4");
		GC.UseRealTime("Image4",true);
		GC.Activate("Image4",true);
		GC.ImageActive("Image4",true);
		GC.TextActive("Image4",true);
		GC.SetImage("Image4","img_5");
		GC.SetScale("Image4",0.8f,0.8f);
		GC.SetPosition("Image4",new Vector3(0.25f+moveTextX,-1f,0f));
		GC.SetTarget("Image4",new Vector3(0.23f+moveTextX,0.1f+moveTextY,0f));
		GC.SetImageLayer("Image4",0);
		GC.SetText("Image4",Language.Translate("When on floater push right")+"\n"+Language.Translate("stick left or right to perform")+"\n"+Language.Translate("a Floater 360, Try it!"));
		GC.SetTextOffset("Image4",new Vector2(-0f,-0.23f));
		GC.SetFont("Image4",font1);
		GC.TextAlign("Image4",TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.TextShadowActive("Image4",true);
		
		GC.CreateNew("4Left");
		GC.UseRealTime("4Left",true);
		GC.Activate("4Left",true);
		GC.ImageActive("4Left",true);
		GC.TextActive("4Left",false);
		GC.SetImage("4Left","leftPad");
		GC.SetScale("4Left",0.5f,0.5f);
		GC.SetPosition("4Left",new Vector3(0.15f+moveTextX,-1f,0f));
		GC.SetTarget("4Left",new Vector3(0.15f+moveTextX,0.05f+moveTextY,0f));
		GC.SetImageLayer("4Left",1);
		
		GC.CreateNew("4Right");
		GC.UseRealTime("4Right",true);
		GC.Activate("4Right",true);
		GC.ImageActive("4Right",true);
		GC.TextActive("4Right",false);
		GC.SetImage("4Right","rightPad");
		GC.SetScale("4Right",0.5f,0.5f);
		GC.SetPosition("4Right",new Vector3(0.35f+moveTextX,-1f,0f));
		GC.SetTarget("4Right",new Vector3(0.35f+moveTextX,0.05f+moveTextY,0f));
		GC.SetImageLayer("4Right",1);
		
		GC.CreateNew("4RightL");
		GC.UseRealTime("4RightL",true);
		GC.Activate("4RightL",true);
		GC.ImageActive("4RightL",true);
		GC.TextActive("4RightL",false);
		GC.SetImage("4RightL","selection_arrow");
		GC.SetScale("4RightL",0.5f,0.5f);
		GC.SetPosition("4RightL",new Vector3(0.125f+moveTextX,-1f,0f));
		// The start and target x values differ here, so these arrows move sideways as well as up
		// while sliding in.
		GC.SetTarget("4RightL",new Vector3(0.325f+moveTextX,0.05f+moveTextY,0f));
		GC.SetRotation("4RightL",0f);
		GC.SetImageLayer("4RightL",2);
		
		GC.CreateNew("4RightR");
		GC.UseRealTime("4RightR",true);
		GC.Activate("4RightR",true);
		GC.ImageActive("4RightR",true);
		GC.TextActive("4RightR",false);
		GC.SetImage("4RightR","selection_arrow");
		GC.SetScale("4RightR",0.5f,0.5f);
		GC.SetPosition("4RightR",new Vector3(0.175f+moveTextX,-1f,0f));
		GC.SetTarget("4RightR",new Vector3(0.375f+moveTextX,0.05f+moveTextY,0f));
		GC.SetRotation("4RightR",180f);
		GC.SetImageLayer("4RightR",2);
		
		GC.CreateNew("4Chap");
		GC.UseRealTime("4Chap",true);
		GC.Activate("4Chap",true);
		GC.ImageActive("4Chap",true);
		GC.TextActive("4Chap",false);
		GC.SetImage("4Chap","man_6");
		GC.SetScale("4Chap",0.6f,0.6f);
		GC.SetPosition("4Chap",new Vector3(0.3f+moveTextX,-1f,0f));
		GC.SetTarget("4Chap",new Vector3(0.3f+moveTextX,0.15f+moveTextY,0f));
		GC.SetImageLayer("4Chap",3);
		

		
		
		GC.SetTarget("Next",new Vector3(0.45f,-0.4f,0f));
	}
	
	/// <summary>
	/// Exits both step groups (fifteen names) and hides Next.
	/// </summary>
	void StopSIXTYScreen2()
	{
		GC.Exit("Title");
		GC.Exit("three");
		GC.Exit("Image3");
		GC.Exit("3Left");
		GC.Exit("3Right");
		GC.Exit("3RightL");
		GC.Exit("3RightR");
		GC.Exit("3Chap");

		GC.Exit("four");
		GC.Exit("Image4");
		GC.Exit("4Left");
		GC.Exit("4Right");
		GC.Exit("4RightL");
		GC.Exit("4RightR");
		GC.Exit("4Chap");
		
		GC.SetTarget("Next",new Vector3(1f,-0.4f,0f));
	}

	/// <summary>
	/// Clears every GuiController element at once, including Next and Skip; each later section
	/// recreates those two buttons.
	/// </summary>
	void RemoveAll()
	{
		GC.ExitAll();
	}
	
		/// <summary>
		/// Rocks an element's rotation back and forth until the element is no longer registered. It
		/// starts at -_minAngle aiming for 20°, then switches target between _minAngle and
		/// _maxAngle each time the rotation comes within 10° of the current target.
		/// </summary>
		IEnumerator Wiggle(string _name, float _minAngle, float _maxAngle)
	{
		print("Wiggle start");
		
		GC.SetRotation(_name,-_minAngle);
		GC.SetTargetRotation(_name,20f);
		bool Direction = true;
		
		// Checked once per frame, so exiting the element ends the coroutine on the next frame.
		while(GC.IsRegistered(_name))
		{
			if(Direction)
			{
				if(GC.RotationAtTarget(_name,10f))
				{
					GC.SetTargetRotation(_name,_minAngle);
					Direction = false;
				}
			}
			else
			{
				if(GC.RotationAtTarget(_name,10f))
				{
					GC.SetTargetRotation(_name,_maxAngle);
					Direction = true;
				}
			} 
			yield return true;
		}
		print("Wiggle end");
	}
	
	/// <summary>
	/// Pulses an element: after _Delay frames it repeatedly grows from _scale toward _scale + 0.5,
	/// snaps back after 20 frames and rests 60 frames. A full cycle is 80 frames. Inside this
	/// method, Time names the local counter, not UnityEngine.Time.
	/// </summary>
	IEnumerator Flash(string _name, int _Delay, float _scale)
	{
		print("Flash start");
		
		// The delay counts frames, not seconds, since each yield waits one frame; a delay of 0
		// skips this loop.
		while(_Delay > 0)
		{
			_Delay--;
			yield return true;
		}
		
		// Registration is tested only at the start of each 80-frame cycle, so the scale calls can
		// still run for up to one cycle after the element is exited.
		while(GC.IsRegistered(_name))
		{
			GC.SetScale(_name,_scale,_scale);
			GC.SetTargetScale(_name,_scale+0.5f,_scale+0.5f);
			
			int Time = 0;
			while(Time<20)
			{
				Time++;
				yield return true;
			}
			
			// The scale is reset to its base size, so the growth each cycle never builds on the
			// previous one.
			GC.SetScale(_name,_scale,_scale);
			
			Time = 0;
			while(Time<60)
			{
				Time++;
				yield return true;
			}
		}
		print("Flash end");
	}

	/// <summary>
	/// Unlocks the location named n through the location manager and builds a message from its name
	/// and country.
	/// </summary>
	void UnlockLocal( string n)
	{
			
			// Refills the array before unlocking and looking up n, in the same order Start uses
			// before GetLocation.
			locationManager.FullPopulateLocationsArray();//full populate array
			locationManager.UnlockLocation(n);
		
			Location l = locationManager.GetLocation(n);
		
			string alert = "Unlocked the beach " + l.locationName + " , " + l.locationCountry + ".";
	}

	/// <summary>
	/// Turns the tutorial score into mondo points and saves the results. It adds the gain to the
	/// stored "mondoPoints" total and keeps the gain in NewMondoPoints for the end page. It also
	/// records the score as the current location's score, saves location data, and stores it as
	/// "LastScore".
	/// </summary>
	void CalcScore(bool Win)
	{
		//update mondo points
		MondoPoints = PlayerPrefs.GetInt("mondoPoints", 0);


		// The rate starts at 5% and falls by 0.03 points for each full 1000 above 1000. Score 5500
		// runs five steps to 0.0485 and earns (int)(5500 × 0.0485) = 266. A lost run halves the
		// rate to 0.02425 and earns 133.
		float conv = 0.05f;
		for(float i=ui.score.score;i>1000 && conv>0.01f;i-=1000)
		{
			conv-=0.0003f;
		}
		// The loop can step slightly below 1% before stopping; this floor holds the rate at 1%,
		// which happens from roughly 135,000 points upward.
		if(conv<0.01f)conv = 0.01f;

		if(!Win){conv*=0.5f;} //if loose half the mondo stamps

		float nextMondoPoints = (ui.score.score*conv);

		MondoPoints += (int)nextMondoPoints; //update

		// The float gain is truncated to an int both for the running total and for the displayed
		// gain, so the two always agree.
		NewMondoPoints = ((int)nextMondoPoints); 
		
		//store mondoPoints
		PlayerPrefs.SetInt("mondoPoints", MondoPoints);
		
		//save high score
		int tutScore = (int)ui.score.score;
		//get current location name
		string locName = PlayerPrefs.GetString("location", "BurleighHeads");
		//pass score for this location name to locationManager singleton for saving
		locationManager.SetLocationScore(locName, tutScore);
		//save
		locationManager.SavePrefabInfo();
	
		//test by getting back from the singleton
		Location ld = locationManager.GetLocation(locName);
	
		//store the last score
		PlayerPrefs.SetInt("LastScore", tutScore);
	}
	
	#region Touch TAP

	/// <summary>
	/// Touch handler for the tutorial pages. Every tap first clears NextTapped, so only a tap that
	/// hits Next leaves it true. A tap on Skip stops the main sequence and hands control to play at
	/// once.
	/// </summary>
	void TouchTapMain(TouchInformation ti)
	{
		NextTapped = false;
		if(GC.IsRegistered("Next"))
			if(GC.CheckForTap("Next",(int)ti.Position.x,(int)ti.Position.y)) 
			{
				NextTapped = true;
				if (Debug.isDebugBuild)
					Debug.Log("Next Tapped");
			}

		if(GC.IsRegistered("Skip"))
			if(GC.CheckForTap("Skip",(int)ti.Position.x,(int)ti.Position.y)) 
			{
				// Stopping by name works because Start launched MainTutorial with its name string;
				// EndMain then removes the listeners and restores normal play.
				StopCoroutine("MainTutorial");
				EndMain();
			}	
	}
	
	/// <summary>
	/// Gamepad handler registered alongside the touch handlers. A acts like tapping Next. B skips
	/// the tutorial during the pages, or requests a retry once EndScreen is set.
	/// </summary>
	void GamePadListener(GamePadDevice device)
    {
        // A press counts only on the first frame a button is down, because the stored state from
        // the previous call must be up; holding A does not advance several pages.
        if (device.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
        {
            NextTapped = true;
        }
		if (device.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
        {
            if (EndScreen)
                GM.tutorialRetry = true;
            else
            {
                StopCoroutine("MainTutorial");
                EndMain();
            }
        }

        // Runs after both checks, so the checks above read the button states from before this
        // call.
        UpdateButtonStates();
    }
	
	

	/// <summary>
	/// Receives the "TrickDone" message only while MainTutorial has subscribed it during a practice
	/// phase. It sets the flag whose trick name matches exactly.
	/// </summary>
	void TrickDone(string trick) 
	{
		// Tricks reported while game time is scaled away from 1, such as during the paused
		// tutorial pages, are ignored.
		if (Time.timeScale==1)
		{
			if (trick == "Tube Riding")
				BarrelDone = true;
			if (trick == "Kerrupt Flip")
				KerruptDone = true;
			if (trick == "Floater 360")
				SixtyDone = true;
		}
	}
	#endregion
	
	#region Tutorials
	/// <summary>
	/// Main sequence of four taught sections, each built the same way. It hides the game UI,
	/// subscribes input, pauses time and creates Next and Skip. It then shows rider pages and
	/// instruction screens, each waiting on NextTapped. EndMain returns control to play until
	/// TrickDone reports the trick, and a short wait follows before the next section. The fifth
	/// page set ends with a final EndMain.
	/// </summary>
	IEnumerator MainTutorial()
	{
		// Narrow screens (under 800 pixels wide) get the phone tutorial fonts; wider ones get the
		// tablet fonts.
		if (Screen.width < 800 ) //IPHONE
		{
			font1 = ui.TutorialFont;
			font2 = ui.TutorialLargeFont;
		}
		else //ipad
		{
			font1 = ui.TutorialFontiPad;
			font2 = ui.TutorialLargeFontiPad;
		}
				
		// A short wait before anything is shown.
		yield return new WaitForSeconds(0.1f);
		//INTRO
		ui.ActivateUI(false);
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		// Game time is paused for the pages; every element here uses real time so it still
		// animates.
		timeManager.PauseTime(1f);
		
		InitNext();
		InitSkip();
		// Records the active element count with only Next and Skip added, so later loops can wait
		// for an instruction screen to be fully gone.
		int NumActive = GC.GetNumberActive();
		int page = 0;
		// The first page creates the rider and speech elements and each later page only swaps the
		// text. A single-page array therefore shows one StartRiderPage; i and page advance
		// together.
		for(int i =0;i<Page1.Length;i++)
		{
			if(i == 0)
			{
				StartRiderPage(Language.GetTextAsset(Page1[page++]));
			}else{
				NextRiderPage(Language.GetTextAsset(Page1[page++]));
			}
			
			// Polls each frame until a Next tap or A press.
			while(!NextTapped)
			{
				yield return true;
			}
			
			FadeRiderPage();
			
			// Waits for the speech frame to finish sliding out, so the next text is not swapped in
			// while the old page is still visible.
			while(!GC.PositionAtTarget("Speech",0.01f))
			{
				yield return true;
			}
		}
		StopRiderPage();
		
		// The Next button was already sent off by the last FadeRiderPage; this screen brings it
		// back.
		InitBarrelScreen();//barrell riding done in this
		while(!NextTapped)
		{
			yield return true;
		}
		StopBarrelScreen();
		// Waits until StopBarrelScreen's elements are no longer counted, so the next screen can
		// reuse names like Title safely.
		while(NumActive != GC.GetNumberActive())
		{
			yield return true;
		}
		
		// Held true while the UI timer is stopped, so the practice phase does not count down the
		// round.
		ui.HuntingtonSpecialcase = true; //stop UI triggering title
		ui.timer.StopTime = true;

		// Subscribed just before play resumes and removed as soon as the trick is seen, so tricks
		// only count during this practice phase.
		Messenger<string>.AddListener("TrickDone",TrickDone);

		BarrelDone = false;
		// EndMain resumes play. It also clears HuntingtonSpecialcase, sets MainTutorialFinished
		// (which releases EndTutorial to watch the timer) and starts another WaitForTricks.
		EndMain();
		// Only a reported "Tube Riding" while time runs normally ends this wait; there is no
		// timeout.
		while(!BarrelDone)
		{
			yield return true;
		}
		Messenger<string>.RemoveListener("TrickDone", TrickDone);
		
		// The six seconds pass in game time, since time is unpaused here, before the next
		// section's pages appear.
		yield return new WaitForSeconds(6f);	
		
		// Restarts the timer and pauses play again before subscribing input for the second
		// section.
		ui.timer.StopTime = false;
		ui.HuntingtonSpecialcase = false;
		ui.ActivateUI(false);

		//INTRO
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		timeManager.PauseTime(1f);
		InitNext();
		InitSkip();
		// Recaptured because EndMain removed every element; the new baseline again counts only the
		// fresh Next and Skip.
		NumActive = GC.GetNumberActive();
		page = 0;
		for(int i =0;i<Page2.Length;i++)
		{
			if(i == 0)
			{
				StartRiderPage(Language.GetTextAsset(Page2[page++]));
			}else{
				NextRiderPage(Language.GetTextAsset(Page2[page++]));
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
		
		// The third page set follows the bar screen directly and reuses the Next and Skip buttons
		// still on screen, so NumActive is not captured again.
		page = 0;
		for(int i =0;i<Page3.Length;i++)
		{
			if(i == 0)
			{
				StartRiderPage(Language.GetTextAsset(Page3[page++]));
			}else{
				NextRiderPage(Language.GetTextAsset(Page3[page++]));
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
		
		InitKerruptScreen();//Kerrupt done in this
		while(!NextTapped)
		{
			yield return true;
		}
		StopKerruptScreen();
		while(NumActive != GC.GetNumberActive())
		{
			yield return true;
		}
		
		// Second practice phase, for the Kerrupt Flip; it is laid out like the tube-riding phase
		// but waits two seconds afterwards.
		ui.HuntingtonSpecialcase = true; //stop UI triggering title
		ui.timer.StopTime = true;

		Messenger<string>.AddListener("TrickDone",TrickDone);

		KerruptDone = false;
		EndMain();
		while(!KerruptDone)
		{
			yield return true;
		}
		Messenger<string>.RemoveListener("TrickDone", TrickDone);
		
		yield return new WaitForSeconds(2f);	

		ui.timer.StopTime = false;
		ui.HuntingtonSpecialcase = false;
		ui.ActivateUI(false);

		//INTRO
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		timeManager.PauseTime(1f);
		InitNext();
		InitSkip();
		NumActive = GC.GetNumberActive();
		page = 0;
		for(int i =0;i<Page4.Length;i++)
		{
			if(i == 0)
			{
				StartRiderPage(Language.GetTextAsset(Page4[page++]));
			}else{
				NextRiderPage(Language.GetTextAsset(Page4[page++]));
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
		
		// The Floater 360 section uses two instruction screens in a row, each waiting for Next and
		// for its elements to leave.
		InitSIXTYScreen1();
		while(!NextTapped)
		{
			yield return true;
		}
		StopSIXTYScreen1();
		while(NumActive != GC.GetNumberActive())
		{
			yield return true;
		}
		
		InitSIXTYScreen2();
		while(!NextTapped)
		{
			yield return true;
		}
		StopSIXTYScreen2();
		while(NumActive != GC.GetNumberActive())
		{
			yield return true;
		}

		ui.HuntingtonSpecialcase = true; //stop UI triggering title
		ui.timer.StopTime = true;

		Messenger<string>.AddListener("TrickDone",TrickDone);

		SixtyDone = false;
		// Third practice phase; the loop below waits for "Floater 360".
		EndMain(); //this point allows the 360 to be done
		while(!SixtyDone)
		{
			yield return true;
		}
		Messenger<string>.RemoveListener("TrickDone", TrickDone);

		yield return new WaitForSeconds(2f);
		
		ui.timer.StopTime = false;
		ui.HuntingtonSpecialcase = false;
		ui.ActivateUI(false);

		//INTRO
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		timeManager.PauseTime(1f);
		InitNext();
		InitSkip();
		NumActive = GC.GetNumberActive();
		page = 0;
		for(int i =0;i<Page5.Length;i++)
		{
			// Relabels Next before the last page is built, so that page advances with a "Surf"
			// button; with one page this happens before StartRiderPage.
			if(i == Page5.Length-1)//last page
			{
				GC.SetText("Next",Language.Translate("Surf"));
			}
			
			if(i == 0)
			{
				StartRiderPage(Language.GetTextAsset(Page5[page++]));
			}else{
				NextRiderPage(Language.GetTextAsset(Page5[page++]));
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

		// Final hand-back to play. The round then runs until the timer ends or WaitForTricks sees
		// every achievement done.
		EndMain();
	}
	
	/// <summary>
	/// Started by each EndMain. It polls achievements every frame and, once all are done, zeroes
	/// the round timer so EndTutorial's timer wait ends early.
	/// </summary>
	IEnumerator WaitForTricks()
	{
		Debug.Log("WAITING FOR TRICKS");
		ui.HuntingtonSpecialcase = false;
		while(!achievements.CheckAchievementsDone())
		{
			yield return true;
		}
		ui.timer.currentTime = 0f;
	}

	/// <summary>
	/// Returns from tutorial pages to play. It is used both by Skip and at the end of each section.
	/// It removes every element, drops the input listeners, unpauses time, shows the game UI and
	/// starts WaitForTricks.
	/// </summary>
	void EndMain()
	{
		
		StopRiderPage();
		
		// Any loop in MainTutorial still polling NextTapped is released by this, though after a
		// Skip the coroutine has already been stopped.
		NextTapped = true;
		ui.HuntingtonSpecialcase = false; 
		GM.skipPressed = true;
		
		RemoveAll();
		
		
		// Once set, EndTutorial moves on to waiting for the timer; nothing here clears it again.
		MainTutorialFinished = true;
		Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTapMain);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener", GamePadListener);
		timeManager.UnpauseTime(1f);
		ui.ActivateUI(true);
		// Started by name; calling EndMain more than once starts more than one WaitForTricks, each
		// polling until achievements are done.
		StartCoroutine("WaitForTricks");
		if (Debug.isDebugBuild)
			Debug.Log("End Main");
	}

	/// <summary>
	/// End-screen tap handler. It treats Next like TouchTapMain does, but Skip, relabelled Retry
	/// here, sets GM.tutorialRetry instead of ending the tutorial.
	/// </summary>
	void TouchTapEnd(TouchInformation ti)
	{
		NextTapped = false;
		if(GC.IsRegistered("Next"))
			if(GC.CheckForTap("Next",(int)ti.Position.x,(int)ti.Position.y)) 
			{
				NextTapped = true;
				if (Debug.isDebugBuild)
					Debug.Log("Next Tapped");
			}

		if(GC.IsRegistered("Skip"))
			if(GC.CheckForTap("Skip",(int)ti.Position.x,(int)ti.Position.y)) 
			{
				GM.tutorialRetry = true;
			}	
	}
	
	/// <summary>
	/// Started in Start and runs alongside MainTutorial. It waits for the tutorial to finish and
	/// the timer to reach zero. It then decides the outcome from the achievements, scores the run
	/// and shows a single rider page with the results. Finally it flags completion when Next is
	/// pressed and cleans up.
	/// </summary>
	IEnumerator EndTutorial()
	{
		bool Win = false;
		//end tutorial,win / loose
		string EndText = Language.GetTextAsset(LoseSpeech);
		// Holds until EndMain has run at least once.
		while(!MainTutorialFinished)//wait for the first tutorial to finish
		{
			yield return true;
		}

		// Checked every tenth of a second; WaitForTricks can zero the timer early once all
		// achievements are done.
		while(ui.timer.currentTime>0)//wait for time to end
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		ui.ActivateUI(false);
		
		// Winning means all achievements were done. It unlocks the JBay location and saves
		// Jeffreys Bay as the next beach before scoring.
		if (achievements.CheckAchievementsDone())
		{
			Win = true;
			EndText = Language.GetTextAsset(WinSpeech);
			//unlock Jeffreys Bay
			UnlockLocal("JBay");//Unlocked as the famed wave of JBay
			PlayerPrefs.SetString("NextBeach","Jeffreys Bay");
			
		}
		
		// Must run before the text is filled in, since it sets NewMondoPoints used just below.
		CalcScore(Win);//calc score and display, get mondo points to write to end tutorial dialog
			
		// Both values are cast to int first, so "{0:0}" prints a plain integer such as 5500 and
		// 266.
		string Score = string.Format("{0:0}", (int)ui.score.score); 
		string Mondo = string.Format("{0:0}", NewMondoPoints);
		EndText = EndText.Replace("(SCORE)",Score);
		EndText = EndText.Replace("(MONDO)",Mondo);
		
		// From here, B on a gamepad requests a retry instead of skipping.
		EndScreen = true;
		Messenger<TouchInformation>.AddListener("TouchTap",TouchTapEnd);
		Messenger<GamePadDevice>.AddListener("GamePadListener", GamePadListener);
		timeManager.PauseTime(1f);
		
		InitNext();
		InitSkip();
		int page = 0;
		StartRiderPage(EndText);
		// The same two buttons are relabelled: Skip becomes Retry, and Next reads Next Beach on a
		// win or Main Menu on a loss.
		GC.SetText("Skip",Language.Translate("Retry"));
		if(Win){
			GC.SetText("Next",Language.Translate("Next Beach"));
		}else{
			GC.SetText("Next",Language.Translate("Main Menu"));
		}
		
		// Only Next (tap or A) reaches this point; a Retry press sets GM.tutorialRetry but leaves
		// this loop waiting.
		while(!NextTapped)
		{
			yield return true;
		}
		// Set before the page fades out, so the game manager can react while the closing animation
		// plays.
		GM.tutorialComplete = true;
		
		FadeRiderPage();
		
		while(!GC.PositionAtTarget("Speech",0.01f))
		{
			yield return true;
		}
		
		StopRiderPage();
		
		// Removes the end-screen handlers and resumes game time, then clears any remaining
		// elements.
		Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTapEnd);
		Messenger<GamePadDevice>.RemoveListener("GamePadListener",GamePadListener);
		timeManager.UnpauseTime(1f);
		RemoveAll();
	}
	#endregion
}
