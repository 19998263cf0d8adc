// The beach tutorials that GameManager loads in career mode, tutorialbundles/<Environment.TutorialSE or TutorialVE>:
// each a prefab of its script with its speech pages (text files under Resources/strings) and its GuiController, the
// pool of GuiObjects (text, shadow, sprite and pad button) that draws the coach, the speech frame, Next and Skip.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	// each tutorial: its script, then each page field with its text files (strings/<name>.txt), ',' between pages
	static string[] tutorials =
	{
		"BurlSE Page1=BurlSE1 Page2=BurlSE2 Page3=BurlSE3 Page4=BurlSE4 Page5=BurlSE5 Page6=BurlSE6 Page7=BurlSE7 WinSpeech=BurlSEWin",
		"Burl Page1=Burl1,Burl2 WinSpeech=BurlWin",
		"Uluw Page1=Uluw1,Uluw2 Page2=Uluw3 Page3=Uluw4 Page4=Uluw5 Page5=Uluw6 WinSpeech=UluwWin",
		"HuntSE Page1=HuntSE1,HuntSE2 WinSpeech=HuntSEWin",
		"Hunt Page1=Hunt1 Page2=Hunt2 Page3=Hunt3 Page4=Hunt4 Page5=Hunt5 Page6=Hunt6 Page7=Hunt7 WinSpeech=HuntWin",
		"PuerSE Page1=PuerSE1,PuerSE2 WinSpeech=PuerSEWin",
		"Puer Page1=Puer1 Page2=Puer2 Page3=Puer3 Page4=Puer4 Page5=Puer5 WinSpeech=PuerWin",
		"JBay Page1=JBay1 Page2=JBay2 Page3=JBay3 WinSpeech=JBayWin WinSpeechVE=JBayWinVE",
		"Tres Page1=Tres1,Tres2 WinSpeech=TresWin",
		"Isla Page1=Isla1,Isla2 WinSpeech=IslaWin",
		"Mund Page1=Mund1,Mund2 WinSpeech=MundWin",
		"Tame Page1=Tame1,Tame2 WinSpeech=TameWin",
		"Teah Page1=Teah1,Teah2 WinSpeech=TeahWin WinSpeech2=TeahWin2",
		"Ribe Page1=Ribe1,Ribe2 WinSpeech=RibeWin",
		"Pipe Page1=Pipe1,Pipe2 WinSpeech=PipeWin",
		"PipeVE Page1=Pipe1,Pipe2 WinSpeech=PipeVEWin",
		"Mave Page1=Mave1,Mave2 WinSpeech=MaveWin",
		"Cloudbreak Page1=Cloudbreak1,Cloudbreak2 WinSpeech=CloudbreakWin",
		"Snap Page1=Snap1,Snap2 WinSpeech=SnapWin"
	};

	// the pictures of the tutorials' sheet, by size: width height names
	static string[] tutorialSheet =
	{
		"256 64 whitebar", "512 256 frame", "256 512 irons joel taj coach rider_a rider_b",
		"256 192 img_01 img_07 img_4 img_5", "128 128 leftPad rightPad selection selection_arrow green_arrow green_arrow_02 yellow_arrow red_arrow white_arrow_2",
		"128 256 man_1 man_2 man_5 man_6 manShort manWetsuit womanBikini womanWetsuit shortboard funboard surfShop",
		"64 64 n1 n2 n3 n4", "256 32 balanceBar ngrBar ngrBarL1"
	};

	/// <summary>The tutorials' prefabs, each under its script's name.</summary>
	static void Tutorials()
	{
		GameObject guiObject = EngineLoop.CreateAsset(GuiObjectPrefab);
		foreach (string line in tutorials)
			Resources.Register("tutorialbundles/" + line.Split(' ')[0], EngineLoop.CreateAsset(() => TutorialPrefab(line.Split(' '), guiObject)));
	}

	/// <summary>A tutorial: its script with its pages and fonts, and below it its GuiController with the sprite
	/// manager, the sheet of pictures and the camera that show its elements (in pixels from the screen's middle).</summary>
	static GameObject TutorialPrefab(string[] line, GameObject guiObject)
	{
		Type type = Type.GetType(line[0]);
		GameObject go = new GameObject(line[0], type);
		GameObject gui = Child("GuiController", go, typeof(Camera), typeof(SpriteManager), typeof(SheetPListParser), typeof(GuiController));
		gui.tag = "GuiController";
		gui.camera.orthographic = true;
		gui.camera.orthographicSize = Screen.height / 2f;
		gui.transform.position = new Vector3(0f, 0f, -10f);
		((SpriteManager)gui.GetComponent(typeof(SpriteManager))).material = new Material();
		((SheetPListParser)gui.GetComponent(typeof(SheetPListParser))).Plist = new TextAsset(Plist(tutorialSheet));
		GuiController controller = (GuiController)gui.GetComponent(typeof(GuiController));
		controller.GuiObjectPrefab = guiObject;

		Component script = go.GetComponent(type);
		Set(script, "GC", controller);
		Set(script, "font1", Art<Font>("ipad cordiaub16"));
		Set(script, "font2", Art<Font>("ipad cordiaub21"));
		Set(script, "LoseSpeech", Page("TutorialLose"));
		for (int i = 1; i < line.Length; i++)
		{
			string[] field = line[i].Split('=');
			string[] pages = field[1].Split(',');
			if (type.GetField(field[0]).FieldType.IsArray)
				Set(script, field[0], Array.ConvertAll(pages, Page));
			else
				Set(script, field[0], Page(pages[0]));
		}
		return go;
	}

	static TextAsset Page(string name)
	{
		return (TextAsset)Resources.Load("strings/" + name, typeof(TextAsset));
	}

	/// <summary>Sets a script's inspector field, where the script has it.</summary>
	static void Set(Component script, string field, object value)
	{
		FieldInfo f = script.GetType().GetField(field);
		if (f != null)
			f.SetValue(script, value);
	}

	/// <summary>The older tutorial, Tutorial with its Objectives, which the environments of Fernando de Noronha and
	/// Hossegor name: the coach, the page's frame and text, Skip and Next, the flashing sticks. Each beach has its
	/// objectives' pages: the first objective's pages (the first of them is turned at once: CheckBeachs turns it when
	/// the goals are not done yet), then the end's win and lose pages. Unity's prefab could not hold the scene's UI,
	/// managers and achievements; this one is built with the scene, as the scene's UI.tutorial would be.</summary>
	static GameObject ClassicTutorial(UI ui)
	{
		GameObject go = new GameObject("Tutorial");
		Tutorial t = (Tutorial)go.AddComponent(typeof(Tutorial));
		GameManager gm = (GameManager)GameObject.FindWithTag("GameManager").GetComponent(typeof(GameManager));
		t.UIScript = ui;
		t.locationManager = (LocationManager)gm.GetComponent(typeof(LocationManager));
		t.achievements = (Achievements)gm.GetComponent(typeof(Achievements));
		t.characterManager = (CharacterManager)UnityEngine.Object.FindObjectOfType(typeof(CharacterManager));
		t.Chappy = Under(Picture("Chappy", 0.5f, 0.45f, new Rect(-220f, -100f, 120f, 200f)), go);
		t.objectiveTexture = Under(Picture("objectiveTexture", 0.5f, 0.75f, new Rect(0f, 0f, 0f, 0f)), go);
		t.page = Child("Page", go).transform;
		t.objectiveText = Under(Text("objectiveText", 0.5f, 0.45f, "").gameObject, t.page.gameObject);
		t.objectiveTextiPad = Under(Text("objectiveTextiPad", 0.5f, 0.45f, "").gameObject, t.page.gameObject);
		t.skipButtonTexture = Under(Picture("skipButtonTexture", 0f, 0f, new Rect(0f, 0f, 160f, 48f)), go);
		t.skipButtonText = Under(Text("skipButtonText", 0f, 0f, "").gameObject, go);
		t.nextButtonTexture = Under(Picture("nextButtonTexture", 0f, 0f, new Rect(0f, 0f, 160f, 48f)), go);
		t.nextButtonText = Under(Text("nextButtonText", 0f, 0f, "").gameObject, go);
		t.LeftTexture = Under(Picture("LeftTexture", 0f, 0f, new Rect(0f, 0f, 64f, 64f)), go);
		t.RightTexture = Under(Picture("RightTexture", 0f, 0f, new Rect(0f, 0f, 64f, 64f)), go);
		t.controllerButtonSkip = Under(Picture("controllerButtonSkip", 0.86f, 0.47f, new Rect(0f, 0f, 0f, 0f)), go).guiTexture;
		t.controllerButtonNext = Under(Picture("controllerButtonNext", 0.86f, 0f, new Rect(0f, 0f, 0f, 0f)), go).guiTexture;
		t.controllerButtonSkip.gameObject.active = t.controllerButtonNext.gameObject.active = false;
		t.Joysticks = new Texture[9];
		for (int i = 0; i < t.Joysticks.Length; i++)
			t.Joysticks[i] = Blank("stick" + i);
		t.LeftNoneFlash = t.RightNoneFlash = Blank("none");
		t.TutAudioSource = (AudioSource)go.AddComponent(typeof(AudioSource));
		t.Fern_TextList = Objectives("FernandoDeNoronha1,FernandoDeNoronha2", "FernandoDeNoronhaWin");
		t.Hossegor_TextList = Objectives("Hossegor1,Hossegor2", "HossegorWin");
		return go;
	}

	/// <summary>A beach's objectives: its pages, then its end with the win and the lose page.</summary>
	static ObjectivePages[] Objectives(string pages, string win)
	{
		return Array.ConvertAll(new string[] { pages, win + ",TutorialLose" }, list =>
		{
			ObjectivePages o = new ObjectivePages();
			o.objectivePage = Array.ConvertAll(list.Split(','), name =>
			{
				ObjectivePage p = new ObjectivePage();
				p.objectiveText = Page(name);
				return p;
			});
			return o;
		});
	}

	/// <summary>One element of a GuiController: its text and shadow (pixel offsets from the screen's middle), its
	/// sprite and the pad button shown beside it.</summary>
	static GameObject GuiObjectPrefab()
	{
		GameObject go = new GameObject("GuiObject");
		GuiObject element = (GuiObject)go.AddComponent(typeof(GuiObject));
		element.Text = Under(Text("Text", 0.5f, 0.5f, "").gameObject, go).guiText;
		element.Shadow = Under(Text("Shadow", 0.5f, 0.5f, "").gameObject, go).guiText;
		element.Image = (GuiStatic)Child("Image", go, typeof(GuiStatic)).GetComponent(typeof(GuiStatic));
		element.Image.ImageName = "frame";
		element.Image.Col = Color.white;
		element.ControllerButton = Under(Picture("ControllerButton", 0f, 0f, new Rect(0f, 0f, 0f, 0f)), go).guiTexture;
		element.ControllerButton.texture = null;
		return go;
	}

	/// <summary>A sprite sheet list: each picture's frame, in rows 2048 pixels wide.</summary>
	static string Plist(string[] groups)
	{
		StringBuilder plist = new StringBuilder();
		int x = 0, y = 0, row = 0;
		foreach (string group in groups)
		{
			string[] g = group.Split(' ');
			int w = int.Parse(g[0]), h = int.Parse(g[1]);
			for (int i = 2; i < g.Length; i++)
			{
				if (x + w > 2048)
				{
					x = 0;
					y += row;
					row = 0;
				}
				plist.AppendFormat("<key>{0}.png</key>\n<key>frame</key>\n<string>{{{{{1}, {2}}}, {{{3}, {4}}}}}</string>\n", g[i], x, y, w, h);
				x += w;
				row = Mathf.Max(row, h);
			}
		}
		return plist.ToString();
	}
}
