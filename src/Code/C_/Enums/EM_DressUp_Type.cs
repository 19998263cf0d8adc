/// <summary>
/// Clothing types of the dress up screen.
/// </summary>
public enum EM_DressUp_Type
{
	/// <summary>Tops (bikinis for the female rider).</summary>
	TOP,

	/// <summary>Wetsuits.</summary>
	SUIT,

	/// <summary>Shorts.</summary>
	SHORTS
}
