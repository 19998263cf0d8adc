// The loading scene, scene_ipad-LOADING, and the surf session, scene_game, with the prefabs that a session loads:
// the beaches' environments, the boards and the riders.
using System;
using UnityEngine;

public static partial class Scenes
{
	// beach, its tutorial prefab in the SE and in the VE version, boat start, smallest and biggest wave, and its energy
	// level: at least the level that its goals' tricks ask for (AerialState, TrickState, FloaterTrickState)
	static string[] beaches =
	{
		"BurleighHeads BurlSE Burl shore 4 6 1", "Uluwatu Uluw Uluw boat 5 8 1", "HuntingtonBeach HuntSE Hunt shore 3 5 3",
		"PuertoEscondido PuerSE Puer shore 5 8 1", "JBay JBay JBay shore 4 7 1", "FernandoDeNoronha Tutorial Tutorial shore 4 6 2",
		"IslaEnsenada Isla Isla boat 5 7 2", "Hossegor Tutorial Tutorial shore 4 7 2", "Mundaka Mund Mund shore 4 6 2",
		"Tamarindo Tame Tame shore 3 6 2", "Teahupoo Teah Teah boat 6 9 3", "RibeiraIlhas Ribe Ribe shore 4 6 3",
		"PipelineMasters Pipe PipeVE boat 6 9 3", "LowerTrestles Tres Tres shore 3 6 3", "Mavericks Mave Mave boat 7 10 3",
		"Cloudbreak Cloudbreak Cloudbreak boat 6 9 3", "SnapperRocks Snap Snap shore 4 7 3"
	};

	// the sprite sheet's pictures that the HUD and the trick list ask for
	static string sheet = "0 1 2 3 4 5 6 7 8 9 snap_back floater aerial air_reverse 360 floater_360 backside_air_reverse great_roll alleyoop " +
		"tuberiding noseriding floater_nose_riding superman kerrupt backside_alley_oop backflip kickflip rodeoflip carving_360 cutback " +
		"rail_2_rail energy_tab energy_back energy_white energy_text balance_bar balance_ball joystick joystick_arrow timer_bar star";

	/// <summary>The loading picture; Loading reads PlayerPrefs "Load" and loads the game or the front end.</summary>
	static void Loading()
	{
		// The Loading component is added to the GameObject that Picture returns, so it sits on the
		// same object as the loading picture.
		Picture("Loading", 0.5f, 0.5f, new Rect(0f, 0f, 0f, 0f)).AddComponent(typeof(Loading));
	}

	/// <summary>The surf session: the manager, the player, camera, sea, wave, beach, boat, HUD and pause menu.</summary>
	static void Game()
	{
		// GameAssets runs before anything else is built, so the beach, board and tutorial prefabs
		// are registered before the first manager object of the session exists.
		GameAssets();
		new GameObject("GamePadController", typeof(GamePadController));
		// both outlive their scene: an earlier one stays (GamePadController destroys a second one itself)
		if (!GameObject.Find("ResManager"))
			new GameObject("ResManager", typeof(ResManager));
		// The SpriteManager is given a new, empty Material on the line below, once the tagged
		// object carrying it has been made.
		GameObject sprites = Tagged("SpriteManager", "SpriteManager", typeof(SpriteManager));
		((SpriteManager)sprites.GetComponent(typeof(SpriteManager))).material = new Material();
		// All seven components go on one object tagged "GameManager". The next line finds them
		// again with FindWithTag, so the tag set by Tagged is what connects the two lines.
		Tagged("GameManager", "GameManager", typeof(TimeManager), typeof(AudioManager), typeof(Achievements), typeof(BoardManager),
			typeof(LocationManager), typeof(TextureAtlas), typeof(GameManager));
		((BoardManager)GameObject.FindWithTag("GameManager").GetComponent(typeof(BoardManager))).boards = BoardInfos();

		// The order matters. Pause finds its parent with FindWithTag("UI"), and that object only
		// exists once Hud has run, so Hud must stay before Pause.
		Surfer();
		Lens();
		Sea();
		Hud();
		Pause();
		Tagged("InputManager", "InputManager", typeof(InputManager), typeof(InputController));
		// The lambda looks up the "UI"-tagged object that Hud made, so that object has to exist
		// whenever the lambda runs.
		Resources.Register("tutorialbundles/Tutorial", EngineLoop.CreateAsset(() => ClassicTutorial((UI)GameObject.FindWithTag("UI").GetComponent(typeof(UI)))));
	}

	static void Surfer()
	{
		// The player root carries the Player component. The animation rig, the splash and three
		// board sounds hang under this root.
		GameObject go = Tagged("Player", "Player", typeof(Player));
		Player player = (Player)go.GetComponent(typeof(Player));
		// The rig holds the Animation, CharacterManager and PlayerAnimation components. The four
		// skinned parts and the mesh paths below are all built beneath it.
		GameObject rig = Child("AnimationRig", go, typeof(Animation), typeof(CharacterManager), typeof(PlayerAnimation));
		foreach (string part in new string[] { "Body", "Shorts", "Head", "Hair" })
			Child(part, rig, typeof(SkinnedMeshRenderer));
		// Path reuses children it has already made, so shared prefixes are built only once. The
		// first path creates NULL_GlobalCtr, NULL_board, board and Board. The second path finds
		// NULL_GlobalCtr and NULL_board and only creates broken_board, broken_board1 and
		// Broken_board1. The third path finds broken_board and adds only its own two nodes.
		foreach (string path in new string[] { "NULL_GlobalCtr/NULL_board/board/Board", "NULL_GlobalCtr/NULL_board/broken_board/broken_board1/Broken_board1", "NULL_GlobalCtr/NULL_board/broken_board/broken_board2/Broken_board2", "NULL_GlobalCtr/NULL_rig/root/spine1/spine2/spine3/spine4/neck/head" })
			Path(rig, path).AddComponent(typeof(MeshFilter)).gameObject.AddComponent(typeof(MeshRenderer));
		((CharacterManager)rig.GetComponent(typeof(CharacterManager))).characters = Riders();
		// Each Sound call creates a child of the rig named after its string, holding one
		// AudioSource, and the call's result is stored in the matching PlayerAnimation field.
		PlayerAnimation animation = (PlayerAnimation)rig.GetComponent(typeof(PlayerAnimation));
		animation.audioPaddleLeft = Sound("PaddleLeft", rig);
		animation.audioPaddleRight = Sound("PaddleRight", rig);
		animation.audioSplash1 = Sound("Splash1", rig);
		animation.audioSplash2 = Sound("Splash2", rig);
		animation.audioBreakBoard = Sound("BreakBoard", rig);
		animation.audioBreakBone = Sound("BreakBone", rig);
		// The splash emitter hangs under the player root rather than the rig, so it follows the
		// player's transform and not the animated rig's.
		player.splash = (ParticleEmitter)Child("Splash", go, typeof(ParticleEmitter), typeof(MeshRenderer)).GetComponent(typeof(ParticleEmitter));
		player.audioBoardSwish1 = Sound("BoardSwish", go);
		player.audioBoardCut = Sound("BoardCut", go);
		player.audioBoardWave = Sound("BoardWave", go);
	}

	static void Lens()
	{
		// The "MainCamera" tag makes this camera the one Unity returns as Camera.main.
		GameObject go = Tagged("Main Camera", "MainCamera", typeof(Camera), typeof(Skybox), typeof(AudioListener), typeof(GameCamera));
		GameCamera camera = (GameCamera)go.GetComponent(typeof(GameCamera));
		((Skybox)go.GetComponent(typeof(Skybox))).material = new Material();
		camera.spray = (ParticleEmitter)Child("Spray", go, typeof(ParticleEmitter), typeof(MeshRenderer)).GetComponent(typeof(ParticleEmitter));
		camera.sprayPlane = Child("SprayPlane", go, typeof(MeshRenderer));
		camera.windSound = Sound("Wind", go);
		camera.seaRumble1 = Sound("SeaRumble1", go);
		camera.seaRumble2 = Sound("SeaRumble2", go);
		camera.ambientSound = Sound("Ambient", go);
		// Both ambient clips are new, empty AudioClip instances.
		camera.ambientSounds = new AudioClip[] { new AudioClip(), new AudioClip() };
	}

	/// <summary>The sea and what lies on it: ocean, wave generator, wave with its spray, wake, arrow, clouds, beach, boat.</summary>
	static void Sea()
	{
		// Ocean, WaveGenerator, Wave, Wake, Arrow, CloudManager, Beach and Boat are each a
		// separate root object with its own tag.
		Tagged("Ocean", "Ocean", typeof(MeshRenderer), typeof(Ocean));
		Tagged("WaveGenerator", "WaveGenerator", typeof(WaveGenerator));
		GameObject waveObject = Tagged("Wave", "Wave", typeof(Wave));
		Wave wave = (Wave)waveObject.GetComponent(typeof(Wave));
		// Both spray children carry a MeshRenderer and a WaveSpray, and the WaveSpray components
		// are stored on the Wave.
		wave.waveSprayLeft = (WaveSpray)Child("SprayLeft", waveObject, typeof(MeshRenderer), typeof(WaveSpray)).GetComponent(typeof(WaveSpray));
		wave.waveSprayRight = (WaveSpray)Child("SprayRight", waveObject, typeof(MeshRenderer), typeof(WaveSpray)).GetComponent(typeof(WaveSpray));
		// Only the right spray is given leftHandSide = false. The left spray keeps whatever value
		// the field starts with in WaveSpray.
		wave.waveSprayRight.leftHandSide = false;
		wave.useParticles = true;
		// The particle prefab is built by a lambda handed to EngineLoop.CreateAsset, as one object
		// holding an emitter, an animator, a renderer and a WaveParticleSystem.
		wave.particlePrefab = EngineLoop.CreateAsset(() => (WaveParticleSystem)new GameObject("WaveParticles", typeof(ParticleEmitter), typeof(ParticleAnimator), typeof(MeshRenderer), typeof(WaveParticleSystem)).GetComponent(typeof(WaveParticleSystem)));
		wave.waveAudioSource = Sound("WaveSound", waveObject);
		wave.waveAudioClips = new AudioClip[] { new AudioClip(), new AudioClip() };
		Tagged("Wake", "Wake", typeof(MeshRenderer), typeof(Wake));
		Tagged("Arrow", "Arrow", typeof(MeshRenderer), typeof(Arrow));
		Picture("ArrowFollower", 0f, 0f, new Rect(0f, 0f, 64f, 64f)).AddComponent(typeof(ArrowFollower));
		GameObject clouds = Tagged("CloudManager", "CloudManager", typeof(CloudManager));
		for (int i = 0; i < 3; i++)
			Child("Cloud", clouds, typeof(MeshRenderer), typeof(Cloud)).transform.localPosition = new Vector3(-100f + 100f * i, 60f, 300f);
		GameObject beach = Tagged("Beach", "Beach", typeof(MeshRenderer), typeof(Beach));
		foreach (string part in new string[] { "BeachLeft", "BeachMiddle", "BeachRight" })
			((MeshFilter)Child(part, beach, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent(typeof(MeshFilter))).mesh.bounds = new Bounds(Vector3.zero, new Vector3(60f, 2f, 16f));
		Beach b = (Beach)beach.GetComponent(typeof(Beach));
		// Transform.Find with a plain name searches only direct children. The three part names are
		// unique, so each Find returns the child made just above.
		b.beachLeft = beach.transform.Find("BeachLeft").gameObject;
		b.beachMiddle = beach.transform.Find("BeachMiddle").gameObject;
		b.beachRight = beach.transform.Find("BeachRight").gameObject;
		b.cheerAudioSource = Sound("Cheer", beach);
		// The boat is placed 4 units along z from the origin.
		Tagged("Boat", "Boat", typeof(MeshRenderer), typeof(Boat)).transform.position = new Vector3(0f, 0f, 4f);
	}

	/// <summary>The HUD, in the UI camera's pixels from the screen's middle: timer, score, energy, sticks, balance,
	/// the trick icons and the score effect.</summary>
	static void Hud()
	{
		// The UI object carries the orthographic camera, the sheet parser and the UI component.
		// Hud's sprites and texts are all placed as its descendants.
		GameObject ui = Tagged("UI", "UI", typeof(Camera), typeof(SheetPListParser), typeof(UI));
		((SheetPListParser)ui.GetComponent(typeof(SheetPListParser))).Plist = new TextAsset(Plist(new string[] { "64 64 " + sheet }));
		UI hud = (UI)ui.GetComponent(typeof(UI));
		// ui.camera is the Camera component that Tagged added to this same object.
		hud.UICAM = ui.camera;
		hud.UICAM.orthographic = true;
		hud.Top = Child("Top", ui);
		hud.Bottom = Child("Bottom", ui);

		// The timer group sits under Top. Its bar is at y 350, with the timer text in the middle
		// and the score text 400 pixels to the left.
		GameObject timer = Child("Timer", hud.Top);
		// A smaller z places a sprite nearer the UI camera, which faces +z because it is never
		// rotated here. Backs use z 10, what lies over them uses 9, and the tabs and the ball use
		// 8.
		UISprite timerBar = Sprite("TimerBar", timer, "timer_bar", new Vector3(0f, 350f, 10f));
		hud.timer = (Timer)timer.AddComponent(typeof(Timer));
		hud.timer.timerText = Text3D("TimerText", timer, new Vector3(0f, 350f, 9f));
		hud.timer.ScoreText = Text3D("ScoreText", timer, new Vector3(-400f, 350f, 9f));
		hud.timer.BarSpite = timerBar;
		hud.timer.Bars = timerBar.gameObject;

		GameObject energy = Child("Energy", hud.Bottom);
		hud.energy = (Energy)energy.AddComponent(typeof(Energy));
		hud.energy.backgroundTexture = Sprite("EnergyBack", energy, "energy_back", new Vector3(0f, 0f, 10f));
		hud.energy.WhitebackgroundTexture = Sprite("EnergyWhite", energy, "energy_white", new Vector3(0f, 0f, 9f));
		hud.energy.textTexture = Sprite("EnergyText", energy, "energy_text", new Vector3(0f, 30f, 9f));
		// The tabs are centred 100 apart at x -100, 0 and 100. Each is 96 pixels wide, which
		// leaves a 4-pixel gap between neighbours.
		hud.energy.Tab0 = Sprite("EnergyTab0", energy, "energy_tab", new Vector3(-100f, 0f, 8f));
		hud.energy.Tab1 = Sprite("EnergyTab1", energy, "energy_tab", new Vector3(0f, 0f, 8f));
		hud.energy.Tab2 = Sprite("EnergyTab2", energy, "energy_tab", new Vector3(100f, 0f, 8f));
		foreach (UISprite tab in new UISprite[] { hud.energy.Tab0, hud.energy.Tab1, hud.energy.Tab2 })
		{
			tab.PixelWidth = 96;
			tab.PixelHeight = 24;
		}

		// The insets are on a 480 x 320 screen. The left stick starts 10 pixels from the left
		// edge. The right stick starts at 390, so it ends at 390 + 80 = 470, also 10 pixels from
		// the right edge. Their sprites sit symmetrically at x -405 and 405.
		hud.joystickLeft = Stick("JoystickLeft", ui, true, new Rect(10f, 10f, 80f, 80f), new Vector3(-405f, -277f, 9f));
		hud.joystickRight = Stick("JoystickRight", ui, false, new Rect(390f, 10f, 80f, 80f), new Vector3(405f, -277f, 9f));

		UISprite bar = Sprite("BalanceBar", hud.Bottom, "balance_bar", new Vector3(0f, 100f, 9f));
		// The ball is a child of the bar, so it moves with the bar, and its local z of 8 keeps it
		// in front of the bar's 9.
		UISprite ball = Sprite("BalanceBall", bar.gameObject, "balance_ball", new Vector3(0f, 0f, 8f));
		hud.balance = (Balance)Child("Balance", hud.Bottom, typeof(Balance)).GetComponent(typeof(Balance));
		hud.balance.BalanceBarScript = bar;
		hud.balance.BalanceBallScript = ball;
		hud.balance.SprBalanceBar = bar.gameObject;
		hud.balance.SprBalanceBall = ball.gameObject;

		GameObject digits = Child("ScoreDigits", hud.Top);
		// Six digit sprites are all made at the local origin under ScoreDigits, all named
		// "ScoreDigit" and all showing the "0" picture.
		UISprite[] digit = new UISprite[6];
		for (int i = 0; i < digit.Length; i++)
			digit[i] = Sprite("ScoreDigit", digits, "0", Vector3.zero);
		GameObject score = Child("Score", hud.Top);
		hud.score = (Score)score.AddComponent(typeof(Score));
		hud.score.newscoreText = Text3D("ScoreValue", score, new Vector3(400f, 350f, 9f));
		hud.score.SE = (ScoreEffect)score.AddComponent(typeof(ScoreEffect));
		hud.score.SE.Parent = digits;
		hud.score.SE.ScoreSprites = digit;
		// Array.ConvertAll keeps the order, so ScoreObjects[i] is always the GameObject of
		// ScoreSprites[i].
		hud.score.SE.ScoreObjects = Array.ConvertAll(digit, s => s.gameObject);
		// The array has ten entries, as many as the sheet's digit pictures "0" to "9". Offsets is
		// sized from digit.Length, so it stays the same length as the six sprites.
		hud.score.SE.ScoreCharacters = new Rect[10];
		hud.score.SE.Offsets = new float[digit.Length];

		GameObject achieve = Child("AchieveEffect", ui);
		UISprite icon = Sprite("AchieveIcon", achieve, "aerial", Vector3.zero);
		// The three goal icons share x -450 and are stacked 70 pixels apart, at y 200, 130 and 60.
		UISprite[] goals = { Sprite("Goal", achieve, "aerial", new Vector3(-450f, 200f, 9f)), Sprite("Goal", achieve, "aerial", new Vector3(-450f, 130f, 9f)), Sprite("Goal", achieve, "aerial", new Vector3(-450f, 60f, 9f)) };
		// Each goal gets a "star" child at its own origin, so crosses[i] lies on goals[i] and
		// moves with it.
		UISprite[] crosses = Array.ConvertAll(goals, g => Sprite("GoalDone", g.gameObject, "star", Vector3.zero));
		AchieveEffect effect = (AchieveEffect)Child("Achievement", ui, typeof(AchieveEffect)).GetComponent(typeof(AchieveEffect));
		effect.Icon = icon;
		effect.IconObject = icon.gameObject;
		effect.Icons = goals;
		effect.IconCross = crosses;
		effect.Star1 = Child("Star1", achieve, typeof(MeshRenderer));
		effect.Star2 = Child("Star2", achieve, typeof(MeshRenderer));
		effect.Star3 = Child("Star3", achieve, typeof(MeshRenderer));
		effect.Star4 = Child("Star4", achieve, typeof(MeshRenderer));
		effect.PauseTime = 1f;

		// the old in-scene tutorial, kept for UI.tutorial; the beach tutorials are prefabs now
		GameObject tutorial = Child("Tutorial", ui, typeof(Tutorial));
		// Deactivating the tutorial object disables it and its components. The UI still receives a
		// reference to it on the next line.
		tutorial.active = false;
		hud.tutorial = (Tutorial)tutorial.GetComponent(typeof(Tutorial));
	}

	/// <summary>The pause button and menu: Resume, Maneuvers, Retry and Quit bars, the yes/no panels and the trick list.</summary>
	static void Pause()
	{
		// The pause menu hangs under the "UI"-tagged object, which is why Hud has to run first.
		GameObject go = Child("PauseMenu", GameObject.FindWithTag("UI"));
		GameObject pauseButton = Under(Picture("PauseButton", 0.5f, 0.5f, new Rect(0f, 0f, 64f, 64f)), go);
		// The bars are made in the order Resume, Maneuvers, Retry, Quit. The indexes 0 to 3 below
		// depend on this order, so reordering the names would swap the menu's fields.
		PauseMenuBar[] bars = Array.ConvertAll(new string[] { "Resume", "Maneuvers", "Retry", "Quit" }, name => Bar(name, go));
		QuitMenu quit = YesNo("QuitMenu", "Quit?", go);
		QuitMenu retry = YesNo("RetryMenu", "Retry?", go);

		GameObject tricks = Child("TricksMenu", go);
		TricksMenu list = (TricksMenu)tricks.AddComponent(typeof(TricksMenu));
		list.NewTrickText = Text3D("TrickText", tricks, new Vector3(0f, -200f, 5f));
		list.TrickInfo = Child("TrickInfo", tricks);
		// The backs are 64-pixel squares centred on their anchors at x 0.35 and 0.65. The 48-pixel
		// arrows below are centred on the same anchors, so each arrow sits inside its back.
		list.LBack = Under(Picture("LBack", 0.35f, 0.2f, new Rect(-32f, -32f, 64f, 64f)), tricks).guiTexture;
		list.RBack = Under(Picture("RBack", 0.65f, 0.2f, new Rect(-32f, -32f, 64f, 64f)), tricks).guiTexture;
		list.LArrow = Under(Picture("LArrow", 0.35f, 0.2f, new Rect(-24f, -24f, 48f, 48f)), tricks).guiTexture;
		list.RArrow = Under(Picture("RArrow", 0.65f, 0.2f, new Rect(-24f, -24f, 48f, 48f)), tricks).guiTexture;
		// Each of the six names becomes an 8 x 8 blank texture carrying that name, in the order
		// none, up, down, left, right, any.
		list.JoyImages = Array.ConvertAll(new string[] { "none", "up", "down", "left", "right", "any" }, name => (Texture)Blank(name));
		// The icon prefab is one object with a UISprite. The next line sets its image to "aerial".
		list.IconPrefab = EngineLoop.CreateAsset(() => new GameObject("icon", typeof(UISprite)));
		((UISprite)list.IconPrefab.GetComponent(typeof(UISprite))).ImageName = "aerial";
		list.TD = (TrickData)tricks.AddComponent(typeof(TrickData));
		// Back and Select sit at x 0.15 and 0.85, both at height 0.08.
		list.quitBar = Button("Back", tricks, 0.15f);
		list.selectBar = Button("Select", tricks, 0.85f);

		PauseMenu menu = (PauseMenu)go.AddComponent(typeof(PauseMenu));
		menu.pauseButton = pauseButton.guiTexture;
		menu.resumeBar = bars[0];
		menu.tricksBar = bars[1];
		menu.restartBar = bars[2];
		menu.quitBar = bars[3];
		menu.quitMenu = quit;
		menu.retryMenu = retry;
		menu.TricksMenu = list;
		menu.PauseSprite = pauseButton;
	}

	/// <summary>A pause menu bar: its bar, shadow, text and pad button picture.</summary>
	static PauseMenuBar Bar(string text, GameObject menu)
	{
		// The object's name is the text plus "Bar", for example "ResumeBar". Its pictures and
		// label are all children of this object.
		GameObject go = Child(text + "Bar", menu);
		PauseMenuBar bar = (PauseMenuBar)go.AddComponent(typeof(PauseMenuBar));
		// UI, PauseMenu and PauseMenuBar each widen a bar on a screen over 720 high, rightwards from its inset's left,
		// and PauseMenuBar puts the pad's button near the widened bar's right end: 250 wide ends inside the screen
		bar.barTextureShadow = Under(Picture("dropShadow", 0f, 0f, new Rect(-96f, -36f, 260f, 64f)), go).guiTexture;
		// The bar's inset runs from x -100 to 150. The shadow starts 4 pixels further right and 4
		// lower, and is 10 pixels wider.
		bar.barTexture = Under(Picture("bar", 0f, 0f, new Rect(-100f, -32f, 250f, 64f)), go).guiTexture;
		bar.barText = Label(text, 0f, 0f, text, go);
		// The pad button picture starts 10000 pixels out, as a 1 x 1 inset, well outside the
		// screen.
		bar.controllerButtonTexture = Under(Picture("PadButton", 0f, 0f, new Rect(10000f, 10000f, 1f, 1f)), go).guiTexture;
		return bar;
	}

	/// <summary>A yes/no panel of the pause menu, hidden to the right until it slides on.</summary>
	static QuitMenu YesNo(string name, string question, GameObject menu)
	{
		GameObject go = Child(name, menu);
		QuitMenu panel = (QuitMenu)go.AddComponent(typeof(QuitMenu));
		// The question bar is centred on (0.5, 0.65): its inset runs from -150 to 150. The shadow
		// is offset 4 pixels right and 2 lower.
		panel.barShadow = Under(Picture("barShadow", 0.5f, 0.65f, new Rect(-146f, -22f, 300f, 40f)), go);
		panel.bar = Under(Picture("bar", 0.5f, 0.65f, new Rect(-150f, -20f, 300f, 40f)), go);
		panel.barText = Label("Question", 0.5f, 0.65f, question, go);
		panel.quittext = panel.barText.gameObject;
		// The yes side is anchored at x 0.35 and the no side at 0.65, both at y 0.4. Each bar
		// spans -100 to 100 and each button -50 to 50 around its anchor.
		panel.barShadowyes = Under(Picture("barShadowyes", 0.35f, 0.4f, new Rect(-96f, -22f, 200f, 40f)), go);
		panel.baryes = Under(Picture("baryes", 0.35f, 0.4f, new Rect(-100f, -20f, 200f, 40f)), go);
		panel.barShadowno = Under(Picture("barShadowno", 0.65f, 0.4f, new Rect(-96f, -22f, 200f, 40f)), go);
		panel.barno = Under(Picture("barno", 0.65f, 0.4f, new Rect(-100f, -20f, 200f, 40f)), go);
		panel.yesbut = Under(Picture("yes_btn", 0.35f, 0.4f, new Rect(-50f, -20f, 100f, 40f)), go);
		panel.nobut = Under(Picture("no_btn", 0.65f, 0.4f, new Rect(-50f, -20f, 100f, 40f)), go);
		// The textures are taken from the same yes and no button objects stored just above, so the
		// texture and object fields always refer to the same pictures.
		panel.yesTexture = panel.yesbut.guiTexture;
		panel.noTexture = panel.nobut.guiTexture;
		// The pad pictures start 10000 pixels out as 1 x 1 insets, like the pause bars' pad
		// buttons.
		panel.controllerButtonYesTexture = Under(Picture("PadYes", 0.35f, 0.4f, new Rect(10000f, 10000f, 1f, 1f)), go).guiTexture;
		panel.controllerButtonNoTexture = Under(Picture("PadNo", 0.65f, 0.4f, new Rect(10000f, 10000f, 1f, 1f)), go).guiTexture;
		return panel;
	}

	/// <summary>A button of the trick list: its bar, shadow, text and pad button picture.</summary>
	static PauseButton Button(string text, GameObject menu, float x)
	{
		GameObject go = Child(text, menu);
		go.transform.localPosition = new Vector3(x, 0.08f, 0f);
		PauseButton button = (PauseButton)go.AddComponent(typeof(PauseButton));
		// The shadow is 1 pixel left and 3 pixels lower than the 150 x 50 bar, which is centred on
		// its anchor.
		button.barTextureShadow = Under(Picture("dropShadow", x, 0.08f, new Rect(-76f, -28f, 150f, 50f)), go).guiTexture;
		button.barTexture = Under(Picture("bar", x, 0.08f, new Rect(-75f, -25f, 150f, 50f)), go).guiTexture;
		button.barText = Label(text, x, 0.08f, text, go);
		button.controllerButtonTexture = Under(Picture("PadButton", x, 0.08f, new Rect(10000f, 10000f, 1f, 1f)), go).guiTexture;
		return button;
	}

	/// <summary>An on-screen stick: its knob and ring (pixel insets on a 480 x 320 screen, scaled by the Joystick).</summary>
	static Joystick Stick(string name, GameObject ui, bool left, Rect inset, Vector3 centre)
	{
		GameObject go = Child(name, ui);
		// The ring is the knob's inset grown by 10 pixels on every side. For the left stick, (10,
		// 10, 80, 80) becomes (0, 0, 100, 100).
		GameObject ring = Under(Picture(name + "Ring", 0f, 0f, new Rect(inset.x - 10f, inset.y - 10f, inset.width + 20f, inset.height + 20f)), go);
		GameObject knob = Under(Picture(name + "Knob", 0f, 0f, inset), go);
		Joystick stick = (Joystick)go.AddComponent(typeof(Joystick));
		stick.IsLeft = left;
		stick.joystickTexture = knob.guiTexture;
		stick.joystickTextureOuter = ring.guiTexture;
		stick.UICamera = ui.camera;
		// The sprite and the arrow share the stick's centre, given in UI camera pixels, while the
		// two textures use screen insets.
		stick.Sprite = Sprite(name + "Sprite", go, "joystick", centre);
		stick.Arrow = Sprite(name + "Arrow", go, "joystick_arrow", centre);
		return stick;
	}

	/// <summary>The prefabs a session loads (the beaches' environments, the boards) and the folders of its art.</summary>
	static void GameAssets()
	{
		// Six texture folders are registered one after another, then the two font folders, "Fonts"
		// and "ChineeseFont".
		foreach (string folder in new string[] { "rider", "GamePad/Moga", "GamePad/Shield", "GamePad/Samsung", "pro surfers", "pro surfers ipad" })
			Resources.RegisterArt(folder, typeof(Texture2D));
		Resources.RegisterArt("Fonts", typeof(Font));
		Resources.RegisterArt("ChineeseFont", typeof(Font));
		// Each beach is registered under "EnvironmentsIPad/" plus its first field, for example
		// "EnvironmentsIPad/BurleighHeads".
		for (int i = 0; i < beaches.Length; i++)
			Resources.Register("EnvironmentsIPad/" + beaches[i].Split(' ')[0], EngineLoop.CreateAsset(() => BeachPrefab(beaches[i].Split(' '), i)));
		// Each board is registered under "Boards/" plus the first space-separated field of its
		// entry.
		foreach (string board in Boards)
			Resources.Register("Boards/" + board.Split(' ')[0], EngineLoop.CreateAsset(() => BoardPrefab(board.Split(' '))));
		Tutorials();
	}

	/// <summary>A beach's environment: its waves, colours, start, energy level and tutorial, with scenery and a local.</summary>
	static GameObject BeachPrefab(string[] beach, int order)
	{
		GameObject go = new GameObject(beach[0], typeof(Environment));
		go.tag = "Environment";
		Environment e = (Environment)go.GetComponent(typeof(Environment));
		// The chained assignment gives Tutorial and TutorialSE the same second field. For
		// BurleighHeads both become "BurlSE", and TutorialVE becomes "Burl".
		e.Tutorial = e.TutorialSE = beach[1];
		e.TutorialVE = beach[2];
		// Only the exact text "shore" sets beachStart; "boat", or anything else, gives false.
		e.beachStart = beach[3] == "shore";
		// float.Parse throws on a field that is not a number, and an entry with fewer than seven
		// fields throws when indexed. For Teahupoo the heights are 6 and 9 and the energy level is
		// 3.
		e.minHeight = float.Parse(beach[4]);
		e.maxHeight = float.Parse(beach[5]);
		e.DefaultEnergyLevel = e.DefaultEnergyLevel2 = float.Parse(beach[6]);
		e.BeachStarName = beach[0];
		// With 17 beaches, order 0 gives t = 0, exactly (0.1, 0.4, 0.6). Order 8 gives t ≈ 0.47,
		// about (0.05, 0.49, 0.55). Order 16 gives t ≈ 0.94, so the second colour itself is never
		// reached.
		e.defaultColour = Color.Lerp(new Color(0.1f, 0.4f, 0.6f), new Color(0f, 0.6f, 0.5f), order / (float)beaches.Length);
		e.beachMaterialSolid = new Material();
		e.beachMaterialCutout = new Material();
		e.FastMachineAnims = new GameObject[0];
		GameObject scenery = Child("Scenery", go, typeof(MeshFilter), typeof(MeshRenderer));
		scenery.renderer.material.mainTexture = new Texture2D(16, 16);
		Child("Local", go, typeof(NPC));
		return go;
	}

	static GameObject BoardPrefab(string[] board)
	{
		GameObject go = new GameObject(board[0], typeof(Board));
		Board b = (Board)go.GetComponent(typeof(Board));
		b.boardName = board[0];
		// The stats are read with int.Parse, so a field that is not a whole number throws.
		b.topSpeed = int.Parse(board[1]);
		b.turning = int.Parse(board[2]);
		b.paddling = int.Parse(board[3]);
		b.grip = int.Parse(board[4]);
		b.cost = int.Parse(board[5]);
		// The derived values are linear in the stats. For topSpeed 5, turning 5 and paddling 5
		// they come to maxSpeed 15, tiltTurnSpeed 400 + 200 = 600 and paddleStrength 3 + 2 = 5.
		b.maxSpeed = 10f + b.topSpeed;
		b.tiltTurnSpeed = 400f + 40f * b.turning;
		b.paddleStrength = 3f + 0.4f * b.paddling;
		b.boardMesh = new Mesh();
		b.broken1Mesh = new Mesh();
		b.broken2Mesh = new Mesh();
		b.boardTexture = new Texture2D(8, 8);
		return go;
	}

	static GameObject Tagged(string name, string tag, params Type[] components)
	{
		// The constructor adds every listed component type. Unity throws if the tag is not defined
		// in the project's tag list.
		GameObject go = new GameObject(name, components);
		go.tag = tag;
		return go;
	}

	static GameObject Child(string name, GameObject parent, params Type[] components)
	{
		// Child creates the object with its components first, then parents it through Under.
		return Under(new GameObject(name, components), parent);
	}

	static GameObject Under(GameObject go, GameObject parent)
	{
		// Setting transform.parent keeps the object's world position, so the local positions set
		// afterwards by the callers are what place it.
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>The object at a path of names below a parent, made on the way.</summary>
	static GameObject Path(GameObject parent, string path)
	{
		// Each segment is looked up only among the current object's direct children. A missing
		// segment is created there, and the walk continues from the found or created child.
		foreach (string name in path.Split('/'))
		{
			Transform t = parent.transform.Find(name);
			parent = t != null ? t.gameObject : Child(name, parent);
		}
		return parent;
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		return (AudioSource)Child(name, parent, typeof(AudioSource)).GetComponent(typeof(AudioSource));
	}

	static UISprite Sprite(string name, GameObject parent, string image, Vector3 position)
	{
		// The sprite's local position is set before its image name, and both happen after it is
		// parented under the given object.
		GameObject go = Child(name, parent, typeof(UISprite));
		go.transform.localPosition = position;
		UISprite sprite = (UISprite)go.GetComponent(typeof(UISprite));
		sprite.ImageName = image;
		return sprite;
	}

	static TextMesh Text3D(string name, GameObject parent, Vector3 position)
	{
		GameObject go = Child(name, parent, typeof(TextMesh), typeof(MeshRenderer));
		go.transform.localPosition = position;
		return (TextMesh)go.GetComponent(typeof(TextMesh));
	}

	/// <summary>A text of the pause menu, in the menus' font.</summary>
	static GUIText Label(string name, float x, float y, string text, GameObject parent)
	{
		GUIText label = Text(name, x, y, text);
		// Each label receives its own new Font whose name is set to the menus' font name.
		label.font = new Font();
		label.font.name = "ipad cordiaub16";
		Under(label.gameObject, parent);
		return label;
	}

	static Texture2D Blank(string name)
	{
		// The blank texture is 8 x 8. Only its name tells the textures apart.
		Texture2D t = new Texture2D(8, 8);
		t.name = name;
		return t;
	}
}
