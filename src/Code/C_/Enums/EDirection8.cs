/// <summary>
/// Directions on the compass
/// </summary>
public enum EDirection8
{
	/// <summary>North</summary>
	E_D8_UP,

	/// <summary>South</summary>
	E_D8_DOWN,

	/// <summary>West</summary>
	E_D8_LEFT,

	/// <summary>East.</summary>
	E_D8_RIGHT,

	/// <summary>North West</summary>
	E_D8_UP_LEFT,

	/// <summary>North East</summary>
	E_D8_UP_RIGHT,

	/// <summary>South West</summary>
	E_D8_DOWN_LEFT,

	/// <summary>South East</summary>
	E_D8_DOWN_RIGHT,

	/// <summary>The number of directions</summary>
	E_D8_COUNT
};
