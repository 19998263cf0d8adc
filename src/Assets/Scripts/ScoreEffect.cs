/*
 * Plays a popup of a score's digits that grows, spins and fades, then hides itself. Start looks up
 * the digit rectangles named "0" upward from the sheet parser and computes a screen ratio.
 * StartScore lays the digits out and arms the animation. Update then advances it with
 * TimeManager's realDeltaTime until EndIt hides every digit object.
 */
using UnityEngine;

public class ScoreEffect : MonoBehaviour
{

    float ScoreScale;
    float ScoreAlpha;
    float ScoreRot;


    public GameObject Parent;
    public UISprite[] ScoreSprites;
    public GameObject[] ScoreObjects;
    public Rect[] ScoreCharacters;
    public float[] Offsets;
    public SheetPListParser ImageParser;
    int ScoreNumChars;
    bool IsActive;
    public float xratio;
    public float yratio;
    public float bestratio;
    
    TimeManager timeManager;
    
    int scoreDisplayed;
    
    void Awake()
    {
    	scoreDisplayed = 0;
    }

    // Use this for initialization
    void Start()
    {
        GameObject u = GameObject.FindWithTag("UI");
        ImageParser = (SheetPListParser)u.GetComponent(typeof(SheetPListParser));
        
        GameObject g = GameObject.FindWithTag("GameManager");
		timeManager = (TimeManager)g.GetComponent(typeof(TimeManager));

        EndIt();
        for (int i = 0; i < ScoreCharacters.Length; i++)
        {
            Rect temp = ImageParser.FindImage("" + i);
            ScoreCharacters[i] = temp;
        }
        xratio = ((float)Screen.width) / 480.0f;
        yratio = ((float)Screen.height) / 320.0f;
        // Uses the smaller of the width-to-480 and height-to-320 ratios, so digit spacing fits
        // both axes.
        bestratio = xratio;
        
        if (yratio < xratio)
        {
            bestratio = yratio;
      
        }

    }

    public void StartScore(int score)
    {
    	if(IsActive == true)
    	{
    		// While a popup is showing, only a larger score replaces it, and equal or smaller ones
    		// are dropped.
    		if(score > scoreDisplayed)
    		{
    			EndIt();
    		}
    		else
    		{
    			return;
    		}
    	}
    	
    	
    	
    	scoreDisplayed = score;
    
        Vector2 offsetVector;
        string Number = "" + score;
        ScoreNumChars = Number.Length;
        // Centres the digits on zero: a score of 250 with bestratio 1 gives three digits and a
        // start of -48, so the offsets are -48, 0 and 48. Slots beyond the digit count get 100000,
        // which is off screen.
        int offsetpos = -((ScoreNumChars - 1) * ((int)(48 * bestratio)) / 2);

        for (int i = 0; i < ScoreSprites.Length; i++)
        {
            if (i >= ScoreNumChars)
            {
                Offsets[i] = 100000;
            }
            else
            {
                Offsets[i] = offsetpos;
                offsetpos += (int)(48 * bestratio);
                ScoreObjects[i].active = true;
                // Parked off screen until the next Update places it.
                ScoreObjects[i].transform.localPosition = new Vector3(100000.0f, 0, 0);
                ScoreSprites[i].Display(true);
                // Subtracting 48, the code of '0', turns the digit character into an index into
                // ScoreCharacters, so the score must be non-negative.
                int Character = Number[i] - 48;
                offsetVector.x = ScoreCharacters[Character].x;
                offsetVector.y = ScoreCharacters[Character].y + (ScoreCharacters[Character].height - 1);
                ScoreSprites[i].SetUV(offsetVector);                
            }

        }

        ScoreScale = 0.0f;
        ScoreAlpha = 0.3f;
        // The spin direction is random, at 30 degrees per second either way.
        if (Random.value - 0.5f < 0)
        {
            ScoreRot = -30.0f ;
        }
        else
        {
            ScoreRot = 30.0f ;
        }

        Parent.transform.localRotation = Quaternion.identity;


        IsActive = true;

    }

    // Update is called once per frame
    void Update()
    {

        if (Application.isEditor && Input.GetKeyDown("r"))
        {
            StartScore(100);
        }

		float t = 0.0f;
		// Below a timeScale of 0.01 the step is zero, which freezes the popup while time is scaled
		// near zero.
		if(Time.timeScale >= 0.01f)
		{
			t = timeManager.realDeltaTime;
		}

        if (IsActive)
        {
            // Scale eases toward 5, and the digit offsets are multiplied by it, so spacing grows
            // with size.
            ScoreScale = Mathf.Lerp(ScoreScale, 5, t * 2);
            Parent.transform.Rotate(0, 0, ScoreRot * t);

            float Percent = ScoreAlpha;
			Color colour = new Color(0.5f, 0.5f, 0.5f, Percent);

            for (int i = 0; i < ScoreSprites.Length; i++)
            {
				Vector3 vec = new Vector3(Offsets[i] * ScoreScale, 0, 0);
				ScoreObjects[i].transform.localPosition = vec;
            	ScoreObjects[i].transform.localScale = new Vector3(ScoreScale, ScoreScale, 1);
                ScoreSprites[i].SetColor(colour);
            }

            // Fading starts only after scale passes 3; alpha then eases from 0.3 toward 0, and the
            // popup ends once it drops under 0.01.
            if (ScoreScale > 3.0f)
            {
                ScoreAlpha = Mathf.Lerp(ScoreAlpha, 0.0f, t * 2);
                if (ScoreAlpha < 0.01f)
                {
                    EndIt();
                }
                
            }
        }
    }

    void EndIt()
    {
        IsActive = false;
        for (int i = 0; i < ScoreSprites.Length; i++)
        {
            ScoreObjects[i].active = false;
            ScoreSprites[i].Display(false);
            
            
        }
    }
}
