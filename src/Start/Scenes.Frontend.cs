// The front end, scene_ipad-Frontend: FEMaster and its screens (children of FEMaster, so that LoadGame's
// SendMessageUpwards reaches it), AssetControlMgr with its bars, sliders, backgrounds and logo, the managers that
// the screens find, the avatar, the globe and the store and ad listeners.
using UnityEngine;

public static partial class Scenes
{
	static void Frontend()
	{
		Resources.RegisterArt("Fonts", typeof(Font));
		Resources.RegisterArt("ChineeseFontSmall", typeof(Font));
		foreach (string folder in new string[] { "GamePad/Moga", "GamePad/Samsung", "GamePad/Shield", "beachesipad", "riderfe", "surfboardsipad", "tricksipad", "clothing/femaleipad/bikini", "clothing/femaleipad/suits", "clothing/femaleipad/shorts", "clothing/maleipad/tops", "clothing/maleipad/suits", "clothing/maleipad/shorts" })
			Resources.RegisterArt(folder, typeof(Texture2D));

		Component(typeof(ResManager)).name = "ResManager";
		Component(typeof(GamePadController));
		Component(typeof(LocationManager));
		((BoardManager)Component(typeof(BoardManager))).boards = BoardInfos();
		((GameSave)Component(typeof(GameSave))).characterManager = Avatar();
		Clothes();
		Component(typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
		Globe();
		Component(typeof(BSTListners));
		Component(typeof(ChartboostAdsManager));
		Component(typeof(BurstlyEvents));
		Component(typeof(AddsManager));
		Component(typeof(SpriteManager));
		Component(typeof(TrickData));
		AssetControls();

		GameObject fe = new GameObject("FEMaster");
		fe.tag = "FEMaster";
		FEMaster master = (FEMaster)fe.AddComponent(typeof(FEMaster));
		master.musicAudioSource = (AudioSource)fe.AddComponent(typeof(AudioSource));
		master.effectsAudioSource = (AudioSource)new GameObject("Effects").AddComponent(typeof(AudioSource));
		foreach (System.Type screen in new System.Type[] { typeof(MainMenu), typeof(Options), typeof(Audio), typeof(Controls), typeof(Calibration), typeof(LanguageSelect), typeof(Cheat), typeof(Quit), typeof(Upgrade), typeof(CareerOptions), typeof(CareerName), typeof(CareerAvatar), typeof(CareerAvatarFace), typeof(CareerDetails), typeof(CareerStoryATEAM), typeof(BeachSelect), typeof(BeachTips), typeof(ShoppingMain), typeof(ShoppingBoardsNew), typeof(ShoppingOutfitNew), typeof(Wax), typeof(LoadGame), typeof(AchievementScreenNew), typeof(TricksIconsScreen), typeof(Tricks), typeof(BeachScores), typeof(Results), typeof(AskUpload), typeof(Upload) })
			Child(Component(screen).gameObject, fe);
		Screens(fe);
	}

	/// <summary>The inspector fields of the screens that are not blank: the avatar, the polaroids, the prefabs
	/// of texts, clothes and icons, the pictures of the two riders and the board to wax.</summary>
	static void Screens(GameObject fe)
	{
		GameObject avatar = GameObject.Find("avatar");
		BeachSelect globe = (BeachSelect)fe.GetComponentInChildren(typeof(BeachSelect));
		globe.Earth = GameObject.Find("Earth");
		// the scene's camera, for the screens that look at the globe and the riders (the wax board has its own)
		Camera camera = GameObject.Find("Camera").camera;
		globe.WorldCam = camera;
		((Earth)globe.Earth.GetComponent(typeof(Earth))).Cam = camera;
		globe.Multiplier = 1500f;
		GameObject text = EngineLoop.CreateAsset(TextPrefab);
		MainMenu menu = (MainMenu)fe.GetComponentInChildren(typeof(MainMenu));
		menu.p1 = Polaroid(out menu.p1go);
		menu.p2 = Polaroid(out menu.p2go);
		menu.p3 = Polaroid(out menu.p3go);
		menu.p4 = Polaroid(out menu.p4go);
		((Calibration)fe.GetComponentInChildren(typeof(Calibration))).IPhone = new GameObject("IPhone");
		LanguageSelect language = (LanguageSelect)fe.GetComponentInChildren(typeof(LanguageSelect));
		language.Flags = new Texture[8];
		for (int i = 0; i < language.Flags.Length; i++)
		{
			language.Flags[i] = new Texture2D(128, 64);
			language.Flags[i].name = ((Language.Languages)i).ToString();
		}
		CareerAvatar riders = (CareerAvatar)fe.GetComponentInChildren(typeof(CareerAvatar));
		riders.WorldCam = camera;
		riders.avatar = new GUITexture[] { Picture("Female", 0.5f, 0.5f, new Rect(0f, -128f, 128f, 256f)).guiTexture, Picture("Male", 0.5f, 0.5f, new Rect(0f, -128f, 128f, 256f)).guiTexture };
		CareerAvatarFace face = (CareerAvatarFace)fe.GetComponentInChildren(typeof(CareerAvatarFace));
		face.avatar = avatar;
		// the arrows left and right of the rider's face in the screen's middle, the strip under the bars, hidden
		// until the screen comes on
		face.leftArrow = Picture("leftArrow", 0.38f, 0.54f, new Rect(-32f, -32f, 64f, 64f)).guiTexture;
		face.rightArrow = Picture("rightArrow", 0.62f, 0.54f, new Rect(-32f, -32f, 64f, 64f)).guiTexture;
		face.menuBar = Picture("menuBar", 0f, 0f, new Rect(0f, -90f, 1024f, 150f)).guiTexture;
		face.leftArrow.enabled = face.rightArrow.enabled = face.menuBar.enabled = false;
		CareerDetails details = (CareerDetails)fe.GetComponentInChildren(typeof(CareerDetails));
		details.avatar = avatar;
		details.PreFabTextControl = text;
		details.CareerText = new string[] { "", "Rookie", "Surf Trip" };
		((CareerName)fe.GetComponentInChildren(typeof(CareerName))).PreFabTextControl = text;
		CareerStoryATEAM story = (CareerStoryATEAM)fe.GetComponentInChildren(typeof(CareerStoryATEAM));
		story.PreFabTextControl = text;
		story.Story = (TextAsset)Resources.Load("strings/CareerStory");
		BeachTips tips = (BeachTips)fe.GetComponentInChildren(typeof(BeachTips));
		tips.PreFabTextControl = text;
		tips.TextEmpty = new GameObject("TextEmpty");
		tips.descriptionText = new GUIText[4];
		tips.descriptionTextSmall = new GUIText[4];
		for (int i = 0; i < 4; i++)
		{
			tips.descriptionText[i] = (GUIText)Child(Text("Page" + i, 0.5f + i, 0.5f, "").gameObject, tips.TextEmpty).guiText;
			tips.descriptionTextSmall[i] = (GUIText)Child(Text("PageSmall" + i, 0.5f + i, 0.5f, "").gameObject, tips.TextEmpty).guiText;
			tips.descriptionTextSmall[i].enabled = false;
		}
		ShoppingBoardsNew boards = (ShoppingBoardsNew)fe.GetComponentInChildren(typeof(ShoppingBoardsNew));
		boards.avatar = avatar;
		boards.PreFab = EngineLoop.CreateAsset(ClothingPrefab);
		boards.TopObject = new GameObject("Boards");
		// the board ridden at the screen's left (Kick sets its x), the arrows either side of the item in view (at 0.6)
		boards.CurBoard = Picture("CurBoard", 0.5f, 0.5f, new Rect(0f, -192f, 115f, 384f)).guiTexture;
		boards.CurBoard.enabled = false;
		boards.ArrowL = Picture("ArrowL", 0.6f, 0.5f, new Rect(-122f, -32f, 64f, 64f)).guiTexture;
		boards.ArrowR = Picture("ArrowR", 0.6f, 0.5f, new Rect(58f, -32f, 64f, 64f)).guiTexture;
		ShoppingOutfitNew outfits = (ShoppingOutfitNew)fe.GetComponentInChildren(typeof(ShoppingOutfitNew));
		outfits.avatar = avatar;
		outfits.PreFab = boards.PreFab;
		outfits.TopObject = new GameObject("Outfits");
		GameObject board = new GameObject("WaxBoard");
		board.AddComponent(typeof(MeshRenderer));
		Wax wax = (Wax)fe.GetComponentInChildren(typeof(Wax));
		wax.Board = board;
		// the board's collider on the layer that MaskBoard names: its deck, 1 x 3 across its model's x axis, textured
		board.layer = 8;
		wax.MaskBoard.value = 1 << board.layer;
		Mesh deck = new Mesh();
		deck.vertices = new Vector3[] { new Vector3(0f, -1.5f, -0.5f), new Vector3(0f, 1.5f, -0.5f), new Vector3(0f, 1.5f, 0.5f), new Vector3(0f, -1.5f, 0.5f) };
		deck.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
		deck.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		((MeshCollider)board.AddComponent(typeof(MeshCollider))).sharedMesh = deck;
		// Wax casts its rays through the lower left 480 x 320 pixels of its camera's screen, the phone's: its own
		// camera stands where the ray of that part's middle meets the board's middle, 5 units on
		wax.WorldCam = (Camera)new GameObject("WaxCamera").AddComponent(typeof(Camera));
		wax.WorldCam.transform.position = new Vector3(0f, 0f, -1f) - wax.WorldCam.ScreenPointToRay(new Vector3(240f, 160f, 0f)).direction * 5f;
		wax.Timer = Text("Timer", 0.5f, 0.5f, "");
		wax.Timer.enabled = false;
		// the wax stick left of the board: Wax tests a double tap within 0.2 of its position's origin (Wax.cs:170)
		wax.WaxStick = Picture("WaxStick", 0.15f, 0.19f, new Rect(-40f, 0f, 80f, 160f)).guiTexture;
		wax.waxAudioClips = new AudioClip[] { new AudioClip(), new AudioClip() };
		AchievementScreenNew achievements = (AchievementScreenNew)fe.GetComponentInChildren(typeof(AchievementScreenNew));
		achievements.avatar = avatar;
		achievements.TopObject = new GameObject("Achievements");
		// the labels and their values between the rider and the bars at the right, sliding with TopObject
		achievements.LeftText = Child(Text("LeftText", 0.44f, 0.5f, "").gameObject, achievements.TopObject).guiText;
		achievements.RightText = Child(Text("RightText", 0.6f, 0.5f, "").gameObject, achievements.TopObject).guiText;
		achievements.LeftTextSmall = Child(Text("LeftTextSmall", 0.44f, 0.5f, "").gameObject, achievements.TopObject).guiText;
		achievements.RightTextSmall = Child(Text("RightTextSmall", 0.6f, 0.5f, "").gameObject, achievements.TopObject).guiText;
		TricksIconsScreen icons = (TricksIconsScreen)fe.GetComponentInChildren(typeof(TricksIconsScreen));
		icons.avatar = avatar;
		icons.PreFabTextControl = text;
		icons.IconPreFab = EngineLoop.CreateAsset(IconPrefab);
		icons.TopObject = new GameObject("TrickIcons");
		// the arrows at the height of the row of icons (InitAssets sets their x)
		icons.ArrowL = Picture("ArrowL", 0f, 0f, new Rect(0f, 512f, 64f, 64f)).guiTexture;
		icons.ArrowR = Picture("ArrowR", 0f, 0f, new Rect(0f, 512f, 64f, 64f)).guiTexture;
		Tricks tricks = (Tricks)fe.GetComponentInChildren(typeof(Tricks));
		tricks.PreFabTextControl = text;
		tricks.Top = new GameObject("Trick");
		// the card, moved by Top to the screen's middle: the trick's icon at the left, the two sticks (Kick sets their
		// places) with the stick's direction over each, the text above
		tricks.Icon = Child(Picture("Icon", 0f, 0f, new Rect(0f, -64f, 128f, 128f)), tricks.Top).guiTexture;
		tricks.Left = Child(Picture("Left", 0f, 0f, new Rect(0f, 0f, 128f, 128f)), tricks.Top).guiTexture;
		tricks.Right = Child(Picture("Right", 0f, 0f, new Rect(0f, 0f, 128f, 128f)), tricks.Top).guiTexture;
		tricks.LeftJoy = Child(Picture("LeftJoy", 0f, 0f, new Rect(0f, 0f, 128f, 128f)), tricks.Top).guiTexture;
		tricks.RightJoy = Child(Picture("RightJoy", 0f, 0f, new Rect(0f, 0f, 128f, 128f)), tricks.Top).guiTexture;
		tricks.TrickText = Child(Text("TrickText", 0f, 0.25f, "").gameObject, tricks.Top).guiText;
		tricks.TrickTextSmall = Child(Text("TrickTextSmall", 0f, 0.25f, "").gameObject, tricks.Top).guiText;
		tricks.JoyImages = new Texture[9];
		for (int i = 0; i < tricks.JoyImages.Length; i++)
			tricks.JoyImages[i] = Art<Texture2D>("stick" + i);
		BeachScores scores = (BeachScores)fe.GetComponentInChildren(typeof(BeachScores));
		scores.avatar = avatar;
		scores.PreFabTextControl = text;
		scores.Top = new GameObject("Scores");
		scores.ScoresLeft = Text("ScoresLeft", 0.3f, 0.5f, "").gameObject;
		scores.ScoresRight = Text("ScoresRight", 0.7f, 0.5f, "").gameObject;
		scores.ScoresLeftSmall = Text("ScoresLeftSmall", 0.3f, 0.5f, "").gameObject;
		scores.ScoresRightSmall = Text("ScoresRightSmall", 0.7f, 0.5f, "").gameObject;
		((Results)fe.GetComponentInChildren(typeof(Results))).PreFabTextControl = text;
		Upload upload = (Upload)fe.GetComponentInChildren(typeof(Upload));
		upload.uploadAudioSource = (AudioSource)upload.gameObject.AddComponent(typeof(AudioSource));
	}

	/// <summary>The globe of Surf Spots: a sphere of radius 3 whose spots, one a beach, are made from a prefab,
	/// with its clouds and the line to the chosen spot.</summary>
	static void Globe()
	{
		GameObject globe = new GameObject("Earth");
		globe.transform.localScale = new Vector3(6f, 6f, 6f);
		Earth earth = (Earth)globe.AddComponent(typeof(Earth));
		earth.EarthSpot = EngineLoop.CreateAsset(delegate
		{
			GameObject spot = new GameObject("EarthSpot");
			spot.AddComponent(typeof(MeshRenderer));
			return spot;
		});
		earth.Clouds = Child(new GameObject("Clouds"), globe);
		earth.l1 = (LineRenderer)Child(new GameObject("Line"), globe).AddComponent(typeof(LineRenderer));
	}

	static polaroid Polaroid(out GameObject go)
	{
		go = new GameObject("polaroid");
		return (polaroid)go.AddComponent(typeof(polaroid));
	}

	/// <summary>A text with its shadow.</summary>
	static GameObject TextPrefab()
	{
		GameObject go = new GameObject("TextControl");
		TextControl control = (TextControl)go.AddComponent(typeof(TextControl));
		control.Text = (GUIText)Child(Text("Text", 0f, 0f, "").gameObject, go).guiText;
		control.Shadow = (GUIText)Child(Text("Shadow", 0f, 0f, "").gameObject, go).guiText;
		return go;
	}

	/// <summary>A picture of the shop's row of clothes or boards, with its shadow.</summary>
	static GameObject ClothingPrefab()
	{
		GameObject go = Picture("Item", 0f, 0f, new Rect(0f, 0f, 128f, 128f));
		((ClothingItemCtl)go.AddComponent(typeof(ClothingItemCtl))).shadow = Child(Picture("shadow", 0f, 0f, new Rect(0f, 0f, 128f, 128f)), go).guiTexture;
		return go;
	}

	/// <summary>A trick's icon.</summary>
	static GameObject IconPrefab()
	{
		GameObject go = Picture("Icon", 0f, 0f, new Rect(0f, 0f, 64f, 64f));
		go.AddComponent(typeof(Icons));
		return go;
	}

	/// <summary>The rider shown in the front end: the female and male characters with their wardrobes, faces and
	/// hair, and the model's parts that PlayerAnimation dresses.</summary>
	static CharacterManager Avatar()
	{
		GameObject avatar = new GameObject("avatar");
		avatar.AddComponent(typeof(Animation));
		foreach (string part in new string[] { "Body", "Shorts", "Head", "Hair", "NULL_GlobalCtr/NULL_board/board/Board", "NULL_GlobalCtr/NULL_board/broken_board/broken_board1/Broken_board1", "NULL_GlobalCtr/NULL_board/broken_board/broken_board2/Broken_board2" })
		{
			Transform parent = avatar.transform;
			foreach (string name in part.Split('/'))
				parent = parent.Find(name) ?? Child(new GameObject(name), parent.gameObject).transform;
			parent.gameObject.AddComponent(part.Contains("oard") ? typeof(MeshRenderer) : typeof(SkinnedMeshRenderer));
			if (part.Contains("oard"))
				parent.gameObject.AddComponent(typeof(MeshFilter));
		}
		CharacterManager manager = (CharacterManager)avatar.AddComponent(typeof(CharacterManager));
		manager.characters = Riders();
		avatar.AddComponent(typeof(PlayerAnimation));
		return manager;
	}

	/// <summary>Clothing2d: the shop's pictures of the outfits (female bikinis and suits share the suit items) and
	/// of the boards.</summary>
	static void Clothes()
	{
		Clothing2d clothes = (Clothing2d)Component(typeof(Clothing2d));
		clothes.FeMale_Bikini = ShopItems("bikini", 3, 0);
		clothes.FeMale_Suits = ShopItems("suit", 3, 3);
		clothes.FeMale_Shorts = ShopItems("shorts", 3, 0);
		clothes.Male_Tops = ShopItems("top", 3, 0);
		clothes.Male_Suits = ShopItems("suit", 3, 0);
		clothes.Male_Shorts = ShopItems("shorts", 3, 0);
		clothes.Boards = ShopItems("board", 6, 0);
		clothes.ErrorTex = ShopItems("error", 1, 0)[0];
	}

	static ShopItem[] ShopItems(string name, int count, int firstRig)
	{
		ShopItem[] items = new ShopItem[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = new ShopItem();
			items[i]._textureName = items[i]._name = name + i;
			items[i]._animantionRigNumber = firstRig + i;
		}
		return items;
	}

	/// <summary>A game object of that name holding one component of that type.</summary>
	static Component Component(System.Type type)
	{
		return new GameObject(type.Name).AddComponent(type);
	}

	/// <summary>AssetControlMgr: the bar prefab it makes its ten bars of, its big and small sliders, the four
	/// backgrounds and the logo.</summary>
	static void AssetControls()
	{
		AssetControlMgr mgr = (AssetControlMgr)Component(typeof(AssetControlMgr));
		mgr.Prefab = EngineLoop.CreateAsset(BarPrefab);
		mgr.PrefabSmall = mgr.Prefab;
		mgr.SliderComponentBIG = new GameObject[] { Slider("Slider0"), Slider("Slider1"), Slider("Slider2") };
		mgr.SliderComponentSMALL = new GameObject[] { Slider("SliderSmall0"), Slider("SliderSmall1"), Slider("SliderSmall2") };
		mgr.Background0 = Background("Background0", typeof(BackgroundTap));
		mgr.Background1 = Background("Background1", typeof(BackgroundMainMenu));
		mgr.Background2 = Background("Background2", typeof(BackgroundTap));
		mgr.Background3 = new GameObject("Background3");
		mgr.Background0Script = (BackgroundTap)mgr.Background0.GetComponent(typeof(BackgroundTap));
		mgr.Background1Script = (BackgroundMainMenu)mgr.Background1.GetComponent(typeof(BackgroundMainMenu));
		mgr.Background2Script = (BackgroundTap)mgr.Background2.GetComponent(typeof(BackgroundTap));
		mgr.LogoComponent = Picture("Logo", 0.5f, 0.5f, new Rect(0f, 0f, 0f, 0f));
		mgr.LogoComponent.AddComponent(typeof(LogoControl));
	}

	/// <summary>A menu bar: its picture, shadow, icon, pad button and text, with its fonts.</summary>
	static GameObject BarPrefab()
	{
		GameObject bar = new GameObject("Bar");
		BarControl control = (BarControl)bar.AddComponent(typeof(BarControl));
		control.navigation = Child(Picture("navigation", 0f, 0f, new Rect(0f, 0f, 256f, 50f)), bar).guiTexture;
		control.navigationdrop = Child(Picture("navigationdrop", 0f, 0f, new Rect(0f, 0f, 256f, 50f)), bar).guiTexture;
		control.icon = Child(Picture("icon", 0f, 0f, new Rect(0f, 0f, 16f, 16f)), bar).guiTexture;
		control.controllerButton = Child(Picture("controllerButton", 0f, 0f, new Rect(0f, 0f, 64f, 64f)), bar).guiTexture;
		control.bartext = (GUIText)Child(Text("bartext", 0.5f, 0.5f, "").gameObject, bar).guiText;
		control.bartext.gameObject.AddComponent(typeof(ChineseFontSwap));
		control.fonts = new Font[] { Art<Font>("ipadBMSPA___"), Art<Font>("cordiaud14"), Art<Font>("ipad cordiaub16"), Art<Font>("ipad cordiaub21") };
		control.fontMaterial = new Material[] { control.fonts[0].material, control.fonts[1].material };
		control.noConnFont = control.fonts[0];
		control.style = new GUIStyle();
		return bar;
	}

	/// <summary>A slider of the options screens, with its knob, text and bar.</summary>
	static GameObject Slider(string name)
	{
		GameObject go = new GameObject(name);
		SliderControl slider = (SliderControl)go.AddComponent(typeof(SliderControl));
		slider.slider = Child(Picture("slider", 0f, 0f, new Rect(0f, 0f, 256f, 40f)), go).guiTexture;
		slider.knob = Child(Picture("knob", 0f, 0f, new Rect(0f, 0f, 40f, 40f)), go).guiTexture;
		slider.slidertext = (GUIText)Child(Text("slidertext", 0.5f, 0.5f, "").gameObject, go).guiText;
		Child(new GameObject("sbar"), go);
		return go;
	}

	/// <summary>A scrolling background of eight sprites.</summary>
	static GameObject Background(string name, System.Type type)
	{
		GameObject go = new GameObject(name);
		GameObject[] sprites = new GameObject[8];
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i] = Child(new GameObject(name + "Sprite" + i), go);
			sprites[i].AddComponent(typeof(DisplaySprite));
		}
		MonoBehaviour background = (MonoBehaviour)go.AddComponent(type);
		type.GetField("Sprites").SetValue(background, sprites);
		return go;
	}

	static GameObject Child(GameObject child, GameObject parent)
	{
		child.transform.parent = parent.transform;
		return child;
	}

	static T Art<T>(string name) where T : Object, new()
	{
		T art = new T();
		art.name = name;
		return art;
	}
}
