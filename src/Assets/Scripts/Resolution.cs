/*
 * Gives a UI scale equal to screen height over 1080, computed on first read and cached; for
 * example, a 720-pixel screen gives about 0.667.
 */
using UnityEngine;

public class Resolution
{
	private static float? scale = null;

	public static float Scale
	{
		get
		{
			if(scale == null)
				CalculateScale();
			return scale.Value;
		}
	}
	
	private static void CalculateScale()
	{
		scale = (float)Screen.height / 1080;
		Debug.Log("Resolution: " + Screen.width + "*" + Screen.height + "\nScale: " + scale);
	}
}
