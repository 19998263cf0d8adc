/// <summary>
/// Wave particle states.
/// </summary>
public enum WaveParticleState
{
	/// <summary>Inactive.</summary>
	Inactive,

	/// <summary>Breaking particles.</summary>
	Breaking,

	/// <summary>Crash particle.</summary>
	Crashing
}
