/*
 * Makes the object ride the waves by placing it each frame at the wave generator's offset of the
 * position it had in Awake.
 */
using UnityEngine;

public class Boat : MonoBehaviour {
	public WaveGenerator waveGenerator;
	public Transform thisTransform;
	public Vector3 initialPosition;

	void Awake () {
		thisTransform = transform;
		initialPosition = thisTransform.position;

		GameObject wg = GameObject.FindWithTag("WaveGenerator");
		waveGenerator = wg.GetComponent(typeof(WaveGenerator)) as WaveGenerator;
	}

	void Update () {
		thisTransform.position = waveGenerator.CalculateOffset(initialPosition);
	}
}
