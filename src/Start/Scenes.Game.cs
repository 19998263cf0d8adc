// The loading scene, scene_ipad-LOADING, and the surf session, scene_game.
using UnityEngine;

public static partial class Scenes
{
	static void Loading()
	{
	}

	static void Game()
	{
	}
}
