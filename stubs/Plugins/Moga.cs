// Stand-in of the MOGA controller plug-in (not MOGA's code): the Bluetooth pad service of the phone. No MOGA pad is
// paired with this device: it reports no connection, every button up and every axis at rest.
using UnityEngine;

public class Moga_Controller
{
	public const int ACTION_DOWN = 0;
	public const int ACTION_UP = 1;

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

	public float getAxisValue(int axis)
	{
		return 0f;
	}

	public int getKeyCode(int keyCode)
	{
		return ACTION_UP;
	}

	public int getState(int state)
	{
		return 0;
	}

	public int getInfo(int info)
	{
		return 0;
	}
}
