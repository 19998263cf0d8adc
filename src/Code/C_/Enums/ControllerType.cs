/// <summary>
/// What kind of controller the player is using
/// </summary>
public enum ControllerType
{
	/// <summary>Use touch.</summary>
	Touch,

	/// <summary>Use the accelerometer.</summary>
	Accelerometer,

	/// <summary>Use a game pad</summary>
	GamePad
}
