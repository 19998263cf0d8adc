// Stand-in of the Unity engine (not Unity's code): a camera draws nothing, but projects between the world and the
// screen as a pinhole camera placed by its transform, with its vertical field of view over the whole screen, or, when
// orthographic, with orthographicSize world units from the screen's middle to its top.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float nearClipPlane = 0.3f;

		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool orthographic;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.camera;
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float TanHalf
		{
			get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		float Aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		// world point -> camera space (x right, y up, z forward), ignoring the transform's scale as Unity does
		Vector3 ToView(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		Vector3 FromView(Vector3 view)
		{
			return transform.position + transform.rotation * view;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = ToView(position);
			if (orthographic)
			{
				float k = Screen.height * 0.5f / orthographicSize;
				return new Vector3(Screen.width * 0.5f + v.x * k, Screen.height * 0.5f + v.y * k, v.z);
			}
			float t = TanHalf;
			float nx = v.x / (v.z * t * Aspect);
			float ny = v.y / (v.z * t);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			if (orthographic)
			{
				float k = orthographicSize / (Screen.height * 0.5f);
				return FromView(new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z));
			}
			float t = TanHalf;
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			float z = position.z;
			return FromView(new Vector3(nx * z * t * Aspect, ny * z * t, z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = TanHalf;
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			Vector3 dir = new Vector3(nx * t * Aspect, ny * t, 1f);
			Vector3 origin = FromView(dir * nearClipPlane);
			return new Ray(origin, transform.rotation * dir);
		}
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}
}
