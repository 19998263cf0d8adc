// Stand-in of the Unity engine (not Unity's code): the scene's render settings keep the values set on them.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
	}
}
