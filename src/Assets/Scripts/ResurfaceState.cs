/*
 * Lifts the player from under the water back to the surface, then switches to the in-water state.
 * Horizontal motion follows the working position and the surface sample. Height is integrated
 * separately from velocity.y, which resurfaceAcceleration raises every frame. OnEnter queues the
 * in-water clip behind the current one, and OnExit returns the camera to tracking the player and
 * shows the arrow.
 */
using UnityEngine;

public class ResurfaceState : PlayerState {
	//**************************************************

	public ResurfaceState () {
		
	}

	//**************************************************

	public override void OnEnter() {
		playerAnimation.animation.PlayQueued("in_water");
	}

	//**************************************************

	public override void OnExit() {
		gameCamera.SetTransition(CameraState.TrackPlayer, 5.0f, 2.0f, 6.0f, 60.0f, 20.0f, 1.0f);
		arrow.gameObject.SetActiveRecursively(true);
	}

	//**************************************************

	public override void Update() {
		Quaternion rotation				= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir				= rotation * Vector3.forward;
		Vector3 rightDir				= rotation * Vector3.right;
		
		Vector3 forward					= forwardDir * board.quarterBoardLength;
		Vector3 right					= rightDir * board.halfBoardWidth;
		
		player.oceanPlane				= ocean.GetOceanPlane(player.workingPosition, forward, right);
		// The surface position comes from the Gerstner offset rather than the sampled plane.
		player.oceanPlane.position		= waveGenerator.CalculateGerstnerOffset(player.workingPosition);
		
		playerTransform.rotation		= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		player.velocity.y				+= board.resurfaceAcceleration * Time.deltaTime;
		player.velocity					*= 1.0f - board.friction * Time.deltaTime;
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			// The cap includes y, so a fast horizontal drift also slows the climb.
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		// Only x and z move the working position, because height lives on the transform.
		player.workingPosition.x		+= player.velocity.x * Time.deltaTime;
		player.workingPosition.z		+= player.velocity.z * Time.deltaTime;
		
		player.LimitPlayerPosition();
		
		playerTransform.position		= new Vector3(player.oceanPlane.position.x, playerTransform.position.y + player.velocity.y * Time.deltaTime,
			player.oceanPlane.position.z);
	}

	//**************************************************

	public override bool CheckTransitions() {
		// This ends once the transform height reaches the surface height.
		if (playerTransform.position.y >= player.oceanPlane.position.y) {
			targetState = EPlayerState.E_PS_IN_WATER;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
