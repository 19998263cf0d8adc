// Stand-in of the Unity engine (not Unity's code): the on-screen keyboard of a device that shows none: an opened
// keyboard keeps the text it was opened with and is never done.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default
	}

	public class TouchScreenKeyboard
	{
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
		public static bool hideInput;

		public string text { get; internal set; }
		public bool done { get; internal set; }

		TouchScreenKeyboard(string text)
		{
			this.text = text ?? "";
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return new TouchScreenKeyboard(text);
		}
	}
}
