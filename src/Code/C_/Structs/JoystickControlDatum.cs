using UnityEngine;

/// <summary>
/// Datum for the joystick control history
/// </summary>
public struct JoystickControlDatum 
{
	/// <summary>
	/// The position.
	/// </summary>
	public Vector2 position;
	
	/// <summary>
	/// The time.
	/// </summary>
	public float time;
}
