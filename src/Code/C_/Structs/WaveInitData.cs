using UnityEngine;

/// <summary>
/// Data with which to initialse a wave.
/// </summary>
public struct WaveInitData
{
    /// <summary>
    /// Position on the wave.
    /// </summary>
    public Vector3 wavePosition;

    /// <summary>
    /// The closing width of the wave.
    /// </summary>
    public float currentClosingWidth;

    /// <summary>
    /// The tube width of the wave.
    /// </summary>
    public float currentTubeWidth;

    /// <summary>
    /// The crash width of the wave.
    /// </summary>
    public float currentCrashWidth;

    /// <summary>
    /// The curl width of the wave.
    /// </summary>
    public float currentCurlWidth;

    /// <summary>
    /// The wall width of the wave.
    /// </summary>
    public float currentWallWidth;

    /// <summary>
    /// The falloff width of the wave.
    /// </summary>
    public float currentFalloffWidth;

    /// <summary>
    /// The current closing shrink width.
    /// </summary>
    public float currentClosingShrink;

    /// <summary>
    /// The angle of the wave.
    /// </summary>
    public float currentAngle;

    /// <summary>
    /// Equal to 1/sin(b), where b is the current angle.
    /// </summary>
    public float invSinCurrentAngle;

    /// <summary>
    /// Wave height.
    /// </summary>
    public float waveHeight;

		/// <summary>
		/// The break angle.
		/// </summary>
		public float breakAngle;
		
		/// <summary>
		/// The inv sin break angle.
		/// </summary>
		public float invSinBreakAngle;
		
		/// <summary>
		/// The end angle.
		/// </summary>
		public float endAngle;

    /// <summary>
    /// The default wave colour.
    /// </summary>
    public Color defaultColour;

    /// <summary>
    /// The wave shadow colour.
    /// </summary>
    public Color shadowColour;

    /// <summary>
    /// Colour of whitewater foam.
    /// </summary>
    public Color foamColour;

    /// <summary>
    /// Current state of the wave.
    /// </summary>
    public WaveState state;
}
