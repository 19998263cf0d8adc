/*
 * Keeps a table of 21 tricks, each with an icon rectangle from the sheet parser, a time bonus in
 * seconds and done flags, and records them as they are unlocked by name. UnlockAchievement finds a
 * trick by name, broadcasts "TrickDone" and shows the achievement effect. Unless
 * ui.HuntingtonSpecialcase is set, it also marks the trick done, counts it and adds its seconds to
 * the timer. Career progress is kept in PlayerPrefs under "TrickDone" plus the array index, so the
 * table order matters. InitialiseAchievements must run before any lookup, because Tricks is unset
 * until then.
 */
using UnityEngine;


[System.Serializable]
	public class _Trick {
		public string 		Name;
		public bool			Done;
		public int			DoneThisRound;
		public int			IconNumber;
		public Rect			IconPos;
		public float		seconds;
		
		/// <summary>
		/// a.ImageParser must already be assigned, because the icon rectangle is looked up by the
		/// sheet name during construction.
		/// </summary>
		public _Trick(float _seconds, string _name, int _icon, string _plistname, Achievements a) {
			IconPos	= a.ImageParser.FindImage(_plistname);
			Name = _name;
			IconNumber = _icon;
			DoneThisRound = 0;
			Done = false;
			seconds = _seconds;
		}
	}	
	
public class Achievements : MonoBehaviour {
	/// <summary>
	/// This must equal the number of entries InitialiseAchievements fills and the number of
	/// TricksNum values, and it bounds the PlayerPrefs keys "TrickDone0" to "TrickDone20".
	/// </summary>
	public const int NumTricks = 21;

	public CharacterManager 	characterManager;
	public Timer				timer;
	public LocationManager		locationManager;
	
	public AchieveEffect		AE;
	
	public _Trick[]				Tricks;
	
	public int					TricksDone;
	
	public int					TubesDone;
	
	public bool[]				CrystalInformed = new bool [32];
	
	public SheetPListParser		ImageParser;
	public UI					ui;
	
	int							CheckFrames;
	
	public static bool			AchieveCheat = false;
	
	/// <summary>
	/// The values follow the order of Tricks in InitialiseAchievements, so a value can serve as an
	/// index into Tricks.
	/// </summary>
	public enum TricksNum {
		Snapback = 0,
		Floater,
		Aerial,
		AirReverse,
		ThreeSixty,
		Floater360,
		BacksideAirReverse,
		Roll,
		AlleyOop,
		TubeRiding,
		NoseRiding,
		FloaterNoseRiding,
		Superman,
		KerruptFlip,
		BacksideAlleyOop,
		Backflip,
		Kickflip,
		RodeoFlip,
		Carving360,
		CutBack,
		RailToRail						
	};
	
	void Awake() {
		TricksDone = 0;
		TubesDone = 0;
		for (int i=0; i < CrystalInformed.Length; i++) {
			CrystalInformed[i] = false;
		}
		
		
	}
	void Start() {
		CheckFrames = 0;
	}
	
	public void CheckCrystal() {
		
	}
	
	
	public static void CHEATIT() {
		AchieveCheat = true;
	}

	// Update is called once per frame
	void Update () {
		// A request from CHEATIT is handled once, on the next frame: the flag is cleared and every
		// trick is unlocked through UnlockAchievement.
		if (AchieveCheat) {
			AchieveCheat = false;
			foreach (_Trick T in Tricks) {
				UnlockAchievement(T.Name);
			}	
		}
		
		// Debug Stuff to check achievements balance
		if (Application.isEditor) {
		    if (Input.GetKeyDown("w")) {
				foreach (_Trick T in Tricks) {
					UnlockAchievement(T.Name);
				}				
			}
		}
	}
	
	public void InitialiseAchievements() {
		Tricks = new _Trick[NumTricks];
		int trickCount = 0;
		// The arguments are the time bonus in seconds, the display name (which is also the lookup
		// key), the icon number and the sprite-sheet name.
		Tricks[trickCount++] = new _Trick (0.0f, "Snapback", 		0, "snap_back", 		this);
		Tricks[trickCount++] = new _Trick (0.0f, "Floater",			0, "floater",			this);
		Tricks[trickCount++] = new _Trick (0.0f, "Aerial", 			0, "aerial",			this);
		Tricks[trickCount++] = new _Trick (0.4f, "Air Reverse",		0, "air_reverse",		this);
		Tricks[trickCount++] = new _Trick (0.1f, "360", 			0, "360",				this);
		Tricks[trickCount++] = new _Trick (0.1f, "Floater 360", 	0, "floater_360",		this);
		Tricks[trickCount++] = new _Trick (0.4f, "Backside Air Reverse",0, "backside_air_reverse",this);
		Tricks[trickCount++] = new _Trick (0.4f, "Roll",			0, "great_roll",		this);
		Tricks[trickCount++] = new _Trick (0.4f, "Alley Oop",		0, "alleyoop",			this);
		Tricks[trickCount++] = new _Trick (0.0f, "Tube Riding",		0, "tuberiding",		this);
		Tricks[trickCount++] = new _Trick (0.4f ,"Nose Riding",		0, "noseriding",		this);
		Tricks[trickCount++] = new _Trick (0.4f ,"Floater Nose Riding", 0, "floater_nose_riding",this);
		Tricks[trickCount++] = new _Trick (0.7f ,"Superman", 		0, "superman",			this);
		Tricks[trickCount++] = new _Trick (0.1f, "Kerrupt Flip",	0, "kerrupt",			this);
		Tricks[trickCount++] = new _Trick (0.4f, "Backside Alley Oop",0, "backside_alley_oop",this);
		Tricks[trickCount++] = new _Trick (0.7f, "Backflip",		0, "backflip",			this);
		Tricks[trickCount++] = new _Trick (0.7f, "Kickflip", 		0, "kickflip",			this);
		Tricks[trickCount++] = new _Trick (0.7f, "Rodeo Flip",		0, "rodeoflip",			this);
		Tricks[trickCount++] = new _Trick (0.2f, "Carving 360",		0, "carving_360",		this);
		Tricks[trickCount++] = new _Trick (0.2f, "Cutback", 		0, "cutback",			this);	
		Tricks[trickCount++] = new _Trick (0.2f, "Rail To Rail",	0, "rail_2_rail", 		this);

	}

	public void UpdateCareerTricksDone() {
		for (int i = 0; i < NumTricks; ++i) {
			if (Tricks[i].Done) {
				// This only sets flags, so a trick not done this session keeps whatever value was
				// stored before.
				PlayerPrefs.SetInt("TrickDone" + i, 1);
			}
		}
	}
	public static void ResetTricksDone() {
		for (int i = 0; i < NumTricks; ++i) {
			PlayerPrefs.SetInt("TrickDone" + i, 0);
		}	
	}
	
	public static int NumTricksDone() {
		int num = 0;
		for (int i = 0; i < NumTricks; ++i) {
			// A key that was never written counts as not done through the default of 0.
			if(PlayerPrefs.GetInt("TrickDone" + i, 0) != 0) {
				++num;
			}
		}
		return num;
	}
	
	public static void UnlockTricksDone() {
		for (int i = 0; i < NumTricks; ++i) {
			PlayerPrefs.SetInt("TrickDone" + i, 1);
		}		
	}

	
	int FindTrick(string achievementName) {
		for (int j = 0; j < Tricks.Length; ++j) {
			// This is a case-sensitive match on the display name and returns the first hit, or -1
			// if there is none.
			if (string.Compare(Tricks[j].Name, achievementName) == 0) {
				return j;
			}
		}
		return -1;
		
	}
	
	public bool UnlockAchievement(string achievementName) {
		int trick = FindTrick(achievementName);
		if (trick == -1) {
			if (Debug.isDebugBuild) {
				Debug.Log("Cant Find " + achievementName);
			}
			// Something wrong ACHIVEMENT Doesnt exist.
			return false;
		}
		// Tube rides are counted even when the special case below skips the rest of the
		// bookkeeping.
		if (achievementName == "Tube Riding") {
			TubesDone++;
		}		
		
		Messenger<string>.Broadcast("TrickDone", achievementName);
		// The effect is told whether this is the trick's first completion; Done is read before it
		// is set below.
		AE.StartAchivement(Tricks[trick].IconPos, !Tricks[trick].Done);
		if (!ui.HuntingtonSpecialcase) {
			TricksDone++;
			Tricks[trick].Done = true;
			// Repeated unlocks keep counting and add the bonus each time, so three Supermans add
			// 0.7 seconds each, 2.1 in all.
			Tricks[trick].DoneThisRound++;
			timer.AddTime(Tricks[trick].seconds);
		
		}
		return true;
		
	}	
	
	/// <summary>
	/// Checks the trick.
	/// </summary>
	/// <returns>
	/// Returns true if the trick has been done this session
	/// </returns>
	/// <param name='achievementName'>
	/// The tricks name
	/// </param>
	public bool CheckTrick(string achievementName) {
		int trick = FindTrick(achievementName);
		if (trick == -1) {
			if (Debug.isDebugBuild) {
				Debug.Log("CHECK TRICK Cant Find " + achievementName);
			}			
			return false;
		}
		// This reports the Done flag rather than DoneThisRound, so repeated unlocks do not change
		// the answer.
		return Tricks[trick].Done;
	}
	
	
	public bool CheckTrickDone(int index) {
		return Tricks[index].Done;
	}

	/// <summary>
	/// Checks the trick
	/// </summary>
	/// <returns>
	/// Returns the number of times the trick done this session.
	/// </returns>
	/// <param name='achievementName'>
	/// The trick name.
	/// </param>
	public int CheckTrickDone(string achievementName) {
		int trick = FindTrick(achievementName);
		if (trick == -1) {
			if (Debug.isDebugBuild) {
				Debug.Log("CHECK TRICK Cant Find " + achievementName);
			}
			return 0;
		}
		
		return Tricks[trick].DoneThisRound;
	}
	
	public string DisplayAllTricksDone() {
		string tricksmessage = "tricks:";
		for (int i = 0; i < Tricks.Length; ++i) {
			if (Tricks[i].DoneThisRound != 0) {
				// Indices are listed rather than names: if tricks 0 and 4 were done this round,
				// the result is "tricks:,0,4".
				tricksmessage += "," + i;
			}
		}
		return tricksmessage;
	}
	
	public bool CheckAchievementsDone() {
		return AE.AllAchievementsDone();
	}
}
