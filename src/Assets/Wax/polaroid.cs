/*
 * Eases a GameObject's local position and its spin about one axis toward target values each frame,
 * and callers move it by setting new targets.
 */
using UnityEngine;

public class polaroid : MonoBehaviour 
{
	public GameObject o;
	public Vector3 Pos;
	public float Rot;
	public Vector3 TargetPos;
	public float TargetRot;
	
	void Start () 
	{
		Pos = new Vector3(-233f, -14,3.3f);
		// Target equals the start position, so the object stays put until SetTargetPosition is
		// called.
		TargetPos = Pos;
	}

	public void SetPos(Vector3 p)
	{
		Pos = p;
	}

	public void SetTargetPosition(Vector3 p)
	{
		TargetPos = p;
	}

	public void SetRot(float p)
	{
		Rot = p;
	}

	public void SetTargetRot(float p)
	{
		TargetRot = p;
	}

	void Update () 
	{
		// Moves a fraction of the remaining gap each frame: at 60 fps t = 0.05, so 5% per frame,
		// slowing as it nears the target.
		Pos = Vector3.Lerp(Pos, TargetPos, Time.deltaTime * 3.0f);
		Rot = Mathf.Lerp(Rot, TargetRot, Time.deltaTime * 3.0f);
		gameObject.transform.localPosition = Pos;
		// Orientation is rebuilt from a fixed 270-degree X tilt each frame, then turned by Rot +
		// 180 about local Y, so the turns do not pile up.
		gameObject.transform.localRotation = Quaternion.Euler(270, 0, 0);
		gameObject.transform.Rotate(new Vector3(0,Rot + 180.0f,0));
	}
}
