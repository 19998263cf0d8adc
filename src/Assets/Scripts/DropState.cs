/*
 * Handles the drop down the wave face. On entry the rider snaps to the wave's crash position, time
 * is slowed and vertical speed starts at zero. Each frame a local ySpeed gains gravity and moves
 * the transform down, while x and z follow the sampled ocean plane and velocity is damped. The
 * state hands over to surfing once the transform falls below the ocean plane, and leaving it sets
 * the rider's z velocity relative to the wave and plays a splash.
 */
using UnityEngine;

public class DropState : PlayerState {
	//**************************************************
	
	private float ySpeed;

	//**************************************************

	public DropState () {

	}

	//**************************************************

	public override void OnEnter() {
		// Working position is replaced with the crash position for the rider's current x, so the
		// drop always starts from that point of the wave.
		player.workingPosition					= wave.GetUnmodifiedCrashPosition(player.workingPosition.x);
		timeManager.ModifyTime(2.0f, 0.5f, 0.1f, 0.8f);
		
		// Reset so every drop starts with no vertical speed.
		ySpeed									= 0.0f;
	}

	//**************************************************

	public override void OnExit() {
		player.velocity.z						= wave.velocity.z - 2.0f;
		
		playerAnimation.PlaySplash1Audio();
	}

	//**************************************************

	public override void Update() {
		
		// Grows by 3 per second of drop; the tube state multiplies its score by this value.
		player.dropMultiplier += Time.deltaTime * 3.0f;
		
		SurfingStats.surfTime += Time.deltaTime;
		
		Quaternion rotation				= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir				= rotation * Vector3.forward;
		Vector3 rightDir				= rotation * Vector3.right;
		
		player.velocity					= Vector3.RotateTowards(player.velocity, forwardDir * player.velocity.magnitude,
			board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		Vector3 forward					= forwardDir * board.quarterBoardLength;
		Vector3 right					= rightDir * board.halfBoardWidth;
		
		player.oceanPlane				= ocean.GetOceanPlane(player.workingPosition, forward, right);
		
		Quaternion reorientation		= Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
		
		rotation						= reorientation * rotation;
		
		playerTransform.rotation		= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		// Gravity of 9.8 per second squared is added before it moves the transform, so the first
		// frame already falls.
		ySpeed							-= 9.8f * Time.deltaTime;
		
		// Only y follows ySpeed; x and z stay glued to the sampled ocean plane.
		playerTransform.position		= new Vector3(player.oceanPlane.position.x, playerTransform.position.y + ySpeed * Time.deltaTime, player.oceanPlane.position.z);
		
		// Per-frame damping; at dt 0.02 this multiplies velocity by 0.99.
		player.velocity					*= 1.0f - 0.5f * Time.deltaTime;
		
		player.workingPosition			+= player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
	}

	//**************************************************

	public override bool CheckTransitions() {
		// Landing test: because y keeps falling, this becomes true once the rider drops below the
		// sampled surface.
		if (playerTransform.position.y < player.oceanPlane.position.y) {
			targetState					= EPlayerState.E_PS_SURFING;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
