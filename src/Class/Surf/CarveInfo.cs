/*
 * Serializable data for one carve: its direction, the time, right value and angle at start and
 * end, and a peak right value.
 */
using UnityEngine;

[System.Serializable]
public class CarveInfo {
	public bool right;
		
	public float startTime;
	public float startRightValue;
	public float startAngle;
	
	public float maxRightValue;
	
	public float endTime;
	public float endRightValue;
	public float endAngle;
}
