/// <summary>
/// States that the player can be in.
/// Used by the controller and physics to determine player actions.
/// </summary>
public enum EPlayerState
{
    /// <summary>Default state.</summary>
    E_PS_DEFAULT,

    /// <summary>On the shore.</summary>
    E_PS_ON_SHORE,

    /// <summary>On the boat.</summary>
    E_PS_ON_BOAT,

    /// <summary>Entering the water.</summary>
    E_PS_ENTER_WATER,

    /// <summary>Transition from the boat to the water.</summary>
    E_PS_BOAT_TO_WATER,

    /// <summary>In the wate..</summary>
    E_PS_IN_WATER,

    /// <summary>Mounting the board.</summary>
    E_PS_MOUNT_BOARD,

    /// <summary>Sitting on the board.</summary>
    E_PS_SIT,

    /// <summary>Sitting and turning on the board.</summary>
    E_PS_SIT_TURN,

    /// <summary>Transition from sitting to lying.</summary>
    E_PS_SIT_TO_LIE,

    /// <summary>Diving in the water.</summary>
    E_PS_DIVE,

    /// <summary>Paddling on the board.</summary>
    E_PS_PADDLE,
    
    /// <summary>Standing on the board.</summary>
    E_PS_STANDING,

    /// <summary>Surfing on the wave.</summary>
    E_PS_SURFING,

    /// <summary>Entering the tube.</summary>
    E_PS_ENTER_TUBE,

    /// <summary>In the tube.</summary>
    E_PS_IN_TUBE,

    /// <summary>Surfing in tube.</summary>
    E_PS_SURFING_IN_TUBE,

    /// <summary>Riding the top of the tube.</summary>
    E_PS_SURFING_ON_TUBE,

    /// <summary>Dropping off the wave.</summary>
    E_PS_DROP,

    /// <summary>Ending the surf.</summary>
    E_PS_END_SURFING,

    /// <summary>Lying on the board.</summary>
    E_PS_LIE_DOWN,

    /// <summary>Falling in the air.</summary>
    E_PS_FALLING,

    /// <summary>Going over the falls.</summary>
    E_PS_OVER_THE_FALLS,

    /// <summary>Hitting the water after an aerial.</summary>
    E_PS_SPLASH_DOWN,

    /// <summary>Getting up and resurfacing after a bail.</summary>
    E_PS_RESURFACE,

    /// <summary>Surfing on a floater.</summary>
    E_PS_FLOATER,

    /// <summary>Doing an aerial (also used for falls)</summary>
    E_PS_AERIAL,

    /// <summary>Trick on the way down.</summary>
    E_PS_SNAPBACK,

    /// <summary>Doing a trick on a floater</summary>
    E_PS_FLOATER_TRICK,

    /// <summary>Other tricks</summary>
    E_PS_TRICK
};
