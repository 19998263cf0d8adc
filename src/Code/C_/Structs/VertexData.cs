using UnityEngine;

/// <summary>
///	Data for a vertex
/// </summary>
public struct VertexData
{
	/// <summary>
	/// The position.
	/// </summary>
	public Vector3 position;

	/// <summary>
	/// Colour.
	/// </summary>
	public Color colour;
}
