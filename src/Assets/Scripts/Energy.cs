/*
 * Shows energy on three UISprite tabs that animate over one second toward currentEnergy. The
 * background and text flash a colour each time energy reaches the next whole-number threshold.
 * IncrementEnergy and WipeEnergy set the target, and Update advances both the animation and the
 * flash. In the editor, the bar is overridden every frame to sweep from 0 to 3.
 */
using UnityEngine;

public class Energy : MonoBehaviour
{
    public UISprite Tab0;
    public UISprite Tab1;
    public UISprite Tab2;

    public UISprite backgroundTexture;
    public UISprite WhitebackgroundTexture;
    public UISprite textTexture;

    public float currentEnergy = 0.0f;
    public float displayEnergy = 0.0f;
	
	public Color colour0 = Color.white;
	public Color colour1 = Color.yellow;
	public Color colour2 = Color.red;
	public Color colour3 = Color.red;
	
	// Lerping variables.
	private float startEnergy;
	private float lerpRate;
	private float lerpValue;
	private bool isChanging;
	
	private float lerpTime = 1.0f;

    // for blinking
    private bool isBlinking = false;
    public float MaxEnergy = 3.0f;
    private float nextBlinkValue = 1.0f;
    private Color blinkColour = Color.yellow;
    private float blinkLerpTime = 0.25f;
    float blinkLerpValue = 0f;
    private float blinkLerpRate;
    int blinkCount = 0;
    int blinkMax = 5;
	
    // Use this for initialization
    void Awake()
    {
		displayEnergy = 0.0f;
		currentEnergy = 0.0f;
		lerpRate = 1.0f / lerpTime;
        nextBlinkValue = 1.0f;
        isBlinking = false;
        blinkLerpRate = 1.0f / blinkLerpTime;
        // Forces MaxEnergy back to 3, overriding any inspector value.
        MaxEnergy = 3.0f;

        Mathfx.SetupMachine();
        {
            Vector3 pos;
            pos.x = 0.0f;
            pos.y = -150.0f;
            pos.z = 0.0f;
            transform.localPosition = pos;
        }
    }
	
	void Start ()
	{
		// An animation from 0 to 0 makes Update push initial sizes to every tab during the first
		// second.
		isChanging = true;
    }

	// Update is called once per frame
	void Update ()
	{
        if(MaxEnergy < 0.5f)
        {
            Vector3 pos;
            pos.x = 0.0f;
            pos.y = -1039.0f;
            pos.z = 0.0f;
            transform.localPosition = pos;
        }
		if(isChanging)
		{
			lerpValue += lerpRate * Time.deltaTime;
			if (lerpValue >= 1.0f)
			{
			    lerpValue = 1.0f;
				isChanging = false;
			}
			
			displayEnergy = Mathf.Lerp(startEnergy, currentEnergy, lerpValue);
			
			SetEnergy();
        }

        if(isBlinking)
        {
            // Each blink ramps from colour0 to blinkColour over 0.25 seconds and then snaps back,
            // so five cycles last about 1.25 seconds.
            blinkLerpValue += blinkLerpRate * Time.deltaTime;
            if (blinkLerpValue >= 1.0f)
            {
                blinkLerpValue = 0;
                blinkCount++;
                if(blinkCount >= blinkMax)
                {
                    isBlinking = false;
                }
            }
            Color lerpedBlink = Color.Lerp(colour0, blinkColour, blinkLerpValue);
            WhitebackgroundTexture.SetColor(lerpedBlink);
            textTexture.SetColor(lerpedBlink);
        }
        if(Application.isEditor)
        {
            // Runs after the animation step, so in the editor the bar sizes ignore currentEnergy.
            displayEnergy = Mathf.PingPong(Time.time, 3.0f);
			SetEnergy();
        }
    }
	
	private void SetEnergy()
	{
        // Each tab gets energy minus its index: 1.5 gives 1.5, 0.5 and -0.5.
        Tab0.SetBarSize(displayEnergy);
        Tab1.SetBarSize(displayEnergy - 1);
        Tab2.SetBarSize(displayEnergy - 2);
	}
	
	public void IncrementEnergy(float energyIncrement)
	{
		if(currentEnergy < MaxEnergy)
		{
			currentEnergy += energyIncrement;
			if (currentEnergy > MaxEnergy)
				currentEnergy = MaxEnergy;
			startEnergy = displayEnergy;
			lerpValue = 0.0f;
			
			isChanging = true;

            // Only one threshold is handled per call: going from 0.5 to 2.5 blinks once and leaves
            // the next threshold at 2.
            if(currentEnergy >= nextBlinkValue)
            {
                SetBlinking();
            }
        }
	}
	
	public void WipeEnergy()
	{
		currentEnergy = 0.0f;
		startEnergy = displayEnergy;
		lerpValue = 0.0f;
		
        // Resets the blink threshold to 1 but leaves a running blink going.
        nextBlinkValue = 1f;
		isChanging = true;
	}

    private void SetBlinking()
    {
        // Threshold 1 uses colour1, threshold 2 uses colour2, and 3 or more uses colour3.
        if (nextBlinkValue  <= 1.0f)
        {
            blinkColour = colour1;
        }
        else if (nextBlinkValue <= 2.0f)
        {
            blinkColour = colour2;
        }
        else
        {
            blinkColour = colour3;
        }
        blinkLerpValue = 0f;
        blinkCount = 0;
        nextBlinkValue++;
        isBlinking = true;
    }

}
