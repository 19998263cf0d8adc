/// <summary>
/// Dictates behaviour when event handler receives an event and no listener exists.
/// Throw error or do nothing.
/// </summary>
public enum MessengerMode {
	/// <summary>Throw no exceptions.</summary>
	DONT_REQUIRE_LISTENER,

	/// <summary>Throw an exception if no listeners exist.</summary>
	REQUIRE_LISTENER
};
