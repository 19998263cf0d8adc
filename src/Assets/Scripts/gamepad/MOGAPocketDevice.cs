/*
 * Adapts a MOGA controller, reached through a Moga_Controller wrapper around the Android activity,
 * to the GamePadDevice interface. The constructor fills the button, axis and texture tables, then
 * creates, initialises and resumes the controller. Each query looks up the requested button or
 * axis in its table and passes the numeric code to the wrapper, and OnDestroy calls onExit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MOGAPocketDevice : GamePadDevice {
    private Moga_Controller sMogaController;

    public MOGAPocketDevice() {
        // Buttons without an entry here, such as the d-pad and stick clicks, report neither down
        // nor up.
        ButtonMapping = new Dictionary<GamePadButton, int>() {
            { GamePadButton.Button_A, 96 },
            { GamePadButton.Button_B, 97 },
            { GamePadButton.Button_X, 99 },
            { GamePadButton.Button_Y, 100 },
            { GamePadButton.Button_Start, 108 },
            { GamePadButton.Button_Select, 109 },
            { GamePadButton.Button_RightUpShoulder, 103 },
            { GamePadButton.Button_LeftUpShoulder, 102 }
        };

        // Mapping between axis and pair of input managers
        // The pair represents X, Y. 
        AxisMapping = new Dictionary<GamePadAxis, List<int>>() {
            { GamePadAxis.Axis_LeftStick, new List<int> { 0, 1 } },
            { GamePadAxis.Axis_RightStick, new List<int> { 11, 14 } },
            { GamePadAxis.Axis_L2, new List<int> { 17 } },
            { GamePadAxis.Axis_R2, new List<int> { 18 } }
        };

        ResourceTextureMapping = new Dictionary<GamePadButton, string>() {
            { GamePadButton.Button_A, "GamePad/Moga/button_a" },
            { GamePadButton.Button_B, "GamePad/Moga/button_b" },
            { GamePadButton.Button_X, "GamePad/Moga/button_x" },
            { GamePadButton.Button_Y, "GamePad/Moga/button_y" },
            { GamePadButton.Special_Controller_0, "GamePad/Moga/controller" }
        };

        // The wrapper needs the current Android activity, which is fetched from UnityPlayer's
        // static currentActivity field.
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        var _mogaControllerInstance = Moga_Controller.getInstance(_activity);
        sMogaController = new Moga_Controller(_activity, _mogaControllerInstance);

        sMogaController.init();

        if (sMogaController != null)
            sMogaController.onResume();
    }

    public override Vector2 GetAxisValue(GamePadAxis axis) {
        if (!AxisMapping.ContainsKey(axis))
            return Vector2.zero;

        var axes = AxisMapping[axis];
        var axVal = new List<float>();
        var result = Vector2.zero;

        // Each listed code is read in order, and the second value is negated for y. For example,
        // left-stick values 0.3 and 0.6 give (0.3, -0.6), while a one-code trigger fills only x.
        for (int i = 0; i < axes.Count; i++)
            axVal.Add(sMogaController.getAxisValue(axes[i]));        

        if (axVal.Count == 1)
            result.x = axVal[0];
        else if (axVal.Count > 1) {
            result.x = axVal[0];
            result.y = -axVal[1];
        }

        return result;
    }

    public override bool IsButtonDown(GamePadButton button) {
        if (!ButtonMapping.ContainsKey(button))
            return false;

        // Down and up test for two distinct return codes, 0 and 1, so any other code makes both
        // false.
        return sMogaController.getKeyCode(ButtonMapping[button]) == 0;
    }

    public override bool IsButtonUp(GamePadButton button) {
        if (!ButtonMapping.ContainsKey(button))
            return false;

        return sMogaController.getKeyCode(ButtonMapping[button]) == 1;
    }

    /// <summary>
    /// An unmapped button, a missing resource or a non-texture asset all yield null.
    /// </summary>
    public override Texture GetButtonTexture(GamePadButton button) {
        if (!ResourceTextureMapping.ContainsKey(button))
            return null;

        return Resources.Load(ResourceTextureMapping[button]) as Texture;
    }

    public override bool IsGamePadConnected() {
        // Connection is reported only when state query 1 returns 1.
        return sMogaController.getState(1) == 1;
    }

    public override String GetDeviceId() {
        return "MOGA Pocket";
    }

    public override int GetDeviceInfo(int state) {
        return sMogaController.getInfo(state);
    }

    public override void OnDestroy() {
        if (sMogaController != null)
            sMogaController.onExit();
    }
}
