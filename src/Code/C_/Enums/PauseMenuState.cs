/// <summary>
/// New pause menu states.
/// </summary>
internal enum PauseMenuState
{
	/// <summary>Inactive.</summary>
	Inactive,

	/// <summary>Base pause menu.</summary>
	PauseMenu,

	/// <summary>Ask to quit.</summary>
	QuitMenu,

	/// <summary>Retry menu.</summary>
	RetryMenu,

    /// <summary>Tricks menu.</summary>
    TricksMenu
}
