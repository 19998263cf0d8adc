// Stand-in of the MOGA controller plug-in (not MOGA's code): the Bluetooth pad service of the phone. It reports the
// pad that Input reports: connected when a joystick's name names a MOGA pad, its buttons (by Android key code) as
// Input's joystick buttons and its axes (by Android axis) as Input's joystick axes; else every button up and every
// axis at rest.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Moga_Controller
{
	public const int ACTION_DOWN = 0;
	public const int ACTION_UP = 1;

	// Android key code -> joystick button, Android axis -> joystick axis
	static Dictionary<int, KeyCode> buttons = new Dictionary<int, KeyCode>
	{
		{ 96, KeyCode.JoystickButton0 }, { 97, KeyCode.JoystickButton1 }, { 99, KeyCode.JoystickButton3 }, { 100, KeyCode.JoystickButton4 },
		{ 102, KeyCode.JoystickButton6 }, { 103, KeyCode.JoystickButton7 }, { 108, KeyCode.JoystickButton11 }
	};
	static Dictionary<int, string> axes = new Dictionary<int, string>
	{
		{ 0, "Joy1 Axis 1" }, { 1, "Joy1 Axis 2" }, { 11, "Joy1 Axis 3" }, { 14, "Joy1 Axis 4" }, { 17, "Joy1 Axis 7" }, { 18, "Joy1 Axis 8" }
	};

	public static AndroidJavaObject getInstance(AndroidJavaObject activity)
	{
		return activity;
	}

	public Moga_Controller(AndroidJavaObject activity, AndroidJavaObject instance)
	{
	}

	public void init()
	{
	}

	public void onResume()
	{
	}

	public void onExit()
	{
	}

	static bool Connected
	{
		get { return Array.Exists(Input.GetJoystickNames(), n => n.ToLowerInvariant().Contains("moga")); }
	}

	public float getAxisValue(int axis)
	{
		return Connected && axes.ContainsKey(axis) ? Input.GetAxis(axes[axis]) : 0f;
	}

	public int getKeyCode(int keyCode)
	{
		return Connected && buttons.ContainsKey(keyCode) && Input.GetKey(buttons[keyCode]) ? ACTION_DOWN : ACTION_UP;
	}

	// state 1 is the connection: 1 connected, 0 not
	public int getState(int state)
	{
		return state == 1 && Connected ? 1 : 0;
	}

	public int getInfo(int info)
	{
		return 0;
	}
}
