/// <summary>
/// Slider states.
/// </summary>
public enum SliderState
{
	/// <summary>Slider not being pushed.</summary>
	Inactive,
	
	/// <summary>Slider is in drag mode.</summary>
	Dragmode,
	
	/// <summary>Slider has been released.</summary>
	Released
}
