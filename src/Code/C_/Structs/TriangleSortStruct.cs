using System;

/// <summary>
/// A triangle of the ocean mesh, sorted far to near by zPos
/// </summary>
public struct TriangleSortStruct : IComparable
{
	public int index1;
	public int index2;
	public int index3;

	/// <summary>
	/// The sort depth.
	/// </summary>
	public float zPos;

	int IComparable.CompareTo(object obj)
	{
		TriangleSortStruct other = (TriangleSortStruct)obj;

		if (this.zPos > other.zPos)
			return -1;
		if (this.zPos < other.zPos)
			return 1;

		return 0;
	}
}
