/// <summary>
/// Regions of a wave where players are allowed to be.
/// </summary>
public enum EWaveRegion
{
	/// <summary>The region in front of the curl.</summary>
	E_WR_CLOSING,
	E_WR_CAPL = E_WR_CLOSING,
	E_WAVEREGION_LEFT = E_WR_CLOSING,

	/// <summary>The tube region.</summary>
	E_WR_TUBE,
	E_WR_IL = E_WR_TUBE,
	E_WAVEREGION_MIDDLE_LEFT = E_WR_TUBE,

	/// <summary>The crash region.</summary>
	E_WR_CRASH,
	E_WR_OL = E_WR_CRASH,
	E_WAVEREGION_MIDDLE_RIGHT = E_WR_CRASH,

	/// <summary>The curl region.</summary>
	E_WR_CURL,
	E_WR_CAPR = E_WR_CURL,

	/// <summary>The wall region.</summary>
	E_WR_WALL,

	/// <summary>The falloff region.</summary>
	E_WR_FALLOFF,
	E_WR_FLAT = E_WR_FALLOFF,

	/// <summary>The region is invalid.</summary>
	E_WR_INVALID
};
