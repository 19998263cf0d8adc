// The front end, scene_ipad-Frontend: FEMaster and its screens.
using UnityEngine;

public static partial class Scenes
{
	static void Frontend()
	{
	}
}
