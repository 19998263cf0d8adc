/*
 * Plays the lie-down animation while the board rides the ocean surface tilted to match it. It then
 * moves on to paddling, or to going over the falls if the surface turns over. Update follows the
 * same motion steps as the falling state, but also aligns the board to the surface normal and
 * drives the wake and splash effects from the resulting velocity. OnExit clears the touch offset
 * and shows the arrow again.
 */
using UnityEngine;

public class LieDownState : PlayerState {

	//**************************************************

	public LieDownState () {
		
	}

	//**************************************************

	public override void OnEnter() {
		ui.timer.isPaused			= false;
		playerAnimation.animation.CrossFade("lie_down", 0.3f);
	}

	//**************************************************

	public override void OnExit() {
		input.touchOffset			= Vector3.zero;
		
		arrow.gameObject.SetActiveRecursively(true);
	}

	//**************************************************

	public override void Update() {
		
		Quaternion rotation				= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir				= rotation * Vector3.forward;
		Vector3 rightDir				= rotation * Vector3.right;
		
		player.velocity					= Vector3.RotateTowards(player.velocity, forwardDir * player.velocity.magnitude,
			board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		Vector3 forward					= forwardDir * board.quarterBoardLength;
		Vector3 right					= rightDir * board.halfBoardWidth;
		
		player.oceanPlane				= ocean.GetOceanPlane(player.workingPosition, forward, right);
		
		// This rotates world up onto the surface normal.
		Quaternion reorientation		= Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
		
		// Applied after the yaw, so the yawed board is tilted to lie along the surface.
		rotation						= reorientation * rotation;
		
		playerTransform.rotation		= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		// This limits the downward step per frame to 9.8 * deltaTime, while a higher surface lifts
		// the board at once.
		if (playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y) {
			player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
		}
		
		playerTransform.position	= player.oceanPlane.position;
		
		Vector3 acceleration			= playerTransform.up * board.paddleTiltAcceleration;
		acceleration.y					= 0.0f;
		player.velocity					+= acceleration * Time.deltaTime;
		player.velocity					*= 1.0f - board.friction * Time.deltaTime;
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		player.workingPosition			+= player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
		
		float speedScale				= 0.5f;
		
		// Wake and splash use the velocity after the speed cap and the position limits have been
		// applied.
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
		
		Vector3 worldVelocity			= player.velocity;
		player.splash.worldVelocity		= worldVelocity * speedScale;
		// The particle count is truncated to an int. Speed 4, spawn rate 50 and 0.02 s give 4 *
		// 0.5 * 50 * 0.02 = 2, and any result below 1 emits nothing.
		player.splash.Emit((int)(player.velocity.magnitude * speedScale * player.particleSpawnRate * Time.deltaTime));
	}

	//**************************************************

	public override bool CheckTransitions() {
		// A normal with negative y means the surface faces downward. This check comes first, so it
		// wins even when the clip has ended.
		if (player.oceanPlane.normal.y < 0.0f) {
			targetState					= EPlayerState.E_PS_OVER_THE_FALLS;
			return true;
		}
		
		// Paddling follows once the lie-down clip has played through once.
		if (playerAnimation.animation["lie_down"].normalizedTime >= 1.0f) {
			targetState					= EPlayerState.E_PS_PADDLE;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
