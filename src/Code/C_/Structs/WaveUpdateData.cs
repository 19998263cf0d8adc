using UnityEngine;

/// <summary>
/// Struct containing the data for updating a wave.
/// </summary>
internal struct WaveUpdateData
{
    /// <summary>
    /// The wave position.
    /// </summary>
    public Vector3 wavePosition;

    /// <summary>
    /// Current closing width of the wave.
    /// </summary>
    public float currentClosingWidth;

    /// <summary>
    /// Current tube width of the wave.
    /// </summary>
    public float currentTubeWidth;

    /// <summary>
    /// Current crash width of the wave.
    /// </summary>
    public float currentCrashWidth;

    /// <summary>
    /// Current curl width of the wave.
    /// </summary>
    public float currentCurlWidth;

    /// <summary>
    /// Current wall width of the wave.
    /// </summary>
    public float currentWallWidth;

    /// <summary>
    /// Current falloff width of the wave.
    /// </summary>
    public float currentFalloffWidth;

    /// <summary>
    /// Current closing shrink of the wave.
    /// </summary>
    public float currentClosingShrink;

    /// <summary>
    /// Angle of the wave.
    /// </summary>
    public float currentAngle;

    /// <summary>
    /// Equal to 1/sin(currentAngle)
    /// </summary>
    public float invSinCurrentAngle;

    /// <summary>
    /// The wave height.
    /// </summary>
    public float waveHeight;

    /// <summary>
    /// The wave state.
    /// </summary>
    public WaveState state;
}
