/*
 * Runs the in-game pause menu as a state machine polled from Update. While Inactive, Escape,
 * gamepad Start, the editor p key or a tap on pauseButton calls PauseGame, which pauses time
 * through TimeManager and slides the four PauseMenuBar bars on. From the PauseMenu state the bars
 * lead to the retry, quit or tricks sub-menus; each transition method sets state and slides bars
 * on or off. After touch and key handling, UpdateGamePad drives the same states from a connected
 * gamepad, and CheckCheats watches the on-screen left joystick while paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseMenu : ControllableGenericBase
{
	public GUITexture pauseButton;
	public PauseMenuBar resumeBar;
	public PauseMenuBar quitBar;
	public PauseMenuBar restartBar;
	public PauseMenuBar tricksBar;
	public QuitMenu quitMenu;
	public QuitMenu retryMenu;
	public TricksMenu TricksMenu;
	public GameObject PauseSprite;
	public AudioManager audioManager;
	
	private UI ui;
	private TimeManager timeManager;
	private GameManager gameManager;
	private PauseMenuState state;
	/// <summary>
	/// Duration in seconds passed to every SlideOn and SlideOff; PauseMenuBar turns it into a lerp
	/// rate of 1 / 0.25 = 4 per second.
	/// </summary>
	private float slideSpeed = 0.25F;
	private Joystick joystickLeft;
	private PlayerAnimation playerAnimation;
	
	/// <summary>
	/// Gesture tracking for CheckCheats: cheatProgress1 is the current step of a sequence and
	/// cheatProgress2 counts completed loops of it.
	/// </summary>
	private int cheatProgress1;
	private int cheatProgress2;

	private float LastChangeTime;

	private enum MenuOption
	{
		Resume,
		Maneuvers,
		Retry,
		Quit,
	}
	
	/// <summary>
	/// Order used for gamepad navigation; index 0 is Resume, which PauseGame selects, and the order
	/// matches the top-to-bottom bar layout set in Awake.
	/// </summary>
	private List<MenuOption> menuOptions = new List<MenuOption>(){
			MenuOption.Resume,
			MenuOption.Maneuvers,
			MenuOption.Retry,
			MenuOption.Quit
	};

	private int selectedMenuIndex = 0;
	
	void Awake()
	{
		GameObject o = GameObject.FindWithTag("GameManager");
		gameManager = (GameManager)o.GetComponent(typeof(GameManager));
		timeManager = (TimeManager)o.GetComponent(typeof(TimeManager));
		audioManager = (AudioManager)o.GetComponent(typeof(AudioManager));
		
		GameObject ui_object = GameObject.FindWithTag("UI");
		joystickLeft = ((UI)ui_object.GetComponent(typeof(UI))).joystickLeft;
		ui = (UI)ui_object.GetComponent(typeof(UI));
		
		GameObject p_object = GameObject.FindWithTag("Player");
		playerAnimation = ((Player)p_object.GetComponent(typeof(Player))).playerAnimation;
		
		// Places the pause button at a fixed pixel inset of x 425, y 260, overriding the inspector
		// values.
		Rect buttonPixelInset = pauseButton.pixelInset;
		buttonPixelInset.x = 425;
		buttonPixelInset.y = (800 - 540);
		pauseButton.pixelInset = buttonPixelInset;
		
		// Stacks the bars 0.2 apart from 0.75 down to 0.15 in menuOptions order, so moving the
		// stick down steps to the bar below.
		resumeBar.gameObject.transform.localPosition = new Vector3(0.8F,0.75F,0.0F);
		tricksBar.gameObject.transform.localPosition = new Vector3(0.8F,0.55F,0.0F);
		restartBar.gameObject.transform.localPosition = new Vector3(0.8F,0.35F,0.0F);
		quitBar.gameObject.transform.localPosition = new Vector3(0.8F,0.15F,0.0F);
		
		if(Debug.isDebugBuild)
			Debug.Log("PAUSE NORMAL");
		
		cheatProgress1 = 0;
		cheatProgress2 = 0;

		// With a gamepad, the pause button's texture is cleared and all three watched buttons
		// start as held, so a button already down at load does nothing until LastButtonState
		// records it as up.
		if (GamePadController.Instance.CurrentDevice != null)
		{
			pauseButton.texture = null;
			LastButtonState=new Dictionary<GamePadButton, bool>()
			{
				{GamePadButton.Button_A, true},
				{GamePadButton.Button_B, true},
				{GamePadButton.Button_Start, true}
			};
			FInit();
		}
	}
	
	void Start ()
	{
		// Scales bar and shadow textures to the screen: at 1080 pixels high the ratio is 1.5, so a
		// 40 x 200 inset becomes 60 x 300.
		float ratio = Screen.height/720F;
		
		Rect rect; 
		
		float mainItemHeight = 0.0F;
		
		//Get the children of a GameObject.
		foreach (GUITexture guiTexture in GetComponentsInChildren<GUITexture>(true))
		{
			// Passing true includes inactive children, so textures on deactivated bars are scaled
			// too.
			if(guiTexture.name.Equals("bar")||guiTexture.name.Equals("dropShadow"))
			{
				rect = guiTexture.pixelInset;
				
				rect.height *= ratio;
				mainItemHeight = rect.height;

				rect.width *= ratio;
				
				guiTexture.pixelInset = rect;
			}
		}
		
		GameObject o = GameObject.Find ("ResManager");
		ResManager manager= o.GetComponent<ResManager> ();

		foreach (var text in GetComponentsInChildren<GUIText>(true))
		{
			manager.updateFont(text);
		}
	}
	
	void Update ()
	{
		// UpdateGamePad runs after this switch on whatever state it leaves, so a state entered
		// this frame also gets its gamepad handling in the same frame.
		switch (state)
		{
		case PauseMenuState.Inactive:
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					PauseGame();
				}
				if (GamePadController.Instance.CurrentDevice!=null)
				{
					// True only on a frame where Start is down and LastButtonState has it up, so
					// holding Start does not toggle pause repeatedly.
					bool startPressed=GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_Start)&&!LastButtonState[GamePadButton.Button_Start];
					if (startPressed)
					{
						PauseGame();
					}
				}
				if(Application.isEditor && Input.GetKeyDown("p"))
				{
					PauseGame();
				}
				
				for(int i = 0;i < Input.touchCount;++i)
				{
					Touch t = Input.touches[i];
					
					// Only touches that begin this frame on the button count; dragging onto it
					// does not.
					if(t.phase == TouchPhase.Began&&pauseButton.HitTest(t.position))
					{
						PauseGame();
						
						
					}
				}
				break;
			}
		case PauseMenuState.PauseMenu:
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					UnpauseGame();
				}
				if (GamePadController.Instance.CurrentDevice!=null)
				{
					bool startPressed=GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_Start)&&!LastButtonState[GamePadButton.Button_Start];
					if (startPressed)
					{
						UnpauseGame();
					}
				}
				if(Application.isEditor)
				{		
					if(Input.GetKeyDown("1"))
					{
						UnpauseGame();
					}
					if(Input.GetKeyDown("2"))
					{
						TricksSelect();
					}
					if(Input.GetKeyDown("3"))
					{
						RetrySelect();
					}
					if(Input.GetKeyDown("4"))
					{
						QuitSelect();
					}
				}
				
				// The else-if chain acts on at most one bar per frame, checking restart, resume,
				// tricks and quit in that order.
				if(restartBar.IsPressed())
				{
					RetrySelect();
				}
				else if(resumeBar.IsPressed())
				{
					UnpauseGame();
				}
				else if(tricksBar.IsPressed())
				{
					TricksSelect();
				}
				else if(quitBar.IsPressed())
				{
					QuitSelect();
				}
				
				// Runs on every frame the pause menu is showing, so joystick gestures are read
				// only there.
				CheckCheats();
				break;
			}
		case PauseMenuState.QuitMenu:
			{
				if(quitMenu.NoPressed())
				{
					if(Debug.isDebugBuild)
					{
						Achievements.CHEATIT();
						ui.timer.currentTime = 10F;
					}
					QuitNo();
				}
				else if(quitMenu.YesPressed())
				{
					QuitYes();
				}
				break;
			}
		case PauseMenuState.RetryMenu:
			{
				if(Application.isEditor)
				{
					if(Input.GetKeyDown("1"))
					{
						RetryNo();
					}
					if(Input.GetKeyDown("2"))
					{
						RetryYes();
					}
				}
				
				if(retryMenu.NoPressed())
				{
					RetryNo();
				}
				else if(retryMenu.YesPressed())
				{
					RetryYes();
				}
				break;
			}
		case PauseMenuState.TricksMenu:
			{
				// By touch, only the tricks menu's own back control leaves it; gamepad B is
				// handled in UpdateTricksMenu.
				if(TricksMenu.BackPressed())
				{
					TricksSelectBack();
				}
				break;
			}
		}

		UpdateGamePad();
	}

	/// <summary>
	/// Maps a menuOptions index to its bar; Select highlights it and moves its controller icon on
	/// screen.
	/// </summary>
	private void SelectMenuOption(int index)
	{
		switch(menuOptions[index])
		{
			case MenuOption.Resume :
				resumeBar.Select();
				break;
			case MenuOption.Maneuvers :
				tricksBar.Select();
				break;
			case MenuOption.Retry:
				restartBar.Select();
				break;
			case MenuOption.Quit:
				quitBar.Select();
				break;
		}
	}

	private void UnselectMenuOption(int index)
	{
		switch(menuOptions[index])
		{
		case MenuOption.Resume :
			resumeBar.Unselect();
			break;
		case MenuOption.Maneuvers :
			tricksBar.Unselect();
			break;
		case MenuOption.Retry:
			restartBar.Unselect();
			break;
		case MenuOption.Quit:
			quitBar.Unselect();
			break;
		}
	}

	private void PressMenuOption(int index)
	{
		switch(menuOptions[index])
		{
			case MenuOption.Resume :
				UnpauseGame();
				break;
			case MenuOption.Maneuvers :
				TricksSelect();
				break;
			case MenuOption.Retry:
				RetrySelect();
				break;
			case MenuOption.Quit:
				QuitSelect();
				break;
		}
	}

	/// <summary>
	/// Does nothing without a gamepad. With one, it runs the handler for the current state and only
	/// then calls UpdateButtonStates, after every LastButtonState read this frame.
	/// </summary>
	void UpdateGamePad()
	{
		if(GamePadController.Instance.CurrentDevice!=null)
		{
			switch (state)
			{
			case PauseMenuState.PauseMenu:
				{
					UpdatePauseMenu();
					break;
				}
			case PauseMenuState.QuitMenu:
				{
					UpdateQuitMenu();
					break;
				}
			case PauseMenuState.RetryMenu:
				{
					UpdateRetryMenu();
					break;
				}
			case PauseMenuState.TricksMenu:
				{
					UpdateTricksMenu();
					break;
				}
			}
			UpdateButtonStates();
		}
	}

	void UpdatePauseMenu()
	{
		GamePadDevice device = GamePadController.Instance.CurrentDevice;

		// Both stick checks share LastChangeTime and Time.realtimeSinceStartup, which does not
		// depend on Time.timeScale, so at most one move happens per 0.2 real seconds; a move in
		// the first check blocks the second in the same frame.
		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5)
			{
				UnselectMenuOption(selectedMenuIndex);
				// Stick down moves to the next option, wrapping from Quit (3) back to Resume (0).
				selectedMenuIndex = (selectedMenuIndex+1)%menuOptions.Count;
				SelectMenuOption(selectedMenuIndex);
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}

		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5)
			{
				UnselectMenuOption(selectedMenuIndex);
				// Stick up moves back, wrapping from 0 to menuOptions.Count - 1, which is 3.
				selectedMenuIndex = (selectedMenuIndex-1)<0? menuOptions.Count-1 : selectedMenuIndex-1;
				SelectMenuOption(selectedMenuIndex);
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}
			
		if(device.IsButtonDown(GamePadButton.Button_A)&&!LastButtonState[GamePadButton.Button_A])
		{
			PressMenuOption(selectedMenuIndex);
		}
	}

	void UpdateQuitMenu()
	{
		GamePadDevice device = GamePadController.Instance.CurrentDevice;

		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			// Both stick directions call SelectNext, so up and down behave the same here.
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5)
			{
				quitMenu.SelectNext();
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}

		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5)
			{
				quitMenu.SelectNext();
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}
			
		if (device.IsButtonDown(GamePadButton.Button_A)&&!LastButtonState[GamePadButton.Button_A])
		{
			// OnPressShouldQuit picks between QuitYes and QuitNo for the highlighted choice.
			if (quitMenu.OnPressShouldQuit())
			{
				QuitYes();
			}else{
				QuitNo();
			}
		}
	}

	void UpdateRetryMenu()
	{
		GamePadDevice device = GamePadController.Instance.CurrentDevice;

		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y < -0.5)
			{
				retryMenu.SelectNext();
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}

		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).y > 0.5)
			{
				retryMenu.SelectNext();
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}

		if (device.IsButtonDown(GamePadButton.Button_A)&&!LastButtonState[GamePadButton.Button_A])
		{
			// The retry menu is also a QuitMenu; a true result from OnPressShouldQuit confirms the
			// retry.
			if (retryMenu.OnPressShouldQuit())
			{
				RetryYes();
			}else{
				RetryNo();
			}
		}
	}

	void UpdateTricksMenu()
	{
		GamePadDevice device = GamePadController.Instance.CurrentDevice;

		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			// Tricks are browsed on the stick's x axis: left selects the previous trick and right
			// the next, with the same 0.2-second gap.
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x < -0.5)
			{
				TricksMenu.SelectPrevious();
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}
		
		if(Time.realtimeSinceStartup - LastChangeTime > 0.2F)
		{
			if (GamePadController.Instance.CurrentDevice.GetAxisValue(GamePadAxis.Axis_LeftStick).x > 0.5)
			{
				TricksMenu.SelectNext();
				LastChangeTime = Time.realtimeSinceStartup;
			}
		}
		
		if (device.IsButtonDown(GamePadButton.Button_A)&&!LastButtonState[GamePadButton.Button_A])
		{
			TricksMenu.ShowSelectedTrick();
		}
		
		if (device.IsButtonDown(GamePadButton.Button_B)&&!LastButtonState[GamePadButton.Button_B])
		{
			// B leaves the tricks menu only when GamePadBack returns true.
			if (TricksMenu.GamePadBack())
			{
				TricksSelectBack();
			}
		}
	}
	
	private void PauseGame()
	{
		timeManager.PauseTime(0.5F);
		state = PauseMenuState.PauseMenu;
		pauseButton.enabled = false;
		resumeBar.SlideOn(slideSpeed);
		tricksBar.SlideOn(slideSpeed);
		restartBar.SlideOn(slideSpeed);
		quitBar.SlideOn(slideSpeed);
		tricksBar.SlideOn(slideSpeed);
		
		// Clearing cheat progress stops a half-made gesture from an earlier pause completing in
		// this one.
		cheatProgress1 = 0;
		cheatProgress2 = 0;

		ui.ActivateUI(false);

		if (GamePadController.Instance.CurrentDevice!=null)
		{
			// The old highlight is cleared before index 0 is selected, so each pause opens with
			// only Resume highlighted.
			UnselectMenuOption(selectedMenuIndex);
			selectedMenuIndex=0;
			SelectMenuOption(selectedMenuIndex);
		}
	}
	
	private void UnpauseGame()
	{
		timeManager.UnpauseTime(0.5F);
		state = PauseMenuState.Inactive;
		pauseButton.enabled = true;
		resumeBar.SlideOff(slideSpeed);
		tricksBar.SlideOff(slideSpeed);
		restartBar.SlideOff(slideSpeed);
		quitBar.SlideOff(slideSpeed);
		tricksBar.SlideOff(slideSpeed);
		
		Debug.Log("TUT COMP: " + gameManager.tutorialComplete);

		// The game UI returns only once the tutorial is complete or skipped; otherwise it stays
		// hidden after unpausing.
		if(gameManager.tutorialComplete || gameManager.skipPressed)
		{
			Debug.Log("SUPER UNPAUSE");
			ui.ActivateUI(true);
		}
	}
	
	private void RetrySelect()
	{
		// Each sub-menu entry slides the four bars off and the sub-menu on; the matching No or
		// back method reverses this and returns to the PauseMenu state.
		state = PauseMenuState.RetryMenu;
		resumeBar.SlideOff(slideSpeed);
		tricksBar.SlideOff(slideSpeed);
		restartBar.SlideOff(slideSpeed);
		quitBar.SlideOff(slideSpeed);
		retryMenu.SlideOn(slideSpeed);
	}
	
	private void QuitSelect()
	{
		state = PauseMenuState.QuitMenu;
		resumeBar.SlideOff(slideSpeed);
		tricksBar.SlideOff(slideSpeed);
		restartBar.SlideOff(slideSpeed);
		quitBar.SlideOff(slideSpeed);
		quitMenu.SlideOn(slideSpeed);
	}
	
	private void TricksSelect()
	{
		state = PauseMenuState.TricksMenu;
		resumeBar.SlideOff(slideSpeed);
		tricksBar.SlideOff(slideSpeed);
		restartBar.SlideOff(slideSpeed);
		quitBar.SlideOff(slideSpeed);
		TricksMenu.SlideOn(slideSpeed);
	}
	
	private void TricksSelectBack()
	{
		state = PauseMenuState.PauseMenu;
		resumeBar.SlideOn(slideSpeed);
		tricksBar.SlideOn(slideSpeed);
		restartBar.SlideOn(slideSpeed);
		quitBar.SlideOn(slideSpeed);
		tricksBar.SlideOn(slideSpeed);
		TricksMenu.SlideOff(slideSpeed);
	}
	
	private void RetryYes()
	{
		// Audio is stopped and UnpauseTime(0F) is called before LoadLevel; Load is set to 2 here
		// and to 1 by QuitYes.
		audioManager.StopAll();
		timeManager.UnpauseTime(0F);
		Debug.Log("Quit Game 3");
		PlayerPrefs.SetInt("Load",2);
		Application.LoadLevel("scene_ipad-LOADING");
		
	}
	
	private void RetryNo()
	{
		state = PauseMenuState.PauseMenu;
		resumeBar.SlideOn(slideSpeed);
		tricksBar.SlideOn(slideSpeed);
		restartBar.SlideOn(slideSpeed);
		quitBar.SlideOn(slideSpeed);
		retryMenu.SlideOff(slideSpeed);
	}
	
	private void QuitYes()
	{
		if(Debug.isDebugBuild)
			Debug.Log("QUIT");
		audioManager.StopAll ();
		
		// Quitting also saves SurfingStats and sets Mode to 0 in PlayerPrefs before loading the
		// same scene.
		SurfingStats.SaveStats();
		
		timeManager.UnpauseTime(0F);
		PlayerPrefs.SetInt("Mode", 0);

		Debug.Log("Quit Game 4");
		PlayerPrefs.SetInt("Load",1);
		
		Application.LoadLevel("scene_ipad-LOADING");
	}
	
	private void QuitNo()
	{
		state = PauseMenuState.PauseMenu;
		resumeBar.SlideOn(slideSpeed);
		tricksBar.SlideOn(slideSpeed);
		restartBar.SlideOn(slideSpeed);
		quitBar.SlideOn(slideSpeed);
		quitMenu.SlideOff(slideSpeed);
	}
	
	/// <summary>
	/// Three joystick gesture sequences; each toggles a look once its loop is done three times, and
	/// any push of 0.5 or more off the expected direction resets both counters. Big head: left (0
	/// to 1), right (1 to 2), then each left from step 2 returns to 1 and adds one loop, so the
	/// third such left toggles.
	/// </summary>
	private void CheckCheats()
	{
		switch(cheatProgress1)
		{
		case 0:
			{
				// Left is checked first, so it wins over down and up. Left starts the big-head
				// sequence, down the big-board circle (step 3) and up the NPC sequence (step 7).
				if(joystickLeft.position.x <= -0.8F)
					cheatProgress1 = 1;
				else if(joystickLeft.position.y <= -0.9F)
					cheatProgress1 = 3;
				else if(joystickLeft.position.y >= 0.9F)
					cheatProgress1 = 7;
			
				break;
			}
		case 1:
			{
				if(joystickLeft.position.x >= 0.8F)
					cheatProgress1 = 2;
				else if(Mathf.Abs(joystickLeft.position.y) >= 0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		case 2:
			{
				if(joystickLeft.position.x <= -0.8F)
				{
					cheatProgress1 = 1;
					cheatProgress2++;
					if(cheatProgress2 >= 3)
					{
						cheatProgress1 = 0;
						cheatProgress2 = 0;
						playerAnimation.SetBigHead(!playerAnimation.bigHead);
					}
				}
				else if(Mathf.Abs(joystickLeft.position.y) >= 0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		// Big-board circle: down, left, up, right, then down again returns to step 3 and counts
		// one loop.
		case 3:
			{
				if(joystickLeft.position.x <= -0.8F)
					cheatProgress1 = 4;
				else if(joystickLeft.position.x >= 0.5F || joystickLeft.position.y >= 0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		case 4:
			{
				if(joystickLeft.position.y >= 0.8F)
					cheatProgress1 = 5;
				else if(joystickLeft.position.x >= 0.5F || joystickLeft.position.y <= -0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		case 5:
			{
				if(joystickLeft.position.x >= 0.8F)
					cheatProgress1 = 6;
				else if(joystickLeft.position.x <= -0.5F || joystickLeft.position.y <= -0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
					
				break;
			}
		case 6:
			{
				if(joystickLeft.position.y <= -0.8F)
				{
					cheatProgress1 = 3;
					cheatProgress2++;
					if(cheatProgress2 >= 3)
					{
						cheatProgress1 = 0;
						cheatProgress2 = 0;
						playerAnimation.SetBigBoard(!playerAnimation.bigBoard);
					}
				}
				else if(joystickLeft.position.x <= -0.5F || joystickLeft.position.y >= 0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		case 7:
			{
				if(joystickLeft.position.y <= -0.8F)
					cheatProgress1 = 8;
				else if(Mathf.Abs(joystickLeft.position.x) >= 0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		case 8:
			{
				// NPC sequence: up, down, then up again returns to step 7 and counts one loop; the
				// third loop toggles bigNPCs.
				if(joystickLeft.position.y >= 0.8F)
				{
					cheatProgress1 = 7;
					cheatProgress2++;
					if(cheatProgress2 >= 3)
					{
						cheatProgress1 = 0;
						cheatProgress2 = 0;
						// Only NPC components under the GameManager object are found. Each flips
						// its own current flag, so NPCs that differed stay different.
						Component[] npcs = gameManager.GetComponentsInChildren(typeof(NPC));
						for(int i = 0;i < npcs.Length;++i)
						{
							((NPC)npcs[i]).SetBigNPCs(!((NPC)npcs[i]).bigNPCs);
						}
					}
				}
				else if(Mathf.Abs(joystickLeft.position.x) >= 0.5F)
				{
					cheatProgress1 = 0;
					cheatProgress2 = 0;
				}
				
				break;
			}
		}
	}
}
