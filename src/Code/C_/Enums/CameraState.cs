/// <summary>
/// Camera states.
/// </summary>
public enum CameraState
{
    /// <summary>Camera tracks player.</summary>
    TrackPlayer,
    /// <summary>Compose shot for surfing on a wave.</summary>
    OnWave,
    /// <summary>Compose shot for surfing while in the tube.</summary>
    InTube,
    /// <summary>Camera fixed and tracks player on the beach.</summary>
    Beach,
    /// <summary>First person shot.</summary>
    FirstPerson,
    /// <summary>Third person shot.</summary>
    ThirdPerson,
    /// <summary>Show shot that moves around the player if they turn and tilts up and down.</summary>
    Floater,
	/// <summary>Tutorial.</summary>
	Tutorial
};
