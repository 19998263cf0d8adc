/// <summary>
/// Components of a character.
/// </summary>
public enum ECharacterComponent
{
	/// <summary>The suit (shirt and trunks).</summary>
	E_CC_SUIT,

	/// <summary>Swimming shorts.</summary>
	E_CC_SHORTS,

	/// <summary>Hair colour.</summary>
	E_CC_HAIRCOLOUR,

	/// <summary>Hairstyle.</summary>
	E_CC_HAIR,

	/// <summary>Face.</summary>
	E_CC_FACE,

	/// <summary>Shirt.</summary>
	E_CC_SHIRT
};
