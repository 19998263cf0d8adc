/*
 * Spins the object by angularVelocity degrees per second about its local axes.
 */
using UnityEngine;


public class CylinderTest : MonoBehaviour
{
	public Vector3 angularVelocity = new Vector3(10.0f, 0, 0);
	
	void Start()
	{
	}
	
	void Update()
	{
		transform.Rotate(angularVelocity * Time.deltaTime);
	}
}
