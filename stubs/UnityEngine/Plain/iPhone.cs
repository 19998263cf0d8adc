// Stand-in of the Unity engine (not Unity's code): the Unity 3 iPhone classes, answering as an unknown device
// without vibration; the screen orientation is the Screen's.
namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		Unknown = 0,
		iPhone = 1,
		iPhone3G = 2,
		iPodTouch1Gen = 4,
		iPodTouch2Gen = 5,
		iPad1Gen = 7,
		iPad2Gen = 10
	}

	// the same values as ScreenOrientation, which it mirrors
	public enum iPhoneScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation
		{
			get { return iPhoneGeneration.Unknown; }
		}

		public static iPhoneScreenOrientation screenOrientation
		{
			get { return (iPhoneScreenOrientation)(int)Screen.orientation; }
		}
	}

	public static class iPhoneUtils
	{
		public static void Vibrate()
		{
		}
	}

	public static class iPhoneInput
	{
		public static int touchCount
		{
			get { return Input.touchCount; }
		}
	}

	public class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}
}
