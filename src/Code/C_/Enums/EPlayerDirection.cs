/// <summary>
/// Ways that the player can turn.
/// </summary>
public enum EPlayerDirection
{
	E_PD_TOP,
	E_PD_TOP_LEFT,
	E_PD_TOP_RIGHT,

	E_PD_BOTTOM,
	E_PD_BOTTOM_LEFT,
	E_PD_BOTTOM_RIGHT
};
