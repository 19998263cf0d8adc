/*
 * Holds one surfboard's display assets, shop stats and handling values as inspector fields for
 * other components to read; its only logic derives two sizes on Awake.
 */
using UnityEngine;

public class Board : MonoBehaviour {
	public string boardName;
	public TextAsset boardDescription;
	public Mesh boardMesh;
	public Mesh broken1Mesh;
	public Mesh broken2Mesh;
	public Texture2D boardTexture;

	public int cost = 1000;
	public int topSpeed = 5;
	public int turning = 5;
	public int paddling = 5;
	public int grip = 5;

	// Board Attributes
	public float boardLength = 2;
	public float boardWidth = 0.5f;
	public float quarterBoardLength = 0.5f;
	public float halfBoardWidth = 0.25f;
	

	public float maxSpeed = 15f;
	public float friction = 1f; // constant speed decrease
	
	public float slerpSpeed = 15f;
	public float tiltAcceleration = 40f;
	public float tiltTurnSpeed = 600;
	
	public float paddleStrength = 5f;
	public float paddleTurnSpeed = 200f;
	public float paddleMaxSpeed = 8f;
	public float paddleTiltAcceleration = 10f;
	public float lieVelocityThreshold = 4f;
	public float lieTimeThreshold = 0.5f;

	public float maxVelocityAngleChange = 6.283185f; //360 degrees
	public float maxVelocityMagnitudeChange = 8f;
	/// <summary>
	/// In radians like the line above, so this is π/4, or 45 degrees.
	/// </summary>
	public float maxAccelerationAngleChange = 0.7853982f;
	public float maxAccelerationMagnitudeChange = 10f;
	public float minSurfAngle = 3f;
	public float minSurfVelocity = -3f;

	public float fallSpeed = 3f;
	public float resurfaceAcceleration = 10f;

	public float railToRail = 0.5f;

	void Awake () {
		quarterBoardLength = boardLength * 0.25f;
		halfBoardWidth = boardWidth * 0.5f;
	}

	void Update () {
	
	}
}
