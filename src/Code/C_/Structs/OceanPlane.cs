using UnityEngine;

/// <summary>
/// The ocean surface under a point: its position and normal
/// </summary>
public struct OceanPlane
{
	/// <summary>
	/// The position on the surface.
	/// </summary>
	public Vector3 position;

	/// <summary>
	/// The surface normal.
	/// </summary>
	public Vector3 normal;
}
