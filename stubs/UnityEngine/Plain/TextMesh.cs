// Stand-in of the Unity engine (not Unity's code): a 3D text keeps its text; its renderer draws nothing.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
	}
}
