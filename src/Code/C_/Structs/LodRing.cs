/// <summary>
/// Data for a ring of the ocean mesh
/// </summary>
public struct LodRing {

	/// <summary>
	/// The index offset for the ring
	/// </summary>
	public int indexOffset;
	
    /// <summary>
	/// The x verts.
	/// </summary>
	public int vertsX;
	
    /// <summary>
	/// The z verts.
	/// </summary>
	public int vertsZ;
	
    /// <summary>
	/// The vertex count.
	/// </summary>
	public int vertexCount;
	
    /// <summary>
	/// The x step
	/// </summary>
	public float stepX;
	
    /// <summary>
	/// The z step
	/// </summary>
	public float stepZ;
}
