/// <summary>
/// Bars of the controls menu.
/// </summary>
public enum EM_Control
{
	/// <summary>Back.</summary>
	BACK
}
