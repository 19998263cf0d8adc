// Stand-in of the Unity engine (not Unity's code): rays, and ray casts against the mesh colliders that the scene holds.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 rayOrigin;
		Vector3 rayDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			rayOrigin = origin;
			rayDirection = direction.normalized;
		}

		public Vector3 origin
		{
			get { return rayOrigin; }
		}

		public Vector3 direction
		{
			get { return rayDirection; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Vector2 textureCoord;
	}

	public struct LayerMask
	{
		public int value;
	}

	public class MeshCollider : Component
	{
		public Mesh sharedMesh;
	}

	public static class Physics
	{
		/// <summary>Every hit of the ray, within the distance, on a triangle of an active mesh collider on a layer
		/// of the mask (either side of the triangle), with its point, distance and texture coordinate.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (MeshCollider c in (MeshCollider[])Object.FindObjectsOfType(typeof(MeshCollider)))
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.sharedMesh == null)
					continue;
				Vector3[] v = c.sharedMesh.vertices;
				Vector2[] uv = c.sharedMesh.uv;
				int[] t = c.sharedMesh.triangles;
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 a = c.transform.TransformPoint(v[t[i]]);
					Vector3 e1 = c.transform.TransformPoint(v[t[i + 1]]) - a, e2 = c.transform.TransformPoint(v[t[i + 2]]) - a;
					// Moller-Trumbore: the ray's distance and the point's barycentric u, w in the triangle
					Vector3 p = Vector3.Cross(ray.direction, e2);
					float det = Vector3.Dot(e1, p);
					if (Mathf.Abs(det) < 1e-8f)
						continue;
					Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
					float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
					if (u < 0f || w < 0f || u + w > 1f || d < 0f || d > distance)
						continue;
					RaycastHit hit = new RaycastHit();
					hit.distance = d;
					hit.point = ray.origin + ray.direction * d;
					if (uv.Length == v.Length)
						hit.textureCoord = uv[t[i]] * (1f - u - w) + uv[t[i + 1]] * u + uv[t[i + 2]] * w;
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}
	}
}
