/*
 * Keeps a table of 19 tricks, looked up by index, with energy, stick directions and a name. The
 * name locates the icon under "tricksipad/" and the info text under "strings/<name>_info". Icons
 * stay null until LoadIcons has run, and an index outside the table throws on array access.
 */
using UnityEngine;

public class TrickData : MonoBehaviour {
	/// <summary>
	/// Serializable, so the array is stored with the component and any values set in the Inspector
	/// take the place of these initial values.
	/// </summary>
	[System.Serializable]
	public class Trick {
		public int		Energy;
		public string	TextureName;
		public int		LeftStick;
		public int		RightStick;
		public Texture	Icon;
	}

	// Sticks, as indices of the menus' JoyImages: 0 none, 1 up, 2 down, 3 left, 4 right, 5 any way.
	public Trick[] Tricks = {
		new Trick { Energy = 0, TextureName = "snap_back", LeftStick = 1, RightStick = 0 },
		new Trick { Energy = 0, TextureName = "floater", LeftStick = 1, RightStick = 0 },
		new Trick { Energy = 0, TextureName = "aerial", LeftStick = 1, RightStick = 5 },
		new Trick { Energy = 2, TextureName = "air_reverse", LeftStick = 1, RightStick = 3 },
		new Trick { Energy = 1, TextureName = "360", LeftStick = 2, RightStick = 4 },
		new Trick { Energy = 1, TextureName = "floater_360", LeftStick = 0, RightStick = 3 },
		new Trick { Energy = 2, TextureName = "backside_air_reverse", LeftStick = 1, RightStick = 4 },
		new Trick { Energy = 2, TextureName = "great_roll", LeftStick = 1, RightStick = 5 },
		new Trick { Energy = 2, TextureName = "alleyoop", LeftStick = 1, RightStick = 4 },
		new Trick { Energy = 0, TextureName = "tuberiding", LeftStick = 0, RightStick = 0 },
		new Trick { Energy = 2, TextureName = "noseriding", LeftStick = 2, RightStick = 2 },
		new Trick { Energy = 2, TextureName = "floater_nose_riding", LeftStick = 0, RightStick = 1 },
		new Trick { Energy = 3, TextureName = "superman", LeftStick = 1, RightStick = 1 },
		new Trick { Energy = 1, TextureName = "kerrupt", LeftStick = 1, RightStick = 5 },
		new Trick { Energy = 2, TextureName = "backside_alley_oop", LeftStick = 1, RightStick = 3 },
		new Trick { Energy = 3, TextureName = "backflip", LeftStick = 1, RightStick = 2 },
		new Trick { Energy = 3, TextureName = "kickflip", LeftStick = 1, RightStick = 2 },
		new Trick { Energy = 3, TextureName = "rodeoflip", LeftStick = 1, RightStick = 4 },
		new Trick { Energy = 0, TextureName = "carving_360", LeftStick = 0, RightStick = 0 }
	};

	public int GetNumTricks () {
		return Tricks.Length;
	}

	public void LoadIcons () {
		foreach (Trick t in Tricks) {
			// Fills Icon for every entry; until this runs, GetTricks returns null.
			t.Icon = (Texture)CKResources.Load("tricksipad/" + t.TextureName);
		}
	}

	public Texture GetTricks (int trick) {
		return Tricks[trick].Icon;
	}

	public string GetTexturnName (int trick) {
		return Tricks[trick].TextureName;
	}

	public string GetInfoString (int trick) {
		// For trick 0 this loads "strings/snap_back_info" and passes it to Language.
		return Language.GetTextAsset((TextAsset)CKResources.Load("strings/" + Tricks[trick].TextureName + "_info"));
	}

	public int GetStick (int stick, int trick) {
		// Stick 0 gives the left stick and any other number the right; for example, GetStick(1, 4)
		// returns 4, the right stick of "360".
		if (stick == 0) {
			return Tricks[trick].LeftStick;
		}
		return Tricks[trick].RightStick;
	}
}
