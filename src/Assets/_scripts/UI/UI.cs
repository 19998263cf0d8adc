/*
 * Slides a top and a bottom panel between the screen centre and the screen edges, and resizes the
 * GUITextures under every object named "bar" to fit the screen height. Awake looks up the
 * TimeManager before Start runs. Start calls Update once by hand, and Update reads that
 * TimeManager, so Awake has to run first. ActivateUI only sets the slide target, and Update eases
 * toward it each frame.
 */
using UnityEngine;

public class UI : MonoBehaviour { 
	
	public Timer timer;
	public Score score;
	public Energy energy;
	public Joystick joystickLeft;
	public Joystick joystickRight;
	public Balance balance;

	public Tutorial tutorial;
	
	public Camera UICAM;
	
	public Font TutorialFontiPad;
	public Font TutorialFont;
	public Font TutorialLargeFontiPad;
	public Font TutorialLargeFont;
	
	public GameObject Top;
	public GameObject Bottom;
	float Slide;
	float SlideTarget;
	
	public bool HuntingtonSpecialcase;
	
	public CharacterManager characterManager;
	TimeManager timeManager;
	
	void Awake(){
		GameObject go = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)go.GetComponent(typeof(TimeManager));
	}
	
	void Start() {
		HuntingtonSpecialcase = false;
		
		SlideTarget = 1;
		Slide = 0;
		// Slide is 0 and the target is 1 here, so this call moves both panels once before the
		// first frame.
		Update();
		
		GameObject[] gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
	
		Disable(true);
		UICAM.orthographicSize = Screen.height / 2f;

		float low_score_height = 480;
		low_score_height = 720;
		// A 1440 pixel tall screen gives 1440 / 720 = 2, which doubles the width and height of
		// each bar texture's pixelInset.
		float multiplierScaler = Screen.height / low_score_height;
		
		foreach (GameObject g in gos)
		{
			if (g.name.Equals("bar"))
			{
				GUITexture[] sprites = g.GetComponentsInChildren<GUITexture>(true);
				foreach (GUITexture s in sprites)
				{
					Rect pr = s.pixelInset;
					pr.height *= multiplierScaler;
					pr.width *= multiplierScaler;
					s.pixelInset = pr;
				}
			}
		}
	}
	
	void Update() {
		if(Slide != SlideTarget)
		{
			// Each frame closes the fraction realDeltaTime * 3 of the remaining gap. At 0.016 s
			// per frame that is about 4.8%.
			Slide = Mathf.Lerp(Slide, SlideTarget, timeManager.realDeltaTime * 3);
			
			Vector3 pos = Top.transform.localPosition;
			// Screen.height / 2 is integer division. Slide 1 puts Top at plus half the height and
			// Bottom at minus half, out at the edges. Slide 0 brings both to y = 0.
			pos.y = Slide * (Screen.height / 2);
			Top.transform.localPosition = pos;
			
			pos = Bottom.transform.localPosition;
			pos.y = Slide * -(Screen.height / 2);
			Bottom.transform.localPosition = pos;
		}
	}
	
	public void ActivateUI(bool on)
	{
		if(on)
		{
			if(Debug.isDebugBuild)
				Debug.Log("on");
			SlideTarget = 0;
		}
		else
		{
			if(Debug.isDebugBuild)
				Debug.Log("off");
			SlideTarget = 1;
		}
	}
	
	public void Disable(bool disable)
	{
	}
	
	public float GetTime()
	{
		return timer.currentTime;
	}
}
