/*
 * Shows the player's saved best results on a score board that slides in. Start builds a pool of
 * twenty text objects under this object and hides them. FadeOn then sets up the bar and logo
 * assets, reads the stats from PlayerPrefs into playerScore, and lays the pool out as ten
 * label/value rows. Kick must run every frame while the screen is up, because it alone eases the
 * board and this object toward the targets that FadeOn and FadeOff set.
 */
using UnityEngine;

public class Results : MonoBehaviour {

	public AssetControlMgr AssetMgr;
	
	public Texture2D backgroundTexture;
	public GUITexture scoreBoard;

	/// <summary>
	/// Size of the text pool; FadeOn fills indices 0 to 19 as ten rows, so it must stay at least
	/// 20.
	/// </summary>
	const int ScoreCount = 20;

	GameObject[] ScoreText = new GameObject[ScoreCount];

	public PlayerScore playerScore;

	public GameObject PreFabTextControl;

	public float MenuBarY;
	public float MenuBarTargetY;

	/// <summary>
	/// Local Y of this object and its target; the score texts are parented here, so they move with
	/// it. FadeOn starts it at 2 and aims for 0, and FadeOff aims back at 2.
	/// </summary>
	public float MenuTY;
	public float MenuTTargetY;

	// Use this for initialization
	void Start () {
	
		for (int i = 0; i < ScoreCount; i++) {
			// Parenting each copy to this object lets Kick move every score text by moving one
			// transform; they stay inactive until FadeOn.
			ScoreText[i] = (GameObject)Instantiate(PreFabTextControl, new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
			ScoreText[i].transform.parent = transform;
            ScoreText[i].SetActiveRecursively(false);
		}	

        // The board stays hidden until Kick finds MenuBarY below 320.
        scoreBoard.enabled = false;

        gameObject.transform.localPosition = new Vector3(0, 2.0f, 0);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only AssetMgr decides which button was hit; its result is returned unchanged and the
	/// double-click flag is unused.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick) {
		
		int result = AssetMgr.CheckButtons(x, y);
		
		return result;
		
	}

	public void FadeOn()
	{
		AssetMgr.SetBackground(3);
		
		InitAssets();
		
		// Must run before the rows are filled, since the value strings below read playerScore.
		LoadPlayerScore();

		for (int i = 0; i < ScoreCount; i++)
			ScoreText[i].SetActiveRecursively(true);


		// SET SCORE TEXT
        int index = 0;
        // Each row is a label at x -150 with anchor 0, then its value at x 170 with anchor 2 on
        // the same y; ypos then drops by 20, giving rows at 85, 65 and so on down to -95 for the
        // tenth.
        int xpos = -150;
        int ypos= 85;
        int ypsDir = -20;

        TextControl text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        string stdtext = "Longest Ride Time: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        // Only this first label is set to white; every other label and value below is black.
        text.SetColor(new Color(1, 1,1,1));
        text.SetAnchor(0);
        index++;

        xpos = 270-100; //170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = TimeString(playerScore.maxRideTime);
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;

        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Longest Tube Time: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270-100; // 170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = TimeString(playerScore.maxTubeTime);
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Longest Successful Run: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; //170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = TimeString(playerScore.longestSuccessfulRun);
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Total Surf Time: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; //170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = TimeString(playerScore.totalSurfTime);
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Largest Wave Caught: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; //170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        // Sizes show one decimal, e.g. 2.46 shows as 2.5.
        stdtext = playerScore.largestWave.ToString("0.0");
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Largest Tube Ridden: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; // 170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = playerScore.largestTube.ToString("0.0");
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Most Consecutive Waves: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; // 170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = playerScore.maxConsecutiveWaves.ToString();
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Most Turns: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; //170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = playerScore.maxTurns.ToString();
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Waves Caught: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; //170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = playerScore.waves.ToString();
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);
        index++;
        ypos += ypsDir;


        xpos = -150;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = "Wipeouts: ";
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(0);
        index++;

        xpos = 270 - 100; // 170;
        text = (TextControl)ScoreText[index].GetComponent(typeof(TextControl));
        stdtext = playerScore.wipeouts.ToString();
        text.SetText(stdtext);
        text.SetPos(xpos, ypos);
        text.SetColor(new Color(0, 0, 0, 1));
        text.SetAnchor(2);

        // Resetting to 340 and 2 makes the board and texts slide in from the same place on every
        // visit while Kick eases them toward 0.
        MenuBarY = 340;
        MenuBarTargetY = 0;

        MenuTY = 2.0f;
        MenuTTargetY = 0.0f;

    }

	

	public void FadeOff()
	{
		
		FadeOffAssets();

        // Kick does the moving out: MenuBarY eases toward 340, and the board is disabled once it
        // passes 320.
        MenuBarTargetY = 340;

        MenuTTargetY = 2.0f;

    }
	
	public void Kill()
	{
		// Only deactivates; the pooled objects are kept, and FadeOn reactivates them.
		for (int i = 0; i < ScoreCount; i++)
			ScoreText[i].SetActiveRecursively(false);
	}

	public bool Kick()
	{

        // Rect is a struct, so the inset is read, changed and written back; it gets the value from
        // before this frame's Lerp, so it trails by one frame.
        Rect guirect = scoreBoard.pixelInset;

        guirect.y = MenuBarY;

        scoreBoard.pixelInset = guirect;

        // Each frame closes a share of the gap set by deltaTime*10: at 60 fps about one sixth, so
        // 340 moving toward 0 reaches about 283 after the first frame.
        MenuBarY = Mathf.Lerp(MenuBarY, MenuBarTargetY, Time.deltaTime * 10.0f);

        // The 320 threshold hides the board near its 340 rest position, both before sliding in and
        // after sliding out.
        if (MenuBarY < 320)
        {
            scoreBoard.enabled = true;
        }
        else
        {
            scoreBoard.enabled = false;
        }
	 
        MenuTY = Mathf.Lerp(MenuTY, MenuTTargetY, Time.deltaTime * 10.0f);

        gameObject.transform.localPosition = new Vector3(0, MenuTY, 0);

		// Whether the transition is done is judged by bar 0, the Next bar, not by the board or the
		// texts.
		return AssetMgr.IsBarAtTarget(0);
	}

	/// <summary>
	/// Sets up two bars and the logo; each bar starts at x 2.0, gets a target nearer the centre and
	/// has its coroutine started. Only bar 0 changes on tap.
	/// </summary>
	void InitAssets()
	{		
		int index = 0;
		string medtxt = "Next";
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2.0f, -0.4f);
		AssetMgr.SetBarTargetPosition(index, 0.7f, -0.4f);
		AssetMgr.SetFont(index, 1);
        AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.black);
        AssetMgr.SetMargin(index, 140);
        AssetMgr.SetBarText(index, Language.Translate(medtxt));
        AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);

        AssetMgr.SetTextOffset(index, -4);

        AssetMgr.SetBarColour(index, Color.white);
		AssetMgr.SetChangeOnTap(index, true);
		index++;

		medtxt = "Results";
		AssetMgr.SetBarActive(index, true);
		AssetMgr.SetBarPosition(index, 2.0f, 0.4f);
		AssetMgr.SetBarTargetPosition(index, 0.6f, 0.4f);
		AssetMgr.SetFont(index, 2);
        AssetMgr.SetRotation(index, Vector3.zero);
		AssetMgr.SetGuiTexture(index, 1);
        AssetMgr.SetColour(index, Color.white);
        AssetMgr.SetMargin(index, 120);
        AssetMgr.SetBarText(index, Language.Translate(medtxt));
        AssetMgr.SetBarWidth(index, 256);
		AssetMgr.Start_Coroutine(index);

        AssetMgr.SetTextOffset(index, -2);

        AssetMgr.SetBarColour(index, Color.black);
		index++;

		// The logo moves from x -1.0 to -0.4 at height 0.35; FadeOffAssets sends it back to -1.0.
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100, 80);
		AssetMgr.SetLogoPosition(-1.0f, 0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
		
	}
	
	void FadeOffAssets()
	{
		// Covers bar indices 0 to 4, returning each bar to its start position and stopping its
		// coroutine.
		for (int i = 0; i < 5; i++)
		{
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		AssetMgr.SetLogoTargetPosition(-1.0f, 0.35f);
	}


	/// <summary>
	/// Each stat falls back to 0 when its key was never saved, so a first visit shows all zeros.
	/// </summary>
	public void LoadPlayerScore()
	{
		playerScore.maxRideTime               = PlayerPrefs.GetFloat("maxRideTime", 0);
		playerScore.maxTubeTime               = PlayerPrefs.GetFloat("maxTubeTime", 0);
		playerScore.longestSuccessfulRun      = PlayerPrefs.GetFloat("longestSuccessfulRun", 0);
		playerScore.totalSurfTime             = PlayerPrefs.GetFloat("totalSurfTime", 0);
		playerScore.largestWave               = PlayerPrefs.GetFloat("largestWave", 0);
		playerScore.largestTube               = PlayerPrefs.GetFloat("largestTube", 0);
		playerScore.maxConsecutiveWaves       = PlayerPrefs.GetInt("maxConsecutiveWaves", 0);
		playerScore.maxTurns                  = PlayerPrefs.GetInt("maxTurns", 0);
		playerScore.wipeouts                  = PlayerPrefs.GetInt("wipeouts", 0);
		playerScore.waves                     = PlayerPrefs.GetInt("waves", 0);
    }

    /// <summary>
    /// The cast binds before /, so for 3725.4 hours = 3725 / 3600 = 1 and minutes = (int)125.4 / 60
    /// = 2. Seconds keeps the fraction, 5.4, and {2:00} rounds and pads it to 05. Minutes are not
    /// padded, so the result is 1:2:05.
    /// </summary>
    public string TimeString(float timeValue)
    {
        int hours = (int) timeValue / 3600;
        int minutes = (int) (timeValue % 3600) / 60;
        float seconds = (timeValue % 3600) % 60;

        return (string.Format("{0:0}:{1:0}:{2:00}", hours, minutes, seconds));

    }

}
