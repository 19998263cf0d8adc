// Stand-in of the Unity engine (not Unity's code): the on-screen keyboard. An opened keyboard keeps the text it was
// opened with until the player types (Type, called by the start or a test): the typed text replaces it and the
// keyboard is done, as when the player presses Done.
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

		static TouchScreenKeyboard opened;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			opened = new TouchScreenKeyboard(text);
			return opened;
		}

		/// <summary>The player types this text on the last opened keyboard and presses Done; false if none is open.</summary>
		public static bool Type(string text)
		{
			if (opened == null || opened.done)
				return false;
			opened.text = text;
			opened.done = true;
			return true;
		}
	}
}
