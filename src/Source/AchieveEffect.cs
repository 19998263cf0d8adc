/*
 * Tracks up to three trick goals for the current location and plays a popup when an achievement is
 * earned. Each frame the goal slots are checked against achievements.Tricks: a slot whose
 * DoneThisRound count reaches its target is crossed out and then cleared two seconds later.
 * StartAchivement separately launches a four-stage animation in which star objects spin and fade
 * while the icon grows, bounces, pauses and shrinks. Goal slots are filled on the first Update,
 * after Start has found the LocationManager.
 */
using UnityEngine;


public class AchieveEffect : MonoBehaviour {
	public UISprite 		Icon;
	public GameObject		IconObject;
	
	public GameObject		Star1;
	public GameObject		Star2;
	public GameObject		Star3;
	public GameObject		Star4;
	
	public Color			col1;
	public Color			col2;
	public Color			col3;
	public Color			col4;
	
	public Vector2			IconSize;
	
	public UISprite[]		Icons = new UISprite[3];
	public UISprite[]		IconCross = new UISprite[3];
	
	public Achievements		achievements;
	public LocationManager 	locationManager;
	
	public float rot1;
	public float rot2;	
	public float rot3;
	public float rot4;	
	
	public float PauseTime;
	
	TimeManager				timeManager;
	
	float					IconScale;
	float					IconBounce;
	
	int						IconMode;
	
	float					StarAlpha;	
	float					Wait;
	float					Berptime;
	
	bool					IsActive = false;
	
	public int[]  AchieveList = new int [3];
	public int[]  AchieveNum = new int [3];
	public float[]  AchieveDone = new float [3];
	
	bool					AchiveOn;
	
	private bool			initdone;
	
	void Awake () {
		initdone = false;
	}
	public void Start() {
		
		// GameType 0 turns goal tracking on; any other value, or a missing key (which defaults to
		// 1), turns it off.
		if (PlayerPrefs.GetInt("GameType", 1) == 0) {
			AchiveOn = true;
		}
		else {
			AchiveOn = false;
		}
		
		Debug.Log("IS CAREER: " + AchiveOn);
		
		GameObject g = GameObject.FindWithTag("GameManager");
		locationManager = (LocationManager) g.GetComponent(typeof (LocationManager));
		timeManager = (TimeManager) g.GetComponent(typeof(TimeManager));

		Star1.renderer.material.color = col1;
		Star2.renderer.material.color = col2;
		Star3.renderer.material.color = col3;
		Star4.renderer.material.color = col4;			
		
		Mathfx.SetupMachine();
		
		if ( Mathfx.MachineVersion == 2 ) {
			
		}
		else if (Mathfx.MachineVersion == 1) {
		}
	}
	
	public void Initit() {
		string locationName = PlayerPrefs.GetString("location", "BurleighHeads");
		Location loc = locationManager.GetLocation(locationName);
		// Set Up Achievement List to Empty
		for (int i = 0; i < AchieveList.Length; i++) {
			// -1 marks an empty slot, and slots beyond the location's trick count stay empty.
			AchieveList[i] = -1;
			AchieveDone[i] = 0;
		}
		for (int i = 0; i < loc.LocationTricks.Length; i++) {
			AchieveList[i] = (int) loc.LocationTricks[i]._trick;
			AchieveNum[i] = loc.LocationTricks[i]._num;
		}
		IsActive = false;
		IconObject.active = false;
		Icon.Display(false);		
	}
	
	public bool AllAchievementsDone() {
		bool done = true;
		for (int i = 0; i < Icons.Length; i++) {
			// Returns true only when goal tracking is on and every slot has been cleared; with
			// tracking off it is false whenever Icons has any entry.
			if (AchieveList[i] != -1 || !AchiveOn) {
				done = false;				
			}
		}		
		return done;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if (!initdone) {
			Initit();
			initdone = true;
		}
		
		
		
		
		for (int i = 0; i < Icons.Length; i++) {
			if (AchieveList[i] != -1 && AchiveOn) {
				if (AchieveDone[i] > 0) {
					
					// Counts down the 2 seconds set below; once it passes zero the slot is emptied
					// and hidden on the next frame.
					AchieveDone[i] -= Time.deltaTime;
					if (AchieveDone[i] < 0) {
						AchieveList[i] = -1;
					}					
				}
				else {					
					Icons[i].SetUV(achievements.Tricks[AchieveList[i]].IconPos);
					if (achievements.Tricks[AchieveList[i]].DoneThisRound >= AchieveNum[i]) {
						AchieveDone[i] = 2; // How long till it times out.
						IconCross[i].Display(true);
					}	
					else {
						IconCross[i].Display(false);
					}
				}
			}
			else {			
				IconCross[i].Display(false);
				Icons[i].Display(false);						
			}
		}
		
		if (IsActive) {
			
			float delta = 0.0f;
			// When the game is effectively paused, delta stays 0, which freezes the star spin and
			// the fade and bounce stages.
			if (Time.timeScale >= 0.01f) {
				delta = timeManager.realDeltaTime;
			}
			Star1.transform.Rotate(0.0f, rot1 * delta, 0.0f);
			Star2.transform.Rotate(0.0f, rot2 * delta, 0.0f);
			Star3.transform.Rotate(0.0f, rot3 * delta, 0.0f);
			Star4.transform.Rotate(0.0f, rot4 * delta, 0.0f);

			// Alpha computed by the switch below reaches the materials only on the following
			// frame.
			col1.a = StarAlpha;
			col2.a = StarAlpha;
			col3.a = StarAlpha;
			col4.a = StarAlpha;
			
			Star1.renderer.material.color = col1;
			Star2.renderer.material.color = col2;
			Star3.renderer.material.color = col3;		
			Star4.renderer.material.color = col4;
			switch (IconMode) {
				case 	0:
					// Stage 0 fades the stars toward 0.2 alpha while the icon grows toward scale
					// 1, and moves on once the icon passes 0.9.
					StarAlpha = Mathf.Lerp(StarAlpha, 0.2f, delta * 4);
					IconBounce = Mathf.Lerp(IconBounce, 1, delta * 15);
					if (IconBounce > 0.9f ) {
						IconMode = 1;
					}
					
					break;
				case 	1:
					float bouncer = Mathfx.Bounce(Berptime);
					IconBounce = 1.0f + bouncer;
					// Berptime rises 0.5 per second, so the bounce lasts about two seconds before
					// stage 2.
					Berptime += 0.5f * delta;
					Berptime = Mathf.Clamp(Berptime, 0.0f, 1.0f);
					if (Berptime == 1.0f) {
						IconMode = 2;
					}
					// Wait is reset on every bounce frame, so the pause always starts from the
					// full PauseTime.
					Wait = PauseTime;
					break;
				case	2:
					Wait -= Time.deltaTime;
					if (Wait <= 0.0f) {
						IconMode = 3;						
					}
					break;
				case 	3:
					// Stage 3 fades and shrinks everything, and EndIt runs once the icon scale
					// drops below 0.1.
					StarAlpha = Mathf.Lerp(StarAlpha, 0.0f, delta * 6);
					IconBounce = Mathf.Lerp(IconBounce, 0.0f, delta * 7);
					if (IconBounce < 0.1f) {
						EndIt();
					}
					break;
					
			}
			Icon.gameObject.transform.localScale = new Vector3(IconBounce, IconBounce, 1);
		}
	}
	
	
	public void StartAchivement(Rect icon, bool FirstTime) {
		IsActive = true;
		IconBounce = 0;
		IconMode = 0;
		StarAlpha = 0.0f;
		Berptime = 0.0f;
		
		// The stars are switched on only for a first-time award and only when MachineVersion is
		// not 2.
		if (Mathfx.MachineVersion != 2 && FirstTime) {
			Star1.active = true;
			Star2.active = true;
			Star3.active = true;
			Star4.active = true;
		}
		
		IconObject.active = true;
		// Uses the rect's last row; for example, a rect at (3, 4) with height 2 gives (3, 5).
		Icon.SetUV(new Vector2(icon.x, icon.y + icon.height - 1));
		Icon.Display(true);
	}
	
	void EndIt() {
		IsActive = false;
		Star1.active = false;
		Star2.active = false;
		Star3.active = false;
		Star4.active = false;
		IconObject.active = false;
		Icon.Display(false);
		
	}
}
