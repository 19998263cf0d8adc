// The scenes that Unity loads from its scene files, built here in code: each builder creates the game objects,
// tags and components that the scripts find and sets the inspector fields they read. Inspector fields left unset
// are filled generically: art with a blank placeholder named after the field, a component with the scene's one.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "scene_ipad-Intro";

	static Type[] art = { typeof(Texture), typeof(Texture2D), typeof(Material), typeof(AudioClip), typeof(Font), typeof(Mesh) };

	public static void Register()
	{
		Add("scene_ipad-Intro", Intro);
		Add("scene_ipad-Frontend", Frontend);
		Add("scene_ipad-LOADING", Loading);
		Add("scene_game", Game);
	}

	static void Add(string name, Action build)
	{
		EngineLoop.RegisterScene(name, delegate
		{
			build();
			FillInspectors();
		});
	}

	/// <summary>The splash: the Intro picture with its loading text and Quit item, and the store's listeners.</summary>
	static void Intro()
	{
		GameObject splash = Picture("Intro", 0.5f, 0.5f, new Rect(0f, 0f, 0f, 0f));
		Intro intro = (Intro)splash.AddComponent(typeof(Intro));
		intro.LoadingText = Text("LoadingText", 0.5f, 0.1f, "");
		intro.Quit = Picture("Quit", 0.92f, 0.06f, new Rect(-64f, -24f, 128f, 48f)).guiTexture;
		new GameObject("BSTListners").AddComponent(typeof(BSTListners));
		new GameObject("ChartboostAdsManager").AddComponent(typeof(ChartboostAdsManager));
	}

	// the boards in the shop's order: name, top speed, turning, paddling, grip, cost
	static string[] Boards =
	{
		"Longboard 4 3 8 6 0", "Funboard 5 6 6 5 300", "Fish 5 5 5 5 0", "Shortboard 6 7 4 5 600", "SemiGun 7 5 5 6 900",
		"Gun 8 4 5 7 1200"
	};

	/// <summary>The shop's boards, as BoardManager keeps them in both scenes: the free ones owned.</summary>
	static BoardInfo[] BoardInfos()
	{
		return Array.ConvertAll(Boards, line =>
		{
			string[] b = line.Split(' ');
			BoardInfo info = new BoardInfo();
			info.boardName = b[0];
			info.cost = int.Parse(b[5]);
			info.default_owned = info.owned = info.cost == 0;
			info.default_unlocked = info.unlocked = true;
			return info;
		});
	}

	/// <summary>The riders of both scenes, woman and man, with their wardrobes (as many items as the beach tutorials
	/// unlock: the man's sixth shirt, fourth shorts), faces, hair and hair colours.</summary>
	static Character[] Riders()
	{
		return new Character[] { Rider("Female", "woman"), Rider("Male", "man") };
	}

	static Character Rider(string name, string texture)
	{
		Character c = (Character)new GameObject(name).AddComponent(typeof(Character));
		c.bodyMesh = Art<Mesh>(texture + "_body");
		c.shortsMesh = Art<Mesh>(texture + "_shorts");
		c.suitItems = Clothing(texture + "_suit", 6);
		c.shirtItems = Clothing(texture + "_shirt", 6);
		c.shortsItems = Clothing(texture + "_shorts", 4);
		c.faceMeshes = new Mesh[] { Art<Mesh>("face0"), Art<Mesh>("face1"), Art<Mesh>("face2") };
		c.faceTextures = new string[] { texture + "_face0", texture + "_face1", texture + "_face2" };
		c.hairMeshes = new Mesh[7];
		for (int i = 0; i < c.hairMeshes.Length; i++)
			c.hairMeshes[i] = Art<Mesh>("hair" + i);
		c.hairColours = new Color[] { Color.black, Color.yellow, Color.red };
		return c;
	}

	/// <summary>A wardrobe's items: the first one owned, each next one 100 mondos dearer.</summary>
	static ClothingItem[] Clothing(string name, int count)
	{
		ClothingItem[] items = new ClothingItem[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = new ClothingItem();
			items[i].texture = name + i;
			items[i]._name = name + i;
			items[i].cost = 100 * i;
			items[i].unlocked = items[i].default_unlocked = true;
			items[i].owned = items[i].default_owned = i == 0;
		}
		return items;
	}

	/// <summary>A GUITexture at a point of the screen (0..1), sized by its pixel inset.</summary>
	public static GameObject Picture(string name, float x, float y, Rect inset)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		go.transform.localScale = Vector3.zero;
		GUITexture t = (GUITexture)go.AddComponent(typeof(GUITexture));
		t.pixelInset = inset;
		t.texture = new Texture2D(Mathf.Max(1, (int)inset.width), Mathf.Max(1, (int)inset.height));
		t.texture.name = name;
		return go;
	}

	/// <summary>A GUIText at a point of the screen (0..1), in the game's medium font.</summary>
	public static GUIText Text(string name, float x, float y, string text)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		GUIText t = (GUIText)go.AddComponent(typeof(GUIText));
		t.text = text;
		t.anchor = TextAnchor.MiddleCenter;
		t.font = new Font();
		t.font.name = "ipad cordiaub16";
		return t;
	}

	/// <summary>What Unity's scene files give the fields that the builders leave unset: an empty array, a new
	/// serializable object, a blank placeholder for art, a blank picture or text; a component
	/// field gets the scene's one component of its type.</summary>
	static void FillInspectors()
	{
		foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
			for (Type t = b.GetType(); t.Assembly == typeof(Scenes).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(b) != null || f.IsInitOnly)
						continue;
					Type type = f.FieldType;
					if (type.IsArray)
						f.SetValue(b, Array.CreateInstance(type.GetElementType(), new int[type.GetArrayRank()]));
					else if (Array.IndexOf(art, type) >= 0)
					{
						UnityEngine.Object placeholder = (UnityEngine.Object)Activator.CreateInstance(type);
						placeholder.name = f.Name;
						f.SetValue(b, placeholder);
					}
					else if (type == typeof(GUITexture))
						f.SetValue(b, Picture(f.Name, 0f, 0f, new Rect(0f, 0f, 0f, 0f)).guiTexture);
					else if (type == typeof(GUIText))
						f.SetValue(b, Text(f.Name, 0.5f, 0.5f, ""));
					else if (typeof(Component).IsAssignableFrom(type))
					{
						UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
						if (found.Length == 1)
							f.SetValue(b, found[0]);
					}
					else if (type.IsClass && type.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(b, Activator.CreateInstance(type));
				}
	}
}
