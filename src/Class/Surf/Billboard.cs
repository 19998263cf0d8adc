/*
 * Turns the object each frame toward the main camera, with per-axis flags choosing which axes of
 * the camera offset are flattened out.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	public bool ignoreX = false;
	public bool ignoreY = false;
	public bool ignoreZ = false;

	private Transform cameraTransform;
	private Transform thisTransform;

	void Start () {
		GameObject camera = GameObject.FindWithTag("MainCamera");
		cameraTransform = camera.transform;

		thisTransform = transform;
	}

	void Update () {
		Vector3 targetDir = cameraTransform.position - thisTransform.position;
		if (!ignoreX) {
			targetDir.x = 0;
		}
		if (!ignoreY) {
			targetDir.y = 0;
		}
		if (!ignoreZ) {
			targetDir.z = 0;
		}
		
		// Ignored axes keep their offset, which pulls the target level with the object; e.g.
		// ignoreY alone keeps it upright.
		thisTransform.LookAt(cameraTransform.position - targetDir);
	}
}
