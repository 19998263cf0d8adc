/// <summary>
/// Wave states.
/// </summary>
public enum WaveState
{
	/// <summary>Inactive.</summary>
	Inactive,
	Nothing = Inactive,

	/// <summary>Approaching.</summary>
	Approaching,

	/// <summary>Steepening.</summary>
	Steepening,

	/// <summary>Breaking.</summary>
	Breaking,

	/// <summary>Spreading.</summary>
	Spreading,

	/// <summary>Shrinking.</summary>
	Shrinking
}
