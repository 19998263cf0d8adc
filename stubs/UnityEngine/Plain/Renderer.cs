// Stand-in of the Unity engine (not Unity's code): renderers keep their materials and enabled flag; nothing is drawn.
// A renderer without a material makes one of its own the first time its material is asked for.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] slots = new Material[0];
		int madeForID;

		public bool enabled = true;

		public Material material
		{
			get
			{
				if (slots.Length == 0)
					slots = new Material[1];
				if (slots[0] == null)
				{
					slots[0] = new Material();
					slots[0].name = name + " (Instance)";
					madeForID = GetInstanceID();
				}
				else if (madeForID != 0 && madeForID != GetInstanceID())
				{
					// a copy made by Instantiate gets a material of its own, as the original did
					slots[0] = slots[0].Copy();
					madeForID = GetInstanceID();
				}
				return slots[0];
			}
			set
			{
				if (slots.Length == 0)
					slots = new Material[1];
				slots[0] = value;
				madeForID = 0;
			}
		}

		public Material[] materials
		{
			get
			{
				if (slots.Length == 0)
					return new Material[] { material };
				for (int i = 0; i < slots.Length; i++)
					if (slots[i] == null)
						slots[i] = new Material();
				return (Material[])slots.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			points[index] = position;
		}
	}
}
