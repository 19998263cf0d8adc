// Stand-in of the Unity engine (not Unity's code): rays and ray casts; the scene has no colliders, so nothing is hit.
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

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return new RaycastHit[0];
		}
	}
}
