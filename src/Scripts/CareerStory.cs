/*
 * Shows the career story screen. FadeOn places a character image and a white panel off to the
 * sides and builds the Back, Next and Story bars along with the greeting text. Kick eases the
 * image and panel toward their targets each frame, and FadeOff retargets them off screen. The
 * story text is placed from the panel's current x, so it slides with it. Tap only hit-tests bars
 * through AssetMgr.
 */
using UnityEngine;

public class CareerStory : MonoBehaviour {
    public AssetControlMgr AssetMgr;
    public GameObject PreFabTextControl;

    public GUITexture tiago;
    
    public GUITexture WhiteBar;
    /// <summary>
    /// Current pixel x of the white panel, eased toward WhiteBarTargetX by Kick: ScreenX(600) to
    /// ScreenX(100) on FadeOn, back to 600 on FadeOff.
    /// </summary>
    float WhiteBarX;
    float WhiteBarTargetX;
    
    /// <summary>
    /// Same pattern for the image: from ScreenX(-400) toward -230 on FadeOn, then toward -500 on
    /// FadeOff.
    /// </summary>
    public float PositionX;
    public float TargetPositionX;

    public GameSave GS;

    public GUIText storyText;
    public TextAsset Story;
    
    // Use this for initialization
    void Start () {
        tiago.enabled =false;
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    
    public void Kill() {
        
        tiago.enabled =false;
    }
    
    public int Tap(float x,float y,bool doubleclick) {
        int index = AssetMgr.CheckButtons(x,y);
        return index;
    }
    
    public void FadeOn() {
        tiago.enabled =true;
        PositionX = Mathfx.ScreenX(-400);
        
        TargetPositionX = Mathfx.ScreenX(-230);
        
        WhiteBarX = Mathfx.ScreenX(600);
        WhiteBarTargetX = Mathfx.ScreenX(100);
        WhiteBar.enabled = true;

        AssetMgr.SetBackground(3);
        InitAssets();
    }
    
    public void FadeOff() {
        
        TargetPositionX = Mathfx.ScreenX(-500);
        FadeOffAssets();
        WhiteBarTargetX = Mathfx.ScreenX(600);
        
    }
    
    public bool Kick() {
        // At 60 fps the factor is about 0.083, so each frame closes roughly 8% of the remaining
        // gap; Mathf.Lerp clamps t, so a frame of 0.2 s or longer jumps straight to the target.
        WhiteBarX = Mathf.Lerp(WhiteBarX,WhiteBarTargetX,Time.deltaTime*5);
        Rect rect = WhiteBar.pixelInset;
        rect.x = WhiteBarX;
        WhiteBar.pixelInset = rect;

        // The text's left edge sits ScreenX(150) left of the panel's x at a fixed height of
        // ScreenY(70).
        storyText.pixelOffset = new Vector2(WhiteBarX-Mathfx.ScreenX(150),Mathfx.ScreenY(70));

        // The image is placed from PositionX before this frame's easing step, so it draws one step
        // behind, at twice the panel's rate.
        rect = tiago.pixelInset;
        rect.x = PositionX;
        tiago.pixelInset = rect;
        
        PositionX =  Mathf.Lerp(PositionX,TargetPositionX,Time.deltaTime*10);

        return AssetMgr.IsBarAtTarget(0);
    }
    
    void InitAssets() {
        // Resets bars 0 to 4 to inactive, width 128 and a sin offset equal to their index; bars 0
        // to 2 are then reconfigured, so bars 3 and 4 stay hidden.
        for (int i =0;i<5;i++) {
            AssetMgr.SetBarActive(i,false);
            AssetMgr.SetBarWidth(i,128);
			AssetMgr.SetBarSinOffset(i,i);

        }
        
        int id = 0;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,-2.0f,-0.4f);
        AssetMgr.SetBarTargetPosition(id,-0.8f,-0.4f);
        AssetMgr.SetFont(id,1);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.white);
        AssetMgr.SetMargin(id,120);
        AssetMgr.SetBarText(id,Language.Translate("Back"));
        AssetMgr.SetBarWidth(id,256);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,5f);
        AssetMgr.SetBarColour(id,Color.black);
        AssetMgr.SetZ(id,1.0f);

        
        id++;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,2,-0.4f);
        AssetMgr.SetBarTargetPosition(id,0.7f,-0.4f);
        AssetMgr.SetFont(id,1);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.black);
        AssetMgr.SetMargin(id,140);
        AssetMgr.SetBarText(id, Language.Translate("Next"));
        AssetMgr.SetBarWidth(id,256);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,-4f);
        AssetMgr.SetBarColour(id,Color.white);
        
        AssetMgr.SetChangeOnTap(id,true);
        

        id++;
        AssetMgr.SetBarActive(id,true);
        AssetMgr.SetBarPosition(id,2,0.4f);
        AssetMgr.SetBarTargetPosition(id,0.54f,0.4f);
        AssetMgr.SetFont(id,2);
        AssetMgr.SetRotation(id,Vector3.zero);
        AssetMgr.SetGuiTexture(id,1);
        AssetMgr.SetColour(id,Color.white);
        AssetMgr.SetMargin(id,120);
        AssetMgr.SetBarText(id, Language.Translate("Story"));
        AssetMgr.SetBarWidth(id,256);
        AssetMgr.Start_Coroutine(id);
        AssetMgr.SetTextOffset(id,-6.3f);
        AssetMgr.SetBarColour(id,Color.black);
        AssetMgr.SetAlignment(id,1);
        AssetMgr.SetZ(id,0.3f);
        
        id++;

        string name2 = GS.GetPlayerName();
        
        string storyData;
        // With the default name this reads "Hi Player," then a blank line, then the story asset's
        // text.
        storyData = "Hi "+name2 + ",\n\n"+Story.text;

        storyText.text = storyData;
        storyText.enabled = true;
        storyText.material.color = Color.black;
        
        // Finds the ResManager object by name on each FadeOn and applies its font only after the
        // text is set.
        GameObject ResManagerGO = GameObject.Find("ResManager");
        ResManager resManager = ResManagerGO.GetComponent<ResManager>();
        resManager.updateFont(storyText);
        Debug.Log(storyText.text + storyText.font.name);

        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100,80);
        AssetMgr.SetLogoPosition(-1.0f,0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f,0.35f);
        
    }
    
    void FadeOffAssets() {
        for (int i=0;i<5;i++) {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
            
        }
        
        AssetMgr.SetLogoTargetPosition(-1.0f,0.35f);
        // The text is hidden at once while the bars and panel are still sliding out.
        storyText.enabled = false;
    }
    
}
