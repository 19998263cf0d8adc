/// <summary>
/// Pause menu states.
/// </summary>
internal enum PauseMenuStateOld
{
	/// <summary>Inactive.</summary>
	Inactive,

	/// <summary>Wait for drag.</summary>
	Dragmode,

	/// <summary>Released.</summary>
	Released,

	/// <summary>Pausing.</summary>
	Pausing,

	/// <summary>Paused.</summary>
	Paused,

	/// <summary>Quitting.</summary>
	Quiting
}
