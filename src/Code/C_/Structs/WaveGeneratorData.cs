using UnityEngine;

/// <summary>
/// Data for generating a wave.
/// </summary>
public struct WaveGeneratorData
{
    /// <summary>
    /// Normal of the beach.
    /// </summary>
    public Vector3 beachNormal;

    /// <summary>
    /// How far the wave falls over.
    /// </summary>
    public float falloffDistance;

    /// <summary>
    /// Minimum distance to wave.
    /// </summary>
    public float minDistanceOffset;

    /// <summary>
    /// Amplitude of the first wave mode.
    /// </summary>
    public float amplitude1;

    /// <summary>
    /// Frequency of the first wave mode.
    /// </summary>
    public float frequency1;

    /// <summary>
    /// Wave length of the first wave mode.
    /// </summary>
    public float waveLength1;

    /// <summary>
    /// Wave Vector for the first wave mode.
    /// </summary>
    public Vector2 waveVector1;

    /// <summary>
    /// Amplitude of the second wave mode.
    /// </summary>
    public float amplitude2;

    /// <summary>
    /// Frequency of the second wave mode.
    /// </summary>
    public float frequency2;

    /// <summary>
    /// Wave length of the second wave mode.
    /// </summary>
    public float waveLength2;

    /// <summary>
    /// Wave Vector for the second wave mode.
    /// </summary>
    public Vector2 waveVector2;

    /// <summary>
    /// Amplitude of the third wave mode.
    /// </summary>
    public float amplitude3;

    /// <summary>
    /// Frequency of the third wave mode.
    /// </summary>
    public float frequency3;

    /// <summary>
    /// Wave length of the third wave mode.
    /// </summary>
    public float waveLength3;

    /// <summary>
    /// Wave Vector for the third wave mode.
    /// </summary>
    public Vector2 waveVector3;

    /// <summary>
    /// Amplitude of the fourth wave mode.
    /// </summary>
    public float amplitude4;

    /// <summary>
    /// Frequency of the fourth wave mode.
    /// </summary>
    public float frequency4;

    /// <summary>
    /// Wave length of the fourth wave mode.
    /// </summary>
    public float waveLength4;

    /// <summary>
    /// Wave Vector for the fourth wave mode.
    /// </summary>
    public Vector2 waveVector4;
}
