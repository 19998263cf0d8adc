using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A kind of game pad: maps the game's buttons and axes to the device's own, and tells whether one is connected.
/// </summary>
public abstract class GamePadDevice {
    protected Dictionary<GamePadButton, int> ButtonMapping;
    protected Dictionary<GamePadAxis, List<int>> AxisMapping;
    protected Dictionary<GamePadButton, string> ResourceTextureMapping;

    public abstract Vector2 GetAxisValue(GamePadAxis axis);

    public abstract bool IsButtonDown(GamePadButton button);

    public abstract bool IsButtonUp(GamePadButton button);

    public abstract Texture GetButtonTexture(GamePadButton button);

    public abstract bool IsGamePadConnected();

    public abstract String GetDeviceId();

    public abstract int GetDeviceInfo(int state);

    public abstract void OnDestroy();
}
