/*
 * Shows the upgrade screen: a back bar (0), an upgrade button bar (1) and a title bar (2), plus an
 * advert texture and text. Tap turns touches or queued gamepad selections into a bar index. In the
 * SEFREE version, a press of bar 1 starts a GoogleIAB purchase instead of returning the index.
 * While waiting is set, taps are ignored until the escape key, SetWaiting or SetPurchasedText
 * clears it. Kick must be called each frame to poll the gamepad, and FadeOn and FadeOff show and
 * hide the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class Upgrade : ControllableMenu
{
    public AssetControlMgr AssetMgr;

    public GUITexture Advert;
    public GUITexture TXT;

    /// <summary>
    /// When true, Tap returns -1 for every touch; it is set through SetWaiting and cleared by
    /// escape, FadeOn or SetPurchasedText.
    /// </summary>
    public bool waiting = false;
    public bool canBuy = false;
    public bool buyNow = false;
    public FEMaster femaster;

    private bool _debug = false;
    private string _product = "com.allelor.bstse.upgrade";
    private string productUpgrade = "upgrade";
    private string productUnlockBeaches = "unlockall";
    /// <summary>
    /// True between FadeOn and FadeOff, so SetPurchasedText only changes bar 1's text while the
    /// screen is showing.
    /// </summary>
    private bool _inUpdate;
    private UpgradeState upgradeState;
    /// <summary>
    /// Countdown in seconds before bars 1 and 2 turn white; only Kick reads and lowers it.
    /// </summary>
    private float switchToWhiteColor;
    private int LoadingBar;
    private bool doPurchase = false;
    private bool screenActive = false;

    public Texture UnlockTextureText;
    public Texture UnlockTextureImage;

    private enum UpgradeState
    {
        Upgrade,
        UnlockBeaches,
        EverythingUnlocked
    }

    void Start()
    {
        Advert.active = false;
        TXT.active = false;

        FInit();
    }

    void Update()
    {

    }

    public int Tap(float x, float y, bool doubleclick)
    {
        // The escape key always clears waiting, even while taps are being ignored.
        if (Input.GetKeyDown("escape"))
        {
            waiting = false;
        }

        if (waiting == true)
        {
            return -1;
        }


        int ret = -1; // return no action
        // A bar queued by the gamepad FUpdate takes priority over the touch position and is
        // cleared once used.
        if (BarToSelect != null)
        {
            ret = (int)BarToSelect;
            BarToSelect = null;
        }
        else
        {
            ret = AssetMgr.CheckButtons(x, y);
        }

        Debug.Log("RET: " + ret);
        // For bar 1 in the SEFREE version, GoogleIAB is initialised and the purchase is requested;
        // ret becomes -1, the no-action code, while the store handles it.
        if (ret == 1 && Interface.Version == Interface.GameVersion.SEFREE)
        {
            string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
            GoogleIAB.init(key);
            GoogleIAB.purchaseProduct(_product);
            ret = -1;
        }

        return ret;
    }

    public void FadeOn()
    {
        screenActive = true;
        waiting = false;
        Advert.active = true;
        TXT.active = true;

        _inUpdate = true;
        InitAssets();
        BecameActive();
    }

    public void FadeOff()
    {
        screenActive = false;
        doPurchase = false;
        _inUpdate = false;
        Advert.active = false;
        TXT.active = false;

        FadeOffAssets();
        BecameInactive();

    }

    public bool Kick()
    {
        if (Input.GetKeyDown("escape"))
        {
            waiting = false;
        }

        // Starting at 0, the first Kick takes it below zero and turns bars 1 and 2 white once;
        // afterwards it stays negative and this block is skipped.
        if (switchToWhiteColor >= 0)
        {
            switchToWhiteColor -= Time.deltaTime;
            if (switchToWhiteColor <= 0)
            {
                AssetMgr.SetBarColour(1, Color.white);
                AssetMgr.SetBarColour(2, Color.white);
            }
        }

        bool ret = FUpdate();
        // Returns true on a fresh gamepad B press or once bar 0 reports being at its target.
        return (ret || AssetMgr.IsBarAtTarget(0));
    }

    //=================================================
    private void InitAssets()
    {
        _inUpdate = true;

        int i = 0;
        //----------------
        // BACK BUTTON
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, -2, -0.4f);
        AssetMgr.SetBarTargetPosition(i, -0.8f, -0.4f);

        AssetMgr.SetFont(i, 1);	// font 0=small,1=med,2=large

        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1); // texture
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetMargin(i, 120.0f);
        AssetMgr.SetBarText(i, Language.Translate("Back"));
        AssetMgr.SetBarWidth(i, 256.0f);
        AssetMgr.Start_Coroutine(i);

        AssetMgr.SetTextOffset(i, 5f);
        AssetMgr.SetBarColour(i, Color.black);


        //-------------------
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, 2, -0.4f);
        AssetMgr.SetBarTargetPosition(i, 0.7f, -0.4f);

        string text = Language.Translate("Upgrade");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            text = "No Connection.";
            AssetMgr.SetFont(i, 2);
        }
        else
        {
            AssetMgr.SetFont(i, 1);	// font 0=small,1=med,2=large
        }
        bool changeOnTap = false;
        float yval = -7;

        // The SE version labels bar 1 Purchased; every other version gets Upgrade.
        if (Interface.Version == Interface.GameVersion.SE)
        {
            text = Language.Translate("Purchased");
        }
        else
        {
            text = Language.Translate("Upgrade");
        }

        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1); // texture
        AssetMgr.SetColour(i, Color.black);
        AssetMgr.SetMargin(i, 30.0f);

        // Bar 1 does not change appearance on tap; its text uses offset -7 and alignment 1.
        AssetMgr.SetChangeOnTap(i, changeOnTap);
        AssetMgr.SetFont(i, 1);
        AssetMgr.SetBarText(i, text);
        AssetMgr.SetBarWidth(i, 300.0f);
        AssetMgr.Start_Coroutine(i);

        AssetMgr.SetTextOffset(i, yval);
        AssetMgr.SetAlignment(i, 1);

        //-------------------
        i++;
        AssetMgr.SetBarActive(i, true);
        AssetMgr.SetBarPosition(i, 2, 0.4f);
        AssetMgr.SetBarTargetPosition(i, 0.54f, 0.4f);

        AssetMgr.SetFont(i, 2);	// font 0=small,1=med,2=large

        AssetMgr.SetRotation(i, Vector3.zero);
        AssetMgr.SetGuiTexture(i, 1); // texture
        AssetMgr.SetColour(i, Color.white);
        AssetMgr.SetMargin(i, 120.0f);
        AssetMgr.SetBarText(i, Language.Translate("Upgrade"));

        AssetMgr.SetBarWidth(i, 256.0f);
        AssetMgr.Start_Coroutine(i);

        AssetMgr.SetTextOffset(i, -6.3f);
        AssetMgr.SetBarColour(i, Color.black);

        AssetMgr.SetBarColour(i, Color.black);
        AssetMgr.SetAlignment(i, 1);
        AssetMgr.SetZ(i, 0.3f);


        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100, 80);
        AssetMgr.SetLogoPosition(-1, 0.35F);
        AssetMgr.SetLogoTargetPosition(-0.4F, 0.35F);
    }

    private void FadeOffAssets()
    {
        _inUpdate = false;
        for (int i = 0; i < 5; i++)
        {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
        }
        AssetMgr.SetLogoTargetPosition(-1, 0.35F);
    }

    /// <summary>
    /// Sets the flag that makes Tap ignore touches.
    /// </summary>
    public void SetWaiting(bool val)
    {
        waiting = val;
    }

    public void SetPurchasedText()
    {
        // The bar text changes only while _inUpdate is set; waiting and buyNow are cleared either
        // way.
        if(_inUpdate)
            AssetMgr.SetBarText(1, Language.Translate("Purchased"));

        waiting = false;
        buyNow = false;

    }

    protected override void FInit()
    {
        // Both buttons start as pressed, so a gamepad press only counts once their stored state
        // has turned false.
        Bars = new List<int>();

        /// Add buttons ( must be done in start method )
        LastButtonState = new Dictionary<GamePadButton, bool>()
		{
			{ GamePadButton.Button_B, true },
			{ GamePadButton.Button_A, true }
		};
    }

    protected override void BecameActive()
    {
        base.BecameActive();

        // Override variables then update
        base.FBeforeUpdate();
        base.FUpdate();
        // Bar 1, the upgrade button, starts selected.
        SelectedBarIndex = 1;

        // Set button textures and indexes
        if (ControllerType == ControllerType.GamePad)
        {
            BarControl script = (BarControl)((GameObject)AssetMgr.BarComponent[0]).GetComponent(typeof(BarControl)) as BarControl;
            script.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);

            // B is shown on the back bar and A on the upgrade bar, matching the BarToSelect values
            // set in FUpdate.
            script = (BarControl)((GameObject)AssetMgr.BarComponent[1]).GetComponent(typeof(BarControl)) as BarControl;
            script.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
        }
    }

    protected override bool FUpdate()
    {
        // Backup data
        base.FBeforeUpdate();

        // Call update
        if (ControllerType == ControllerType.GamePad)
        {
            // Backup button states
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
            && LastButtonState[GamePadButton.Button_B] == false)
            {
                BarToSelect = 0;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A)
            && LastButtonState[GamePadButton.Button_A] == false)
            {
                // A fresh A press queues bar 1, so Tap treats it like tapping the upgrade button.
                BarToSelect = 1;
                femaster.SimulateTap();
            }

            // Return true if button pressed, since menu change
            bool ret = (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B)
            && LastButtonState[GamePadButton.Button_B] == false);

            base.FUpdate();

            // Only a fresh B press is reported back through Kick.
            return ret;
        }
        return false;
    }

    protected override void BecameInactive()
    {
    }
}
