/*
 * Runs a career-details screen. FadeOn builds NumLines text objects from CareerText, putting the
 * player's name in the first line, shows the avatar and white bar, and sets the positions they
 * slide in to. Kick must then be called each frame to ease the bar, the avatar and the text toward
 * those targets, and it reports whether AssetMgr's bar 0 has arrived. FadeOff and Kill set
 * off-screen targets and send the AssetMgr bars and logo back to their start positions. Kill also
 * hides the bar and avatar at once.
 */
using UnityEngine;

public class CareerDetails : MonoBehaviour
{
	private const int MaxLines = 10;
    private const float Speed = 5f;


    public AssetControlMgr AssetMgr;
    public PlayerAnimation playerAnimation;
    public GameObject avatar;
    public GameObject PreFabTextControl;
    public Camera WorldCam;

    public Vector3 TargetX;
    public Vector3 PositionX;
    public GameSave GS;
    public GUITexture WhiteBar;
    private float WhiteBarX;
    private float WhiteBarTargetX;
    public string[] CareerText;
    private float TextTargetX;
    private float TextPositionX;

    /// <summary>
    /// FadeOn indexes this array and CareerText up to NumLines-1, so NumLines must not exceed
    /// MaxLines and CareerText must hold at least NumLines strings.
    /// </summary>
    private GameObject[] StatText = new GameObject[MaxLines];
    public int NumLines = 3;
	// Use this for initialization
	void Start ()
	{
		// This is cached here because FadeOn calls InitialiseCharacter on it.
		playerAnimation = (PlayerAnimation) avatar.GetComponent(typeof(PlayerAnimation));

	}

    void Update()
    {
    }

    public int Tap(float x, float y, bool doubleclick)
    {
        return AssetMgr.CheckButtons(x, y);
    }

    public void FadeOn()
    {
        WhiteBarX = Mathfx.ScreenX(600);
        WhiteBarTargetX = Mathfx.ScreenX(100);
        WhiteBar.enabled = true;
        TextTargetX = Mathfx.ScreenX(80);
        TextPositionX = Mathfx.ScreenX(600);
        int startpos = (int)Mathfx.ScreenY(80);
        CareerText[0] = GS.GetPlayerName();
        for (int ii = 0; ii < NumLines; ii++)
        {
            // Each call to FadeOn creates new text objects under this transform. They start at the
            // off-screen TextPositionX, and Kick slides them in.
            StatText[ii] = (GameObject)GameObject.Instantiate(
                        this.PreFabTextControl,
                        new Vector3(0.50f, 0.50f, 0.0f),
                        Quaternion.identity);

            StatText[ii].transform.parent = this.transform;

            TextControl tc = ((TextControl)StatText[ii].GetComponent(typeof(TextControl)));
            tc.SetText(CareerText[ii]);
            tc.SetPos(TextPositionX, startpos);
            startpos -= (int)Mathfx.ScreenY(21);
            if (ii == 0)
            {
                tc.SetColor(new Color(1f, 0.5f, 0f));
                startpos -= (int)Mathfx.ScreenY(8);
            }
            else
            {
                tc.SetColor(Color.yellow);
            }
        }

        avatar.SetActiveRecursively(true);

        avatar.animation["menu_idle1"].wrapMode = WrapMode.Loop;
        avatar.animation.Play("menu_idle1", PlayMode.StopAll);

        playerAnimation.InitialiseCharacter(true);

        // The avatar starts at x -6 and is eased toward -1.75 by Kick.
        TargetX = new Vector3(-1.75f, -1.0f, -18.0f);
        PositionX = new Vector3(-6.0f, 0.0f, -18.0f);

        InitAssets();
    }

    public void FadeOff()
    {
        WhiteBarTargetX = Mathfx.ScreenX(600);
        TextTargetX = Mathfx.ScreenX(600);
        // Only x is changed, so the avatar slides back to -6 but keeps its y of -1.
        TargetX.x = -6.0f;
        FadeOffAssets();
    }
    public void Kill()
    {
        WhiteBar.enabled = false;
        TextTargetX = Mathfx.ScreenX(600);
        TargetX.x = -6.0f;
        FadeOffAssets();
        avatar.SetActiveRecursively(false);
    }
    public bool Kick()
    {
        // Each step covers Speed*dt of the remaining gap. For example, with dt 0.02 the gap
        // shrinks by 10% per frame, so values approach their target without landing on it exactly.
        // The bar uses deltaTime, while the avatar and text use smoothDeltaTime.
        WhiteBarX = Mathf.Lerp(WhiteBarX, WhiteBarTargetX, Time.deltaTime * Speed);

        Rect r = WhiteBar.pixelInset;

        r.x = WhiteBarX;

        WhiteBar.pixelInset = r;

        float deltaTime = Time.smoothDeltaTime;
        PositionX += (TargetX - PositionX) * (Speed * deltaTime);
        avatar.transform.localPosition = PositionX;
        avatar.transform.localRotation = Quaternion.Euler(0, 180, 0);

        TextPositionX += (TextTargetX - TextPositionX) * (Speed * deltaTime);

        for (int ii = 0; ii < NumLines; ii++)
        {
            TextControl tc = ((TextControl)StatText[ii].GetComponent(typeof(TextControl)));
            tc.SetPosX(TextPositionX);
        }

        // Completion is judged only by bar 0, not by the text or the avatar.
        return AssetMgr.IsBarAtTarget(0);
    }
    /// <summary>
    /// Bar 0 ("Back") slides in from the left, from -2 to -0.8. Bar 1 ("Next") mirrors it from the
    /// right with opposite colours and text offset. Only bar 1 has SetChangeOnTap, and the logo
    /// slides from -1 to -0.4.
    /// </summary>
    private void InitAssets()
    {
        int i = 0;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, -2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(i, -0.8f, -0.4f);
        AssetMgr.SetFont(i, 1);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1);
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetMargin(i, 120);
        AssetMgr.SetBarText(i, Language.Translate("Back"));
        AssetMgr.SetBarWidth(i, 256);
        AssetMgr.Start_Coroutine(i);

        AssetMgr.SetTextOffset(i, 5.0f);
        AssetMgr.SetBarColour(i, Color.black);
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, 2.0f, -0.4f);
        AssetMgr.SetBarTargetPosition(i, 0.8f, -0.4f);
        AssetMgr.SetFont(i, 1);
        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1);
        AssetMgr.SetColour(i, Color.black);
        AssetMgr.SetMargin(i, 120);
        AssetMgr.SetBarText(i, Language.Translate("Next"));
        AssetMgr.SetBarWidth(i, 256);
        AssetMgr.Start_Coroutine(i);

        AssetMgr.SetTextOffset(i, -5.0f); 
        AssetMgr.SetBarColour(i,Color.white);
        AssetMgr.SetChangeOnTap(i,true);
        i++;

        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100, 80);
        AssetMgr.SetLogoPosition(-1, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);

    }

    private void FadeOffAssets()
    {
        // This resets indices 0 to 8, which covers more than the two bars InitAssets configures.
        for (int ii = 0; ii < 9; ii++)
        {
            AssetMgr.UseStartPosition(ii);
            AssetMgr.Stop_Coroutine(ii);
        }
        AssetMgr.SetLogoTargetPosition(-1, 0.35f);
    }
}
