/// <summary>
/// Axes of the game pad.
/// </summary>
public enum GamePadAxis
{
	/// <summary>Left stick.</summary>
	Axis_LeftStick,

	/// <summary>Right stick.</summary>
	Axis_RightStick,
	
	/// <summary>The left trigger (l2)</summary>
	Axis_L2,

	/// <summary>The right trigger (R2)</summary>
	Axis_R2
}
