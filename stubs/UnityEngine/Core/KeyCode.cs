// Stand-in of the Unity engine (not Unity's code): key codes and Unity's key names.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Only part of Unity's KeyCode, with Unity's numbers; Tab, Backspace, the function keys and
	/// the keypad keys are absent here.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightShift = 303,
		LeftShift = 304,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton4 = 334,
		JoystickButton5 = 335,
		JoystickButton6 = 336,
		JoystickButton7 = 337,
		JoystickButton8 = 338,
		JoystickButton9 = 339,
		JoystickButton10 = 340,
		JoystickButton11 = 341,
		JoystickButton12 = 342,
		JoystickButton13 = 343,
		JoystickButton14 = 344,
		JoystickButton15 = 345,
		JoystickButton16 = 346,
		JoystickButton17 = 347,
		JoystickButton18 = 348,
		JoystickButton19 = 349
	}

	public static class KeyNames
	{
		/// <summary>Unity's key names: "escape", "space", "w", "1", "left", "left shift", "joystick button 0".</summary>
		public static KeyCode Parse(string name)
		{
			name = name.ToLowerInvariant();
			if (name.Length == 1 && char.IsDigit(name[0]))
				return KeyCode.Alpha0 + (name[0] - '0');
			if (name.Length == 1 && char.IsLetter(name[0]))
				return (KeyCode)name[0];
			if (name.StartsWith("joystick button "))
				return KeyCode.JoystickButton0 + int.Parse(name.Substring(16));
			switch (name)
			{
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
			}
			// Names that Unity accepts but this stub lacks, such as "tab" or "f1", end here with
			// the exception.
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
