/// <summary>
/// Shake states.
/// </summary>
public enum ShakeState
{
	/// <summary>Shake amount rising.</summary>
	FadeIn,

	/// <summary>Shaking at full amplitude.</summary>
	Shaking,

	/// <summary>Shake amount falling.</summary>
	FadeOut,

	/// <summary>No shake.</summary>
	Inactive
}
