/*
 * Holds one persistent list of gamepad device adapters and decides which one the game reads. Awake
 * keeps the first instance alive across scene loads and builds the device list, whose constructors
 * may start native controller services. After that, Instance returns this object. CurrentDevice
 * lazily picks the first device that reports a connection, SetCurrentDevice overrides that choice,
 * and OnDestroy tells the selected device to release its resources. With DebugActive set, Update
 * writes each connected device's pressed buttons, axis values and joystick names to the attached
 * GUIText every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Abstracts the gamepad access on the game.
/// </summary>
public class GamePadController : MonoBehaviour {
    private static GamePadController instance;
    private List<GamePadDevice> devices;
    private GamePadDevice currentDevice = null;

	/// <summary>
	/// When true, Update redraws the debug text every frame, and DebugText is appended after the
	/// device readout.
	/// </summary>
	public bool DebugActive = false;
	public string DebugText;

	#region Singleton
    /// <summary>
    /// Throws until some instance has run Awake, so callers in other Awake methods depend on script
    /// execution order.
    /// </summary>
    public static GamePadController Instance {
        get {
            if (instance == null)
                throw new NullReferenceException("Add this script to a game object before using it!");

            return instance;
        }
    }
	#endregion

	/// <summary>
	/// Gets the current device.
	/// </summary>
	/// <value>The current device.</value>
    public GamePadDevice CurrentDevice {
        // If no device is selected, this picks the first connected one in list order. When none is
        // connected it stays null, and the search runs again on the next read.
        get {
            if (currentDevice == null) 
                currentDevice = GetFirstAvailableDevice();
            
            return currentDevice;
        }
    }

    private void Awake() {
        // A later copy, such as one in a reloaded scene, destroys its own game object, so only the
        // first instance and its device list survive.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this; 
        DontDestroyOnLoad(gameObject);

        // list of supported devices
        devices = new List<GamePadDevice>() { 
            new NvidiaShieldDevice(), 
            new MOGAPocketDevice(), 
			new SamsungGamePadDevice()
        };

        // Disables screen sleep for the whole app, not only while a gamepad is in use.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        var debugSb = new System.Text.StringBuilder();

        debugSb.AppendLine("Connected controllers: ");
        foreach (string a in Input.GetJoystickNames()) {
            debugSb.AppendLine(a);
        }

        Debug.Log(debugSb.ToString());
    }

    private void Update() {
        if (this.DebugActive) {
            ShowDebugLayer();
        }
    }

    private void ShowDebugLayer() {
        // Each connected device overwrites the same guiText, so with several connected, the last
        // one in list order is the one shown.
        foreach (GamePadDevice a in this.devices) {
            if (a.IsGamePadConnected()) {
                var debugText = new System.Text.StringBuilder();
                // The blank lines push the readout below the first seven lines of the text.
                debugText.AppendLine(string.Empty);
                debugText.AppendLine(string.Empty);
                debugText.AppendLine(string.Empty);
                debugText.AppendLine(string.Empty);
                debugText.AppendLine(string.Empty);
                debugText.AppendLine(string.Empty);
                debugText.AppendLine(string.Empty);

                if (a.IsButtonDown(GamePadButton.Button_A)) debugText.Append(GamePadButton.Button_A + "\n");
                if (a.IsButtonDown(GamePadButton.Button_B)) debugText.Append(GamePadButton.Button_B + "\n");
                if (a.IsButtonDown(GamePadButton.Button_Y)) debugText.Append(GamePadButton.Button_Y + "\n");
                if (a.IsButtonDown(GamePadButton.Button_X)) debugText.Append(GamePadButton.Button_X + "\n");
                if (a.IsButtonDown(GamePadButton.Button_DDown)) debugText.Append(GamePadButton.Button_DDown + "\n");
                if (a.IsButtonDown(GamePadButton.Button_DLeft)) debugText.Append(GamePadButton.Button_DLeft + "\n");
                if (a.IsButtonDown(GamePadButton.Button_DRight)) debugText.Append(GamePadButton.Button_DRight + "\n");
                if (a.IsButtonDown(GamePadButton.Button_DUp)) debugText.Append(GamePadButton.Button_DUp + "\n");
                if (a.IsButtonDown(GamePadButton.Button_LeftStick)) debugText.Append(GamePadButton.Button_LeftStick + "\n");
                if (a.IsButtonDown(GamePadButton.Button_RightStick)) debugText.Append(GamePadButton.Button_RightStick + "\n");
                if (a.IsButtonDown(GamePadButton.Button_Start)) debugText.Append(GamePadButton.Button_Start + "\n");
                if (a.IsButtonDown(GamePadButton.Button_Select)) debugText.Append(GamePadButton.Button_Select + "\n");
                if (a.IsButtonDown(GamePadButton.Button_RightUpShoulder)) debugText.Append(GamePadButton.Button_RightUpShoulder + "\n");
                if (a.IsButtonDown(GamePadButton.Button_LeftUpShoulder)) debugText.Append(GamePadButton.Button_LeftUpShoulder + "\n");

                debugText.AppendLine("Connected controllers: ");
                foreach (string x in Input.GetJoystickNames()) {
                    debugText.AppendLine(x);
                }

                // Axis values print as a Vector2, and the single-axis triggers of the two device
                // types here show y as 0.
                Vector2 aVal = a.GetAxisValue(GamePadAxis.Axis_RightStick);
                debugText.Append("Right:" + aVal + "\n");

                aVal = a.GetAxisValue(GamePadAxis.Axis_LeftStick);
                debugText.Append("Left:" + aVal + "\n");

                aVal = a.GetAxisValue(GamePadAxis.Axis_L2);
                debugText.Append("L2:" + aVal + "\n");

                aVal = a.GetAxisValue(GamePadAxis.Axis_R2);
                debugText.Append("R2:" + aVal + "\n");

                var debugMessage = a.GetDeviceId() + "\n" + debugText.ToString() + DebugText;
                guiText.text = debugMessage;
                guiText.material.color = Color.red;
            }
        }
    }

    public void SetCurrentDevice(GamePadDevice device) {
        // Null is accepted and clears the selection, so the next CurrentDevice read picks the
        // first connected device again. Any other value must be in the device list.
        if (device != null && !devices.Contains(device))
            throw new ArgumentException("Device is not available");

        currentDevice = device;
    }

    public IEnumerable<GamePadDevice> GetDevices() {
        return devices;
    }

    public IEnumerable<GamePadDevice> GetAvailableDevices() {
        // Deferred query: connection state is checked each time the result is enumerated, not when
        // this method is called.
        return devices.Where(g => g.IsGamePadConnected());
    }

    public GamePadDevice GetFirstAvailableDevice() {
        return devices.FirstOrDefault(g => g.IsGamePadConnected());
    }

    public bool AnyDeviceAvailable() {
        return devices.Any(g => g.IsGamePadConnected());
    }

    void OnDestroy() {
        // Only the selected device is shut down. A duplicate destroyed in Awake has none selected,
        // so this does nothing there.
        if (currentDevice != null)
            currentDevice.OnDestroy();
    }
}
