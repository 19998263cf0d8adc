/*
 * Moves every child transform by a shared wind velocity each frame. At random intervals, 10 to 90
 * seconds with the defaults, it picks a new random target wind, and the current wind turns toward
 * it by a bounded step. Start seeds the first wind, and disables the whole hierarchy when
 * Mathfx.SlowMachine is set.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour {
	public float minWindSpeed;
	
	private float currentWindChangeInterval;
	private float currentWindChangeTime;
	public Vector3 windVelocity = new Vector3(0.1f, 0, -0.1f);
	public float windChangeMinInterval = 10f;
	public float windChangeMaxInterval = 90.0f;
	public float maxWindSpeed = 5f;
	public float maxAngleChange = 0.785f; // 45 degrees in radians
	public float maxSpeedChange = 2.0f;
	
	void Start () {
		currentWindChangeInterval = Random.Range(windChangeMinInterval, windChangeMaxInterval);
		currentWindChangeTime = 0;
		
		// The first wind is not normalized, so its speed can reach windSpeed times the square root
		// of 2 along a diagonal.
		float windSpeed = Random.Range(minWindSpeed, maxWindSpeed);
		float windAngleX = Random.Range(-1.0f, 1.0f);
		float windAngleZ = Random.Range(-1.0f, 1.0f);
		windVelocity = new Vector3(windAngleX*windSpeed, 0, windAngleZ*windSpeed);
		
		if(Mathfx.SlowMachine) {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void InitialiseCloudMaterials() {
	}
	
	// Update is called once per frame
	void Update () {
		currentWindChangeTime += Time.deltaTime;
		
		if(currentWindChangeTime > currentWindChangeInterval) {
			// update the wind
			currentWindChangeTime = 0;
			currentWindChangeInterval = Random.Range(windChangeMinInterval, windChangeMaxInterval);
			float windSpeed = Random.Range(minWindSpeed, maxWindSpeed);
			float windAngleX = Random.Range(-1.0f, 1.0f);
			float windAngleZ = Random.Range(-1.0f, 1.0f);
			
			Vector3 newWindVelocity = new Vector3(windAngleX, 0, windAngleZ);
			newWindVelocity.Normalize();
			newWindVelocity*=windSpeed;
			
			// Moves only part of the way: direction turns at most maxAngleChange radians and
			// length changes by at most maxSpeedChange, so going from speed 1 toward 5 ends at 3.
			windVelocity = Vector3.RotateTowards(windVelocity, newWindVelocity, maxAngleChange, maxSpeedChange);
		}
		
		foreach(Transform childTransform in transform) {
			childTransform.position += windVelocity * Time.deltaTime;
		}
	}
}
