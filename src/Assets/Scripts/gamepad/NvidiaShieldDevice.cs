/*
 * Adapts an NVIDIA SHIELD controller using only Unity's Input class, with no native plugin.
 * Buttons map to Unity joystick key codes and axes map to named input axes. Connection is detected
 * by matching the names Unity reports for attached joysticks, so there is no setup or teardown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NvidiaShieldDevice : GamePadDevice {    
    /// <summary>
    /// Declared here with string values because Input.GetAxis takes axis names rather than numeric
    /// codes, and this class's methods read this field.
    /// </summary>
    protected Dictionary<GamePadAxis, List<string>> AxisMapping;

    public NvidiaShieldDevice() {
        ButtonMapping = new Dictionary<GamePadButton, int>() {
            { GamePadButton.Button_A, (int)KeyCode.JoystickButton0 },
            { GamePadButton.Button_B, (int)KeyCode.JoystickButton1 },
            { GamePadButton.Button_X, (int)KeyCode.JoystickButton3 },
            { GamePadButton.Button_Y, (int)KeyCode.JoystickButton4 },
            { GamePadButton.Button_RightUpShoulder, (int)KeyCode.JoystickButton7 },
            { GamePadButton.Button_LeftUpShoulder, (int)KeyCode.JoystickButton6 },
        };

        // Mapping between axis and pair of input managers
        // The pair represents X, Y. 
        AxisMapping = new Dictionary<GamePadAxis, List<string>>() {
            { GamePadAxis.Axis_LeftStick, new List<string> { "Joy1 Axis 1", "Joy1 Axis 2" } },
            { GamePadAxis.Axis_RightStick, new List<string> { "Joy1 Axis 3", "Joy1 Axis 4" } },
            { GamePadAxis.Axis_L2, new List<string> { "Joy1 Axis 7" } },
            { GamePadAxis.Axis_R2, new List<string> { "Joy1 Axis 8" } },
        };

        ResourceTextureMapping = new Dictionary<GamePadButton, string>() {
            { GamePadButton.Button_A, "GamePad/Shield/A" },
            { GamePadButton.Button_B, "GamePad/Shield/B" },
            { GamePadButton.Button_X, "GamePad/Shield/X" },
            { GamePadButton.Button_Y, "GamePad/Shield/Y" },
            { GamePadButton.Special_Controller_0, "GamePad/Shield/shield_gamepad" }
        };
    }

    public override Vector2 GetAxisValue(GamePadAxis axis) {
        if (!AxisMapping.ContainsKey(axis))
            return Vector2.zero;

        var axes = AxisMapping[axis];
        var axVal = new List<float>();
        var result = Vector2.zero;

        for (int i = 0; i < axes.Count; i++)
            axVal.Add(Input.GetAxis(axes[i]));        

        // Example: axes 1 and 2 at 0.4 and 0.9 give (0.4, -0.9), while a trigger axis alone fills
        // x and leaves y at 0.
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

        return Input.GetKey((KeyCode)ButtonMapping[button]);
    }

    public override bool IsButtonUp(GamePadButton button) {
        if (!ButtonMapping.ContainsKey(button))
            return false;

        // This is not an edge event: it is true on every frame the key is not held, unlike
        // Input.GetKeyUp.
        return !Input.GetKey((KeyCode)ButtonMapping[button]);
    }
    
    public override Texture GetButtonTexture(GamePadButton button) {
        if (!ResourceTextureMapping.ContainsKey(button))
            return null;

        return Resources.Load(ResourceTextureMapping[button]) as Texture;
    }

    public override bool IsGamePadConnected() {
        // Names are lowercased before matching, so case differences in the reported name are
        // ignored.
        return Input.GetJoystickNames().Any(name => name.ToLower().Contains("nvidia corporation nvidia controller v01") || name.ToLower().Contains("nvidia corporation nvidia controller")); 
    }

    public override String GetDeviceId() {
        return "NVIDIA SHIELD";
    }

    public override int GetDeviceInfo(int state) {
        // No device info is available, so every state returns -1.
        return -1;
    }

    public override void OnDestroy() {
        
    }
}
