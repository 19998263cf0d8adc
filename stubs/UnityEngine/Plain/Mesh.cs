// Stand-in of the Unity engine (not Unity's code): a mesh keeps the arrays set on it (handed out as copies, as
// Unity does) and its bounds; nothing is drawn.
namespace UnityEngine
{
	public struct BoneWeight
	{
		public float weight0;
		public float weight1;
		public float weight2;
		public float weight3;
	}

	public struct Bounds
	{
		Vector3 boundsCenter;
		Vector3 boundsSize;

		public Bounds(Vector3 center, Vector3 size)
		{
			boundsCenter = center;
			boundsSize = size;
		}

		public Vector3 min
		{
			get { return boundsCenter - boundsSize * 0.5f; }
		}

		public Vector3 max
		{
			get { return boundsCenter + boundsSize * 0.5f; }
		}
	}

	public class Mesh : Object
	{
		Vector3[] meshVertices = new Vector3[0];
		Vector3[] meshNormals = new Vector3[0];
		Vector2[] meshUV = new Vector2[0];
		Color[] meshColors = new Color[0];
		int[] meshTriangles = new int[0];
		Matrix4x4[] meshBindposes = new Matrix4x4[0];
		BoneWeight[] meshBoneWeights = new BoneWeight[0];

		/// <summary>
		/// Only the value assigned here is kept. Unity recalculates the bounds when triangles are
		/// assigned, but this stub never derives them from the vertices or triangles.
		/// </summary>
		public Bounds bounds;

		public Mesh()
		{
		}

		static T[] Copy<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}

		public Vector3[] vertices
		{
			get { return Copy(meshVertices); }
			set { meshVertices = Copy(value); }
		}

		public Vector3[] normals
		{
			get { return Copy(meshNormals); }
			set { meshNormals = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return Copy(meshUV); }
			set { meshUV = Copy(value); }
		}

		public Color[] colors
		{
			get { return Copy(meshColors); }
			set { meshColors = Copy(value); }
		}

		public int[] triangles
		{
			get { return Copy(meshTriangles); }
			set { meshTriangles = Copy(value); }
		}

		/// <summary>
		/// There are no setters here, so bindposes and boneWeights always stay empty, unlike Unity,
		/// where both can be assigned.
		/// </summary>
		public Matrix4x4[] bindposes
		{
			get { return Copy(meshBindposes); }
		}

		public BoneWeight[] boneWeights
		{
			get { return Copy(meshBoneWeights); }
		}
	}

	public class MeshFilter : Component
	{
		Mesh filterMesh;

		public Mesh mesh
		{
			get
			{
				if (filterMesh == null)
					filterMesh = new Mesh();
				return filterMesh;
			}
			set { filterMesh = value; }
		}
	}
}
