/*
 * Adapts a gamepad, recognised by its joystick name, to the GamePadDevice base class by turning
 * abstract buttons and sticks into Unity legacy Input queries. The constructor fills three lookup
 * tables: buttons to joystick KeyCodes, sticks to pairs of Input Manager axis names, and buttons
 * to Resources texture paths. Each query method looks its argument up in one table and returns a
 * neutral value (false, zero or null) when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SamsungGamePadDevice : GamePadDevice {
    
    protected Dictionary<GamePadAxis, List<string>> AxisMapping;	

	public SamsungGamePadDevice() {
		// KeyCodes are stored as ints and cast back to KeyCode when queried.
		ButtonMapping = new Dictionary<GamePadButton, int>() {
			{ GamePadButton.Button_A, (int)KeyCode.JoystickButton0 },
			{ GamePadButton.Button_B, (int)KeyCode.JoystickButton1 },
			{ GamePadButton.Button_X, (int)KeyCode.JoystickButton3 },
			{ GamePadButton.Button_Y, (int)KeyCode.JoystickButton4 },
            { GamePadButton.Button_Start, (int)KeyCode.JoystickButton11 },
            { GamePadButton.Button_RightUpShoulder, (int)KeyCode.JoystickButton7 },
			{ GamePadButton.Button_LeftUpShoulder, (int)KeyCode.JoystickButton6 }
		};

		// Mapping between axis and pair of input managers
		// The pair represents X, Y. 
        AxisMapping = new Dictionary<GamePadAxis, List<string>>() {
			{ GamePadAxis.Axis_LeftStick, new List<string> { "Horizontal", "Vertical" } },
            { GamePadAxis.Axis_RightStick, new List<string> { "Horizontal2", "Vertical2" } }
		};

        ResourceTextureMapping = new Dictionary<GamePadButton, string>() {
			{ GamePadButton.Button_A, "GamePad/Samsung/A" },
			{ GamePadButton.Button_B, "GamePad/Samsung/B" },
			{ GamePadButton.Button_X, "GamePad/Samsung/X" },
			{ GamePadButton.Button_Y, "GamePad/Samsung/Y" },
			{ GamePadButton.Special_Controller_0, "GamePad/Samsung/samsung_gamepad" }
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

		// A single axis name fills only x, and two names fill x then y. Any further names are read
		// but ignored, and an empty list leaves the zero vector.
		if (axVal.Count == 1)
			result.x = axVal[0];
		else if (axVal.Count > 1) {
			result.x = axVal[0];
			result.y = axVal[1];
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

		// This is the negation of GetKey, so it is true every frame the key is not held, not only
		// on release.
		return !Input.GetKey((KeyCode)ButtonMapping[button]);
	}
	
	public override Texture GetButtonTexture(GamePadButton button) {
		if (!ResourceTextureMapping.ContainsKey(button))
			return null;

		// A missing resource, or one that is not a Texture, yields null, as an unmapped button
		// does.
		return Resources.Load(ResourceTextureMapping[button]) as Texture;
	}

	public override bool IsGamePadConnected() {
        // Lowercasing makes the substring match case-insensitive against every connected joystick
        // name.
        return Input.GetJoystickNames().Any(name => name.ToLower().Contains("broadcom") || name.ToLower().Contains("samsung"));
	}

	public override String GetDeviceId() {
		return "Samsung S Console";
	}

    public override int GetDeviceInfo(int state) {
        return -1;
    }

    public override void OnDestroy() {
       
    }
}
