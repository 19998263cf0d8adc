/// <summary>
/// Indices of verts used to interpolate between lod levels.
/// </summary>
public struct InterpVertIndices
{
    /// <summary>
    /// The index of the vertex
    /// </summary>
    public int index;

    /// <summary>
    /// The index of the first interp vert
    /// </summary>
    public int interp1;

    /// <summary>
    /// The index of the secondinterp vert
    /// </summary>
    public int interp2;
}
