/*
 * Counts down a round timer shown as minutes, seconds and hundredths. From flashTime seconds left,
 * it pulses the timer text, bar sprite and score text between two colours until the count stops at
 * zero. It starts paused, so nothing counts until isPaused is cleared elsewhere. A GameType of 2
 * in PlayerPrefs turns off counting, the display and AddTime.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public TextMesh timerText;
	
	public float startTime = 90f;
	public float currentTime = 60f;
	public float flashTime = 10f;
	
	public Color textColour = Color.white;
	public Color flashColour = Color.red;
	public Color joyflashColour = new Color(0, 0, 0,1.0f);
	public Color JoyColour = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	
	public float flashRate = 1f;
	
	float lerpValue;	
	float lerpRate = 1f;
	
	bool isFlashing;
	
	public bool StopTime = false;

	public bool isPaused;
	
	public GameObject Bars;
	public UISprite BarSpite;	
	public TextMesh ScoreText;
	private void Awake()
	{
		StopTime = false;
		isFlashing = false;
		isPaused = true;
		currentTime = startTime;
		
		SetTimerText();
		lerpValue = 1;
		lerpRate = -1f / flashRate;
		
		timerText.renderer.material.color = textColour;
	}

	/// <summary>
	/// Overrides the startTime value set in Awake: GameType 0 gives 60 seconds and any other value
	/// gives 120 seconds.
	/// </summary>
	void Start ()
	{
		

		timerText.text = "";
		if(PlayerPrefs.GetInt("GameType",1) == 0)
		{
			currentTime = 60.0f;
			if(Debug.isDebugBuild)
			{
				currentTime = 60.0f;
			}
		}
		else
		{
			currentTime = 120.0f;
		}
	}
	
	private void Update()
	{
		if(StopTime)
		{
			timerText.text = "";
			return;
		}
	
		//No timer for multiplayer
		if(PlayerPrefs.GetInt("GameType",0) == 2)
		{
			return;
		}
		
		if (!isPaused)
		{
			currentTime -= Time.deltaTime;
			
			if (isFlashing)
			{
				// lerpValue falls by 1/flashRate per second and wraps back to 1. With flashRate 1,
				// the colours sweep from the flash colour back to the base colour once a second.
				lerpValue += lerpRate * Time.deltaTime;
				if (lerpValue <= 0f)
				{
					lerpValue = 1f;
				}
				
				// At zero the count is clamped, the colours return to their base values and the
				// timer pauses, which stops any further counting.
				if (currentTime <= 0f)
				{
					currentTime = 0f;
					lerpValue = 0f;
					isPaused = true;
				}
				timerText.renderer.material.color = Color.Lerp(textColour, flashColour, lerpValue);	
				BarSpite.SetColor(Color.Lerp(JoyColour, joyflashColour, lerpValue));	
				ScoreText.renderer.material.color = Color.Lerp(flashColour, joyflashColour, lerpValue);	

			}
			else if (currentTime < flashTime)
			{
				isFlashing = true;
			}
			SetTimerText();
		}
		else
		{
			timerText.renderer.material.color = textColour;
			BarSpite.SetColor(JoyColour);	

			ScoreText.renderer.material.color = flashColour;
			
		}
	}
		
	private void SetTimerText()
	{
		if(PlayerPrefs.GetInt("GameType",0) == 2)
		{
			return;
		}
		
		
		// Example: 75.5 gives minutes 1 and seconds 15.5*100 = 1550. The custom format "00:00"
		// keeps its colon as a literal, so the text reads "01:15:50".
		int minutes = (int)(currentTime /60);
		
		float seconds = currentTime % 60f * 100f ;
		
		timerText.text = string.Format("{0:00}:{1:00:00}", minutes, seconds);	

		if(StopTime)
		{
			timerText.text = "";
		}
	}
	
	public void Activate( bool a )
	{
		timerText.active = a;
	}
	
	public void AddTime(float t)
	{
		if(PlayerPrefs.GetInt("GameType",0) == 2)
		{
			return;
		}
		currentTime += t;
		SetTimerText();
	}
}
