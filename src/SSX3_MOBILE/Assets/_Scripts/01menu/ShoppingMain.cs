/*
 * Runs the shop's top menu: five screen bars (Back, Next, Surfboards, Outfits and a title) and a
 * logo slide in through AssetControlMgr on FadeOn and slide back out on FadeOff. Tap turns input
 * into a bar index. It uses a touch hit-test, or a selection that FUpdate queued in BarToSelect
 * when a gamepad button went down. Kick polls the gamepad through FUpdate and reports true on a
 * fresh B press or once bar 0 sits at its target.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoppingMain : ControllableMenu
{
    public AssetControlMgr AssetMgr;
    public FEMaster femaster;
    private int currentState;

    public ShoppingMain()
    {
    }

    private void Start()
    {
        // An FEMaster assigned in the inspector is kept. Otherwise an object tagged FEMaster must
        // exist and carry that component, or the lookup throws.
        if (femaster == null)
        {
            GameObject gameObject = GameObject.FindWithTag("FEMaster");
            femaster = gameObject.GetComponent(typeof(FEMaster)) as FEMaster;
        }
        FInit();
    }

    private void Update()
    {
    }

    /// <summary>
    /// A gamepad selection queued by FUpdate takes priority over the touch position and is cleared,
    /// so it is used once. For example, pressing X queues 2, and the next Tap returns 2 whatever x
    /// and y are. Without a queued value the result is whatever CheckButtons reports for x, y.
    /// </summary>
    public int Tap(float x, float y, bool doubleclick)
    {
        int bar = -1;
        if (BarToSelect != null)
        {
            bar = BarToSelect.Value;
            BarToSelect = null;
        }
        else
        {
            bar = AssetMgr.CheckButtons(x, y);
        }
        return bar;
    }

    /// <summary>
    /// Bars are configured before BecameActive, which reads BarControl components from
    /// AssetMgr.BarComponent 0 to 3 when a gamepad is in use.
    /// </summary>
    public void FadeOn()
    {
        InitAssets();
        AssetMgr.SetBackground(4);
        BecameActive();
    }

    public void FadeOff()
    {
        FadeOffAssets();
        BecameInactive();
    }

    public bool Kick()
    {
        bool result = FUpdate();
        return result || AssetMgr.IsBarAtTarget(0);
    }

    /// <summary>
    /// Bar slots are fixed: 0 Back, 1 Next, 2 Surfboards, 3 Outfits, 4 the Surf Shop title. Tap
    /// results, the button mapping in FUpdate and BecameActive, and the five-slot loop in
    /// FadeOffAssets all depend on this order. Each bar gets an off-screen start at x = ±2 and an
    /// on-screen target, e.g. Back goes from −2 to −0.8.
    /// </summary>
    private void InitAssets()
    {
        int indx = 0;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, -2f, -0.4f);
        AssetMgr.SetBarTargetPosition(indx, -0.8f, -0.4f);
        AssetMgr.SetFont(indx, 1);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.white);
        AssetMgr.SetMargin(indx, 120f);
        AssetMgr.SetBarText(indx, Language.Translate("Back"));
        AssetMgr.SetBarWidth(indx, 256f);
        AssetMgr.Start_Coroutine(indx);
        AssetMgr.SetTextOffset(indx, 5f);
        AssetMgr.SetBarColour(indx, Color.black);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 2f, -0.4f);
        AssetMgr.SetBarTargetPosition(indx, 0.7f, -0.4f);
        AssetMgr.SetFont(indx, 1);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.black);
        AssetMgr.SetMargin(indx, 140f);
        AssetMgr.SetBarText(indx, Language.Translate("Next"));
        AssetMgr.SetBarWidth(indx, 256f);
        AssetMgr.Start_Coroutine(indx);
        AssetMgr.SetTextOffset(indx, -4f);
        AssetMgr.SetBarColour(indx, Color.white);
        AssetMgr.SetChangeOnTap(indx, true);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 2f, 0.2f);
        AssetMgr.SetBarTargetPosition(indx, 0.33f, 0.2f);
        AssetMgr.SetFont(indx, 1);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.black);
        AssetMgr.SetMargin(indx, 30f);
        AssetMgr.SetBarText(indx, Language.Translate("Surfboards"));
        AssetMgr.SetBarWidth(indx, 300f);
        AssetMgr.Start_Coroutine(indx);
        AssetMgr.SetTextOffset(indx, -7f);
        AssetMgr.SetChangeOnTap(indx, true);
        AssetMgr.SetAlignment(indx, 1);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 2f, 0.02f);
        AssetMgr.SetBarTargetPosition(indx, 0.33f, 0.02f);
        AssetMgr.SetFont(indx, 1);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.black);
        AssetMgr.SetMargin(indx, 30f);
        AssetMgr.SetBarText(indx, Language.Translate("Outfits"));
        AssetMgr.SetBarWidth(indx, 300f);
        AssetMgr.Start_Coroutine(indx);
        AssetMgr.SetTextOffset(indx, -7f);
        AssetMgr.SetChangeOnTap(indx, true);
        AssetMgr.SetAlignment(indx, 1);
        indx++;
        AssetMgr.SetBarActive(indx, true);
        AssetMgr.SetBarPosition(indx, 2f, 0.4f);
        AssetMgr.SetBarTargetPosition(indx, 0.54f, 0.4f);
        AssetMgr.SetFont(indx, 2);
        AssetMgr.SetRotation(indx, Vector3.zero);
        AssetMgr.SetGuiTexture(indx, 1);
        AssetMgr.SetColour(indx, Color.white);
        AssetMgr.SetMargin(indx, 120f);
        AssetMgr.SetBarText(indx, Language.Translate("Surf Shop"));
        AssetMgr.SetBarWidth(indx, 256f);
        AssetMgr.Start_Coroutine(indx);
        AssetMgr.SetTextOffset(indx, -6.3f);
        AssetMgr.SetBarColour(indx, Color.black);
        AssetMgr.SetAlignment(indx, 1);
        AssetMgr.SetZ(indx, 0.3f);
        indx++;
        // The logo uses the same start/target pattern, x −1 to −0.4; FadeOffAssets sets its target
        // back to −1.
        AssetMgr.SetLogoActive(true);
        AssetMgr.SetLogoSize(100f, 80f);
        AssetMgr.SetLogoPosition(-1f, 0.35f);
        AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
    }

    private void FadeOffAssets()
    {
        // Covers the five slots InitAssets filled, returning each to its start position and
        // stopping its coroutine.
        for (int i = 0; i < 5; i++)
        {
            AssetMgr.UseStartPosition(i);
            AssetMgr.Stop_Coroutine(i);
        }
        AssetMgr.SetLogoTargetPosition(-1f, 0.35f);
    }

    /// <summary>
    /// Every tracked button is marked as already down, so the edge tests in FUpdate (down now and
    /// not down before) cannot fire for a button until LastButtonState records it as up.
    /// </summary>
    protected override void FInit()
    {
        Bars = new List<int>();
        LastButtonState = new Dictionary<GamePadButton, bool>
        {
            {
                GamePadButton.Button_A,
                true
            },
            {
                GamePadButton.Button_B,
                true
            },
            {
                GamePadButton.Button_X,
                true
            },
            {
                GamePadButton.Button_Y,
                true
            }
        };
    }

    protected override void BecameActive()
    {
        Debug.Log("Became Active - " + this);
        base.BecameActive();
        FBeforeUpdate();
        base.FUpdate();
        SelectedBarIndex = 1;
        // Each button icon is drawn on the bar that FUpdate maps it to: B on Back (left side), A
        // on Next, X on Surfboards, Y on Outfits.
        if (ControllerType == ControllerType.GamePad)
        {
            BarControl barControl = AssetMgr.BarComponent[0].GetComponent(typeof(BarControl)) as BarControl;
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_B), Side.Left);
            barControl = (AssetMgr.BarComponent[1].GetComponent(typeof(BarControl)) as BarControl);
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_A), Side.Right);
            barControl = (AssetMgr.BarComponent[2].GetComponent(typeof(BarControl)) as BarControl);
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_X), Side.Right);
            barControl = (AssetMgr.BarComponent[3].GetComponent(typeof(BarControl)) as BarControl);
            barControl.SetControllerButton(GamePadController.Instance.CurrentDevice.GetButtonTexture(GamePadButton.Button_Y), Side.Right);
        }
    }

    /// <summary>
    /// A, B, X and Y each count only on the frame they go from up to down. A press queues its bar
    /// index and asks FEMaster to simulate a tap, so the following Tap returns that index. If
    /// several go down together, the later checks overwrite BarToSelect, so Y beats X, B and A.
    /// </summary>
    protected override bool FUpdate()
    {
        FBeforeUpdate();
        if (ControllerType == ControllerType.GamePad)
        {
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_A) && !LastButtonState[GamePadButton.Button_A])
            {
                BarToSelect = 1;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B])
            {
                BarToSelect = 0;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_X) && !LastButtonState[GamePadButton.Button_X])
            {
                BarToSelect = 2;
                femaster.SimulateTap();
            }
            if (GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_Y) && !LastButtonState[GamePadButton.Button_Y])
            {
                BarToSelect = 3;
                femaster.SimulateTap();
            }
            // B is tested before base.FUpdate runs, so it reads the same LastButtonState as the
            // checks above; true flows out through Kick.
            bool result = GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_B) && !LastButtonState[GamePadButton.Button_B];
            base.FUpdate();
            return result;
        }
        return false;
    }

    protected override void BecameInactive()
    {
    }
}
