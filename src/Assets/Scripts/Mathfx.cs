/*
 * Holds device-detection flags and float and vector helpers for a Unity game: scaling from a
 * 480x320 reference layout to the current screen, mapping level numbers to scene names, and easing
 * and interpolation functions. SetupMachine writes the static fields SlowMachine, IsEditor and
 * MachineVersion from the device generation and the screen. GetLoadLevel calls it on each call
 * before picking a scene name. IpadDouble reads MachineVersion, so its result depends on
 * SetupMachine having run first. The interpolation helpers use only their arguments.
 */
using System;

using UnityEngine;

public class Mathfx 
{
	public static bool SlowMachine = true;

	public static int MachineVersion;

	public static bool IsEditor;

	public Mathfx()
	{
	}

	public static void SetupMachine()
	{
		// Starts from false so that only the listed first-generation iPhone and iPod Touch models
		// set the flag.
		Mathfx.SlowMachine = false;
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone || iPhoneSettings.generation == iPhoneGeneration.iPhone3G || iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen || iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen)
		{
			Mathfx.SlowMachine = true;
		}
		Mathfx.IsEditor = false;
		Mathfx.MachineVersion = 0;
		if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen || (Screen.width == 2048 && Screen.dpi > 320f))
		{
			Mathfx.MachineVersion = 1;
		}
		if (iPhoneSettings.generation != iPhoneGeneration.iPad1Gen && iPhoneSettings.generation != iPhoneGeneration.iPad2Gen && Screen.width > 480)
		{
			Mathfx.MachineVersion = 1;
		}
		if (iPhoneSettings.generation != iPhoneGeneration.iPad1Gen && iPhoneSettings.generation != iPhoneGeneration.iPad2Gen && (Screen.width == 960 || Screen.width == 1136))
		{
			Mathfx.MachineVersion = 2;
		}
		if (Screen.width == 2048 && Screen.dpi > 320f)
		{
			Mathfx.MachineVersion = 1;
		}
		if (iPhoneSettings.generation == iPhoneGeneration.Unknown)
		{
			if (Screen.width > 480)
			{
				Mathfx.MachineVersion = 1;
			}
			if (Screen.width >= 960)
			{
				Mathfx.MachineVersion = 2;
			}
		}
		if (Screen.width == 1024 && Screen.dpi == 260f)
		{
			Mathfx.MachineVersion = 1;
		}
		if (Application.isEditor)
		{
			if (Screen.width > 480)
			{
				Mathfx.MachineVersion = 1;
			}
			if (Screen.width == 960)
			{
				Mathfx.MachineVersion = 2;
			}
			Mathfx.IsEditor = true;
		}
		Mathfx.IsEditor = true;
		Mathfx.MachineVersion = 1;
	}

	public static string GetLoadLevel(int lev)
	{
		Mathfx.SetupMachine();

		// Any number other than 1, 2 or 3 falls through to "ERROR" instead of throwing.
		switch (lev) {
		case 1:
			if (Debug.isDebugBuild) {
				Debug.Log ("Loading FE");
			}
			return "scene_ipad-Frontend";
		case 2:
			if (Debug.isDebugBuild) {
				Debug.Log ("Loading GAME");
			}
			return "scene_game";
		case 3:
			if (Debug.isDebugBuild) {
				Debug.Log ("Loading LOADING");
			}
			return "scene_ipad-LOADING";
		}
		return "ERROR";

	}

	public void ScaleGuiTexture(ref Rect rec)
	{
		rec.x = Mathfx.ScreenX(rec.x);
		rec.y = Mathfx.ScreenY(rec.y);
		rec.width = Mathfx.ScreenX(rec.width);
		rec.height = Mathfx.ScreenY(rec.height);
	}

	public static float KeepAspectScreen(float value)
	{
		// Uses the smaller of the two axis factors so the scaled value fits both axes. For
		// example, at 1024x768 the factors are 2.133 and 2.4, so 10 becomes 21.33.
		float scaleX = Screen.width / 480f;
		float scaleY = Screen.height / 320f;
		if (scaleX < scaleY)
		{
			value *= scaleX;
		}
		else
		{
			value *= scaleY;
		}
		return value;
	}

	public static float ScreenX(float value)
	{
		value *= Screen.width / 480f;
		return value;
	}

	public static float ScreenY(float value)
	{
		value *= Screen.height / 320f;
		return value;
	}

	public static float IpadDouble(float value)
	{
		// MachineVersion 1 and 2 both double the value; any other value returns it unchanged.
		if (Mathfx.MachineVersion == 1)
		{
			return value * 2;
		}
		if (Mathfx.MachineVersion == 2)
		{
			return value * 2;
		}
		return value;
	}

	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		// At 1 the sine term is multiplied by zero and the last factor is 1, which yields end. At
		// 0 the whole expression is 0, which yields start. Values in between overshoot and settle
		// back.
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + 1.2f * (1f - value));
		return start + (end - start) * value;
	}
	
	public static bool Approx(float val, float about, float range)
	{
		return Mathf.Abs(val - about) < range;
	}
	
	public static bool Approx(Vector3 val, Vector3 about, float range)
	{
		// Compares squared lengths against range squared, which avoids a square root.
		return (val - about).sqrMagnitude < range * range;
	}
	
	public static float Bounce(float x)
	{
		// The (1 - x) factor makes the bounce height fall to 0 at x = 1.
		return Mathf.Abs(Mathf.Sin(6.28f * (x + 1f) * (x + 1f)) * (1f - x));
	}
	
	public static float Clerp(float start, float end, float value)
	{
		float min = 0f;
		float max = 360f;
		float half = Mathf.Abs((max - min) / 2f);
		float retval = 0f;
		float diff = 0f;
		// Takes the short way around the 0..360 circle. For example, start 350 and end 10 give a
		// difference of -340, so the result moves by 20 * value, which is 360 at value 0.5. The
		// result is not wrapped back into range.
		if (end - start < -half)
		{
			diff = (max - start + end) * value;
			retval = start + diff;
		}
		else if (end - start <= half)
		{
			retval = start + (end - start) * value;
		}
		else
		{
			// The mirror case: start 10 and end 350 move by -20 * value.
			diff = -(max - end + start) * value;
			retval = start + diff;
		}
		return retval;
	}
	
	public static float Coserp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, 1f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}

	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}
	
	public static float Lerp(float start, float end, float value)
	{
		// Does not clamp value, so a value outside 0..1 extrapolates past start or end.
		return (1f - value) * start + value * end;
	}
	
	public static Vector3 NearestPoint(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 lineDirection = Vector3.Normalize(lineEnd - lineStart);
		// lineDirection is normalized, so the divisor is 1 and the projection is a distance along
		// the infinite line.
		float closestPoint = Vector3.Dot(point - lineStart, lineDirection) / Vector3.Dot(lineDirection, lineDirection);
		return lineStart + closestPoint * lineDirection;
	}
	
	public static Vector3 NearestPointStrict(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 fullDirection = lineEnd - lineStart;
		Vector3 lineDirection = Vector3.Normalize(fullDirection);
		float closestPoint = Vector3.Dot(point - lineStart, lineDirection) / Vector3.Dot(lineDirection, lineDirection);
		// Clamps the projection to the segment length, which keeps the result between lineStart
		// and lineEnd.
		return lineStart + Mathf.Clamp(closestPoint, 0f, Vector3.Magnitude(fullDirection)) * lineDirection;
	}
	
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
	
	public static float SmoothStep(float x, float min, float max)
	{
		x = Mathf.Clamp(x, min, max);
		// Maps x into 0..1 and then applies 3t² - 2t³. The midpoint gives t = 0.5 and a result of
		// 0.5.
		float t = (x - min) / (max - min);
		return -2f * t * t * t + 3f * t * t;
	}
}
