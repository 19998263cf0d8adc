using System;
using UnityEngine;

// This is meant to control all the assets

public class AssetControlMgr : MonoBehaviour
{
	/// <summary>
	/// Size of the bar pool that Awake fills, so valid bar indices run from 0 to 9; each range
	/// check below compares against this value.
	/// </summary>
	private const int NumBarComponents = 10;
	/// <summary>
	/// Number of live sliders, so valid slider indices run from 0 to 2. SliderComponentBIG and
	/// SliderComponentSMALL each need at least this many assigned entries, because Awake reads and
	/// deactivates that many from both.
	/// </summary>
	private const int NumSliderComponents = 3;
	
	/// <summary>
	/// Background2 serves both SetBackground cases 2 and 3, and Update rewrites its local position
	/// every frame from BackgroundY.
	/// </summary>
	public GameObject Background0;
	public GameObject Background1;
	public GameObject Background2;
	public GameObject Background3;
	/// <summary>
	/// Awake overwrites each slot with a fresh instance, so entries assigned in the inspector are
	/// replaced; Update reads slots 2 and 6 by fixed index.
	/// </summary>
	public GameObject[] BarComponent = new GameObject[NumBarComponents];
	public GameObject[] SliderComponentBIG = new GameObject[NumSliderComponents];
	public GameObject[] SliderComponentSMALL = new GameObject[NumSliderComponents];
	/// <summary>
	/// These three scripts get Display calls from SetBackground; Background3 has no script here, so
	/// case 4 only hides the other three.
	/// </summary>
	public BackgroundTap Background0Script;
	public BackgroundMainMenu Background1Script;
	public BackgroundTap Background2Script;
	
	// for the background 3 moving!
	public float BackgroundY;
	/// <summary>
	/// Value that BackgroundY eases toward in Update; SetBackground sets it to 0 or 0.55.
	/// </summary>
	public float BackgroundYTarget;
	/// <summary>
	/// Index passed to the previous SetBackground call. Awake sets it to -1, so the first call to
	/// case 2, 3 or 4 always runs its full show-and-place branch.
	/// </summary>
	public int lastBackground;
			
	public bool wobble = true;
	public GameObject Prefab;				
	public GameObject PrefabSmall;				
	/// <summary>
	/// Live slider set that Awake picks from the small or big arrays by screen width; every slider
	/// method below goes through this array, not the two source arrays.
	/// </summary>
	public GameObject[] SliderComponent;
	public GameObject LogoComponent;	
	private int selectedMenuOption;
	private Transform bgTransform;

	private Vector3 startPosition;	
	public bool s;
		
	/// <summary>
	/// Shows exactly one background set for the given index and records it in lastBackground.
	/// Indices 2 and 3 share Background2 at two heights (0 and 0.55), and index 4 shows Background3
	/// with a target of 0.55. Switching between 2 and 3 skips the Display calls and the snap, so
	/// Update slides Background2 between the two heights. Any other index matches no case: nothing
	/// changes, but the index is still stored.
	/// </summary>
	public void SetBackground(int num)
	{					
		switch(num)
		{
			
			// Cases 0 and 1 set both the current and target height to 0, so nothing slides when
			// these backgrounds come up.
			case 0:
					BackgroundYTarget = 0.0f;
					BackgroundY = 0.0f;
					Background0.SetActiveRecursively(true);
					Background1.SetActiveRecursively(false);													
					Background2.SetActiveRecursively(false);					
					Background3.SetActiveRecursively(false);					
			
					Background0Script.Display(true);
					Background1Script.Display(false);					
					Background2Script.Display(false);					
				break;
			
					
					
			
			case 1:
					BackgroundYTarget = 0.0f;
					BackgroundY = 0.0f;
					Background0.SetActiveRecursively(false);
					Background1.SetActiveRecursively(true);													
					Background2.SetActiveRecursively(false);					
					Background3.SetActiveRecursively(false);					
					Background0Script.Display(false);
					Background1Script.Display(true);					
					Background2Script.Display(false);					
				break;
				
				
			// Only the target changes here, not BackgroundY. Coming from case 3, Background2 keeps
			// its 0.55 height and Update slides it down to 0.
			case 2:
				BackgroundYTarget = 0.0f;
				Background0.SetActiveRecursively(false);
				Background1.SetActiveRecursively(false);
				Background2.SetActiveRecursively(true);
				Background3.SetActiveRecursively(false);	
				// Any previous background other than 3 snaps Background2 to 0 at once and turns on
				// its display, so no slide is seen.
				if(lastBackground!=3)
				{
					Background0Script.Display(false);
					Background1Script.Display(false);					
					Background2Script.Display(true);	
					Background2.transform.localPosition = new Vector3(0.0f, 0.0f, 0);
					BackgroundY = BackgroundYTarget;
			
				}
				break;
			
				case 3:
						
					// Raised height for Background2; coming from case 2, Update eases BackgroundY
					// from 0 up to this value.
					BackgroundYTarget = 0.55f;
					
					
					Background0.SetActiveRecursively(false);
					Background1.SetActiveRecursively(false);
					Background2.SetActiveRecursively(true);
					Background3.SetActiveRecursively(false);	
					if(lastBackground!=2)
					{
						Background0Script.Display(false);
						Background1Script.Display(false);					
						Background2Script.Display(true);					
					
						// The height set here depends on Mathfx.MachineVersion. Update rewrites
						// the position from BackgroundY, now 0.55, on its next run, so 1.45 only
						// lasts until then.
						if(Mathfx.MachineVersion >=1)
							Background2.transform.localPosition = new Vector3(0.0f, 0.55f, 0);					
						else
							Background2.transform.localPosition = new Vector3(0.0f, 1.45f, 0);					
							
						// Snapping the current height to the target means Update has nothing to
						// ease when the background comes up from case 0, 1 or 4.
						BackgroundY = BackgroundYTarget;
			
					}
				break;
			
				// Background3 is shown and Background2 hidden. The 0.55 target still drives
				// Background2's position in Update while it is inactive.
				case 4:
					BackgroundYTarget = 0.55f;

					Background0.SetActiveRecursively(false);
					Background1.SetActiveRecursively(false);
					Background2.SetActiveRecursively(false);
					Background3.SetActiveRecursively(true);	
					// Coming straight from case 2, the three Display calls are skipped; the
					// objects are still deactivated by the lines above.
					if(lastBackground!=2)
					{
						Background0Script.Display(false);
						Background1Script.Display(false);					
						Background2Script.Display(false);					
					}
				break;
				
			
		}
			
		// Stored after the switch, so each case above compares against the background shown before
		// this call.
		lastBackground = num;
	}
		
	// Use this for initialization
	void Awake ()
	{
		// Starting at -1 ensures that no first SetBackground call is treated as a switch from 2 or
		// 3.
		lastBackground = -1;
		BackgroundY = 0.0f;
		BackgroundYTarget = 0.0f;
	
		// Builds the bar pool. Screens narrower than 700 pixels get PrefabSmall and the rest get
		// Prefab. For example, a width of 640 makes all ten bars small.
		for(int i = 0; i < NumBarComponents; i++)
		{
			// check the screen size
		
			if(Screen.width < 700)
				BarComponent[i] = (GameObject) Instantiate(PrefabSmall, Vector3.zero, Quaternion.identity);
			else
				BarComponent[i] = (GameObject) Instantiate(Prefab, Vector3.zero, Quaternion.identity);
						
			// Parenting under this object moves the bars with the HUD and keeps them in its
			// hierarchy.
			BarComponent[i].transform.parent = transform;
			// Bars start hidden; callers show one with SetBarActive.
			BarComponent[i].SetActiveRecursively(false);
		}
		
		SliderComponent = new GameObject[NumSliderComponents];
		// Uses the same 700-pixel width test as the bars, so bars and sliders always come from the
		// same size set.
		for(int i = 0; i < NumSliderComponents; i++)
		{
			if(Screen.width < 700)
			{
				SliderComponent[i] = new GameObject();
				SliderComponent[i] = SliderComponentSMALL[i];
			}
			else
			{
				SliderComponent[i] = new GameObject();
				SliderComponent[i] = SliderComponentBIG[i];
			}
				
			// Both source sets are hidden, including the one just picked; callers show a slider
			// through SetSliderActive.
			SliderComponentBIG[i].SetActiveRecursively(false);
			SliderComponentSMALL[i].SetActiveRecursively(false);
		}
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{					
		// Position is applied before the lerp, so the drawn height lags the eased value by one
		// frame.
		Background2.transform.localPosition = new Vector3(0.0f,BackgroundY, 0);		
		// Frame-rate-scaled easing: with BackgroundY at 0, a target of 0.55 and a deltaTime of
		// 0.05, t is 0.1 and BackgroundY becomes 0.055. Mathf.Lerp clamps t to 1, so a frame of
		// 0.5 seconds or more jumps straight to the target.
		BackgroundY = Mathf.Lerp(BackgroundY, BackgroundYTarget, Time.deltaTime*2);			
		
		
		
		// Check for the SE Purchase
		if(PlayerPrefs.GetInt("SEPurchased", 0) == 1)
		{
			// When the saved SEPurchased flag is 1, bar 6 is hidden if any of its texts contains
			// "Upgrade". The check runs every frame, so it also catches bar 6 being given that
			// text later.
			GUIText[] texts = BarComponent[6].GetComponentsInChildren<GUIText>();
			for(int i = 0; i < texts.Length; i++)
			{
				if(texts[i].text.Contains("Upgrade"))
				{
					BarComponent[6].SetActiveRecursively(false);
				}
			}
		}
		// Runs whether or not the purchase flag is set: bar 2 is hidden on any frame where one of
		// its texts contains "Crystal", even right after SetBarActive shows it.
		GUIText[] texts1 =  BarComponent[2].GetComponentsInChildren<GUIText>();
		for(int i = 0; i < texts1.Length; i++)
		{
			if(texts1[i].text.Contains("Crystal"))
			{
				BarComponent[2].SetActiveRecursively(false);
			}
		}
	
	}
	
	
/// <summary>
/// The range guard only logs in debug builds and calls Debug.Break, which pauses the editor. The
/// method then carries on with the given index.
/// </summary>
public bool IsBarAtTarget(int bar)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("IsBarAtTarget: outside of range");
			Debug.Break();
		}
		
		// Assumes the bar carries a BarControl; the result reflects that script's own target test.
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		return barscript.AtTarget();
	}
	
	public bool IsSliderAtTarget(int slider)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("IsSliderAtTarget: outside of range");
			Debug.Break();
		}
		
		SliderControl sliderscript =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
		return sliderscript.AtTarget();
	}
	/// <summary>
	/// Shows or hides a bar, then resets its look to defaults: white colour, zero text offset, no
	/// tap change, z of 0, height of 1, alignment 0, icon off and controller button off. Callers
	/// must set custom properties after this call, because it overwrites them. The reset runs on
	/// hide too.
	/// </summary>
	public void SetBarActive(int bar, bool active)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		// A Unity object tests false when it is null or destroyed, so a missing bar is skipped
		// here; the reset calls that follow do their own lookups.
		if(BarComponent[bar])
		{
			BarComponent[bar].SetActiveRecursively(active);					
		}
		
		SetBarColour(bar, Color.white);
		SetTextOffset(bar, 0);
		SetChangeOnTap(bar, false);
		SetZ(bar, 0.0f);		
		SetBarHeight(bar, 1.0f);		
		SetAlignment(bar,0);
		SetIconActive(bar, false);
		// DisableBarControllerButton returns quietly for a missing bar or one without BarControl,
		// unlike the other reset calls.
		DisableBarControllerButton(bar);
	}
	
	/// <summary>
	/// Like most bar setters below, this one checks the index range, looks up the bar's BarControl
	/// and forwards the value.
	/// </summary>
	public void SetIconActive(int bar, bool b)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		// Unlike the setters that test BarComponent[bar] first, this lookup runs with no check
		// that the slot holds a live object.
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetIconActive(b);
	}
	
	public void SetIconTexture(int bar, Texture t)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetIconTexture(t);
	}
	
		public void SetIconSize(int bar, int w, int h)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetIconSize(w,h);
	}
	
	/// <summary>
	/// Returns the icon's GUITexture straight from BarControl, so callers can change it without
	/// this manager.
	/// </summary>
	public GUITexture GetIconGuiTexture(int bar)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		return barscript.GetIconGuiTexture();
	}

	public void SetIconOffset(int bar, Vector3 v)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetIconOffset(v);
	}

	public void SetChangeOnTap(int bar, bool b)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.ChangeOnTap(b);
	}


	
	public void SetAlignment(int bar, int a)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetTextAlignment(a);
	}
	
	public void SetZ(int bar, float z)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetZ(z);
	}
	
	public void SetShadow(int bar, bool f)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetShadow(f);
	}

	public void SetBarHeight(int bar, float h)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetHeight(h);
	}
	
	
	/// <summary>
	/// Only the slider's active flag changes; unlike SetBarActive, no other slider property is
	/// reset.
	/// </summary>
	public void SetSliderActive(int slider, bool active)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderActive: outside of range");
			Debug.Break();
		}
		
		if(SliderComponent[slider])
		{
			SliderComponent[slider].SetActiveRecursively(active);					
		}
	}
	
	/// <summary>
	/// No range check. Looks for a direct child named "sbar" under the chosen slider and hides it
	/// with all its children.
	/// </summary>
	public void DisableSBar(int s)
	{
		Transform t = SliderComponent[s].transform;
		Transform sb = t.FindChild("sbar");
		sb.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Hit test for a touch or click at (x, y). Bars are tried in index order and the first active
	/// one whose BarControl reports a collision wins, so overlapping bars resolve to the lower
	/// index. Returns -1 when none is hit.
	/// </summary>
	public int CheckButtons(float x, float y)
	{
		for(int i = 0; i < NumBarComponents; i++)
		{
			// Reads only the bar's own active flag; hidden bars never take a hit.
			if(BarComponent[i].active)
			{
				BarControl barscript =  (BarControl) BarComponent[i].GetComponent(typeof(BarControl));
				if(barscript.CheckCollision(x, y))
					return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Same test for one bar, with no range check; returns false when the bar is inactive or
	/// missed.
	/// </summary>
	public bool CheckSingleButton(int bar, float x, float y)
	{
		if(BarComponent[bar].active)
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			if(barscript.CheckCollision(x, y))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sets where the bar moves to. Movement happens inside BarControl, and IsBarAtTarget reports
	/// when it arrives.
	/// </summary>
	public void SetBarTargetPosition(int bar, float x, float y)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetTarget(x, y);
		}
	}
	
	/// <summary>
	/// Same as the overload above, but also passes the hide flag to BarControl.SetTarget.
	/// </summary>
	public void SetBarTargetPosition(int bar, float x, float y, bool hide)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetTarget(x, y, hide);
		}
	}
	
	
	public void SetSliderTargetPosition(int slider, float x, float y)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderActive: outside of range");
			Debug.Break();
		}
				
		
		if(SliderComponent[slider])
		{
			SliderControl barscript =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.SetTarget(x, y);
		}
	}	
	
	/// <summary>
	/// Forwards to BarControl.UseTarget, applying the bar's stored target as its position.
	/// </summary>
	public void UseStartPosition(int bar)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("UseStartPosition: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.UseTarget();
		}
	}	
	
	public void UseSliderStartPosition(int slider)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("UseSliderStartPosition: outside of range");
			Debug.Break();
		}
				
		
		if(SliderComponent[slider])
		{
			SliderControl sliderScript =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			sliderScript.UseTarget();
		}
	}
	
	/// <summary>
	/// Width goes straight to BarControl; this manager keeps no copy of it.
	/// </summary>
	public void SetBarWidth(int bar, float w)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarWidth: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetWidth(w);
		}
	}
		public void SetSliderWidth(int slider, float w)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderWidth: outside of range");
			Debug.Break();
		}
				
		
		if(SliderComponent[slider])
		{
			SliderControl s =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			s.SetWidth(w);
		}
	}
	
	public void SetBarSinOffset(int bar, float s)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarSinOffset: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetSinOffset(s);
		}
	}
	
	/// <summary>
	/// Sets the bar's label through BarControl. Update's "Upgrade" and "Crystal" checks read these
	/// texts, so a bar given either word can be hidden on the next frame.
	/// </summary>
	public void SetBarText(int bar, string s)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarSinOffset: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetText(s);
		}
	}

	public void SetBarFontNoConn(int bar)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarSinOffset: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetBarFontNoConn();
		}
	}
	
	public void SetBarTextSize(int bar, float s)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarSinOffset: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetTextSize(s);
		}
	}
	
	
	/// <summary>
	/// No range check. Returns null when the slot's object is null or destroyed, otherwise the text
	/// from BarControl.
	/// </summary>
	public string getBarText(int bar)
	{
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			return barscript.GetText();
		}
		return null;
	}
	
	/// <summary>
	/// Passes the label together with the saved value to SliderControl in one call.
	/// </summary>
	public void SetSliderText(int slider, string s, int savedValue)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderSinOffset: outside of range");
			Debug.Break();
		}
				
		
		if(SliderComponent[slider])
		{
			SliderControl sliderscript =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			sliderscript.SetText(s, savedValue);
		}
	}
	
	/// <summary>
	/// No range check. Returns -1 when the slider object is missing, so callers can tell that case
	/// apart from a value the slider reports.
	/// </summary>
	public int GetSliderValue(int slider)
	{
		int val = -1;
		if(SliderComponent[slider])
		{
			SliderControl sliderscript =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			val = sliderscript.GetValue();
		}
		return val;
	}
	
	public void SetSliderOpacity(int slider, float opacity)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderOpacity: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.SetOpacity(opacity);
		}
	}

	/// <summary>
	/// Restores the slider's opacity through SliderControl after SetSliderOpacity.
	/// </summary>
	public void ResetSliderOpacity(int slider)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("ResetSliderOpacity: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.ResetOpacity();
		}
	}

	public void SetSliderSelected(int slider)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderSelected: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.Select();
		}
	}

	public void SetSliderUnSelected(int slider)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderUnSelected: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.UnSelect();
		}
	}
	

	public void SetSliderValue(int slider, int value)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderValue: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.SetValue(value);
		}
	}
	
	/// <summary>
	/// The delta is applied inside SliderControl; any clamping to the slider's range happens there.
	/// </summary>
	public void IncrementSliderValue(int slider, int delta)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("IncrementSliderValue: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.IncrementValue(delta);
		}
	}
	
	
	/// <summary>
	/// No range check. Reads the state field from SliderControl directly and falls back to Inactive
	/// when the slider object is missing.
	/// </summary>
	public SliderState GetSliderState(int slider)
	{
		SliderState state = SliderState.Inactive;
		if(SliderComponent[slider])
		{
			SliderControl barscript =	(SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			state = barscript.state;
		}
		return state;
	}
	
	public void updateBarFont(int bar)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarSinOffset: outside of range");
			Debug.Break();
		}
				
		
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.updateBarFont();
		}
	}
	
	/// <summary>
	/// Places the bar at once, unlike SetBarTargetPosition, which sets a destination.
	/// </summary>
	public void SetBarPosition(int bar, float x, float y)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetPosition(x, y);					
		}
	}
	
		public void SetSliderPosition(int slider, float x, float y)
	{
		if(slider < 0 || slider >= NumSliderComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetSliderActive: outside of range");
			Debug.Break();
		}

		if(SliderComponent[slider])
		{
			SliderControl barscript =  (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
			barscript.SetPosition(x, y);					
		}
	}
	
	/// <summary>
	/// The integer picks a texture inside BarControl; this manager does not know the texture set.
	/// </summary>
	public void SetGuiTexture(int bar, int textureSelect)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetGuiTexture(textureSelect);
		}
	}
	
	public void SetColour(int bar, Color colour)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetColour(colour);
		}
	}
	
	public void SetFont(int bar, int i)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetFont(i);
		}
	}

	
	public void SetRotation(int bar, Vector3 rot)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetRotation(rot);
		}
	}
	
	public void SetTextOffset(int bar, float offset)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetTextOffset(offset);
		}
	}
	
	public void SetMargin(int bar, float marginOffset)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}
				
		if(BarComponent[bar])
		{
			BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetMargin(marginOffset);
		}
	}	
	


	/// <summary>
	/// SetBarActive calls this with white, so a colour must be set after activating the bar.
	/// </summary>
	public void SetBarColour(int bar, Color col)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarActive: outside of range");
			Debug.Break();
		}

		if(BarComponent[bar])
		{
			BarControl barscript = (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
			barscript.SetBarColour(col);						
		}
	}
	
	/// <summary>
	/// These four coroutine wrappers skip both the range check and the null check, so the slot must
	/// hold a live object with the right control script.
	/// </summary>
	public void Start_Coroutine(int bar)
	{
		BarControl barscript = (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.Start_Coroutine();	
	}
	public void Start_CoroutineSlider(int slider)
	{
		SliderControl slidescript = (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
		slidescript.Start_Coroutine();	
	}

	public void Stop_Coroutine(int bar)
	{
		BarControl barscript = (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.Stop_Coroutine();	
	}
	
	public void Stop_CoroutineSlider(int slider)
	{
		SliderControl slidescript = (SliderControl) SliderComponent[slider].GetComponent(typeof(SliderControl));
		slidescript.Stop_Coroutine();	
	}
	
	//**************************
	//
	//	Logo control!
	//
	//**************************
	public void SetLogoTargetPosition(float X, float Y)
	{
		// Each logo setter does nothing when no LogoComponent is assigned.
		if(LogoComponent)
		{
			LogoControl logoscript = (LogoControl) LogoComponent.GetComponent(typeof(LogoControl));
			logoscript.SetTarget(X,Y);
		}
	}
	
	/// <summary>
	/// Unlike the other logo methods, this one has no null check, so LogoComponent must be assigned
	/// before calling it.
	/// </summary>
	public bool IsLogoAtTarget()
	{
		LogoControl logoscript = (LogoControl) LogoComponent.GetComponent(typeof(LogoControl));
		return logoscript.AtTarget();
	}
	
	public void SetLogoSize(float w, float h)
	{
		if(LogoComponent)
		{
			LogoControl logoscript = (LogoControl) LogoComponent.GetComponent(typeof(LogoControl));
			logoscript.SetSize(w,h);			
		}
	}
	
	public void SetLogoActive(bool b)
	{
		if(LogoComponent)
		{
			// Sets only the logo object's own active flag, not its children's, unlike the
			// recursive calls used for bars and sliders.
			LogoComponent.active = b;			
		}
	}
	
	public void SetLogoPosition(float X, float Y)
	{
		if(LogoComponent)
		{
			LogoControl logoscript = (LogoControl) LogoComponent.GetComponent(typeof(LogoControl));
			logoscript.SetPosition(X,Y);			
		}
	}

	
	/// <summary>
	/// The five menu methods have empty bodies; calling them changes nothing.
	/// </summary>
	public void SetMenuTargetPosition(float X, float Y)
	{
	}
	
	public bool IsMenuAtTarget()
	{
		// Returns true at once, so a caller polling for the menu's arrival proceeds on the first
		// check.
		return true;
	}
	
	public void SetMenuSize(float w, float h)
	{
	}
	
	public void SetMenuActive(bool b)
	{
	}
	
	public void SetMenuPosition(float X, float Y)
	{
	}
	
	public void DisableBarControllerButton(int bar)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("DisableBarControllerButton: outside of range");
			Debug.Break();
		}

		// Returns early when the slot is empty or has no BarControl, so SetBarActive can call this
		// on any bar.
		if(BarComponent[bar] == null || BarComponent[bar].GetComponent(typeof(BarControl))==null)
			return;	

		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.DisableControllerButton();
	}
	
	public void SetBarControllerButton(int bar, Texture texture, Side side)
	{
		if(bar < 0 || bar >= NumBarComponents)
		{
			if(Debug.isDebugBuild)
				Debug.Log("SetBarControllerButton: outside of range");
			Debug.Break();
		}

		// Has the same early return as DisableBarControllerButton, so a bar without BarControl
		// leaves the texture and side unapplied.
		if(BarComponent[bar] == null || BarComponent[bar].GetComponent(typeof(BarControl))==null)
			return;	
		BarControl barscript =  (BarControl) BarComponent[bar].GetComponent(typeof(BarControl));
		barscript.SetControllerButton(texture, side);
	}
	
	public void SetBarControllerButton(int bar, Texture texture)
	{
		// The two-argument form always puts the button on the left side.
		SetBarControllerButton(bar, texture, Side.Left);
	}


}
