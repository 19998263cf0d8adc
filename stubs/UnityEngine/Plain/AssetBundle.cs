// Stand-in of the Unity engine (not Unity's code): an asset bundle, which no code here loads.
namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
	}
}
