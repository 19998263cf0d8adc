// Stand-in of the Unity engine (not Unity's code): the running application, its scenes and its end, as on a device.
namespace UnityEngine
{
	/// <summary>
	/// Fixed answers for the player: not the editor, no network, a 1024 by 768 screen; logs go to
	/// the console.
	/// </summary>
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>True once Application.Quit was called: the start ends its run.</summary>
		public static bool hasQuit { get; private set; }

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.NotReachable; }
		}

		internal static void Reset()
		{
			hasQuit = false;
			loadedLevel = -1;
			loadedLevelName = null;
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.LoadLevel(name);
		}

		public static void LoadLevel(int index)
		{
			EngineLoop.LoadLevel(EngineLoop.Levels[index]);
		}

		/// <summary>
		/// Unity's Quit ends the player; this stub only logs and sets hasQuit.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			hasQuit = true;
		}
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 132f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			System.Console.WriteLine("Error: " + message);
		}

		public static void Break()
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
