/// <summary>
/// Types of behaviour the animation can have.
/// </summary>
public enum EAnimationType
{
	/// <summary>Animation only plays once.</summary>
	E_AT_ONCE,

	/// <summary>Animation restarts when finished.</summary>
	E_AT_LOOP,
	
	/// <summary>Even frames are in order, odd frames are in reverse.</summary>
	E_AT_PING_PONG
};
