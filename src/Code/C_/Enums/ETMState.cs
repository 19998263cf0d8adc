/// <summary>
/// States that total matter can be in
/// </summary>
internal enum ETMState
{
	/// <summary>Doing nothing</summary>
	E_TM_INACTIVE,

	/// <summary>Fading in</summary>
	E_TM_FADE_IN,

	/// <summary>Active</summary>
	E_TM_ACTIVE,

	/// <summary>Fading out</summary>
	E_TM_FADE_OUT,

	/// <summary>Freezing in</summary>
	E_TM_FREEZE_IN,

	/// <summary>Frozen</summary>
	E_TM_FREEZE_ACTIVE,

	/// <summary>Freezing out</summary>
	E_TM_FREEZE_OUT,

	/// <summary>Pausing</summary>
	E_TM_PAUSING,

	/// <summary>Paused</summary>
	E_TM_PAUSED,

	/// <summary>Unpausing</summary>
	E_TM_UNPAUSING
};
