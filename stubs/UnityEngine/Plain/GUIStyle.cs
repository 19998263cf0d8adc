// Stand-in of the Unity engine (not Unity's code): immediate-mode GUI styles keep the values set on them.
namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	[System.Serializable]
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUILayout
	{
	}
}
