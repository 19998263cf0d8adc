/// <summary>
/// Sides of the player.
/// </summary>
public enum Side
{
	/// <summary>Left.</summary>
	Left,

	/// <summary>Right.</summary>
	Right
}
