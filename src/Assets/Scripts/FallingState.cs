/*
 * Plays a wipeout fall animation while the board keeps moving on the water, then hands over to the
 * in-water state once the clip has played through. OnEnter picks the clip from tilt and stance,
 * disables the UI while leaving the timer running, shakes and sprays the camera, and decides once
 * whether the wave is ignored. Update reads that flag every frame to choose where the surface
 * height comes from.
 */
using UnityEngine;

public class FallingState : PlayerState {
	//**************************************************
	
	private string	currentAnimation;
	/// <summary>
	/// Set only in OnEnter. It is true unless the player is beyond the wave's radius on z, and
	/// while it is true Update places the board at the Gerstner offset instead of the sampled plane
	/// position.
	/// </summary>
	private bool	ignoreWave;

	//**************************************************

	public FallingState () {

	}

	//**************************************************

	public override void OnEnter() {
		// Stance flips the mapping. Positive tilt gives falling_left for a regular stance and
		// falling_right for goofy, and zero or negative tilt gives the reverse.
		if (input.playerRelativeTilt.x > 0.0f) {
			if (playerAnimation.goofy) {
				currentAnimation				= "falling_right";
			}
			else {
				currentAnimation				= "falling_left";
			}
		}
		else {
			if (playerAnimation.goofy) {
				currentAnimation				= "falling_left";
			}
			else {
				currentAnimation				= "falling_right";
			}
		}
		
		playerAnimation.animation.Play(currentAnimation);
		
		// The UI is disabled, but the timer keeps counting during the fall.
		ui.Disable(true);
		ui.timer.isPaused = false;
		
		gameCamera.SetBackgroundSound();
		gameCamera.Shake(new Vector3(0.4f, 0.4f, 0.4f), new Vector3(20.0f, 20.0f, 20.0f), new Vector3(0.0f, 0.3f, 0.7f), new Vector2(0.2f, 0.2f), new Vector2(20.0f, 20.0f),
			new Vector2(0.0f, 0.7f), 0.5f, 0.3f, 1.0f);
		gameCamera.SprayCamera(10);
		
		// check if we're in tube, forget about the wave if we are"
		if (player.workingPosition.z > wave.transform.position.z + wave.GetRadius(player.workingPosition.x)) {
			// Past the wave's radius on z, the ocean plane sample is used as it is.
			ignoreWave	= false;
		}
		else {
			ignoreWave	= true;
		}
	}

	//**************************************************

	public override void OnExit() {
		ui.energy.WipeEnergy();
		
		arrow.gameObject.SetActiveRecursively(true);
	}

	//**************************************************

	public override void Update() {
		
		Quaternion rotation				= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir				= rotation * Vector3.forward;
		Vector3 rightDir				= rotation * Vector3.right;
		
		// Turns velocity toward the board heading while keeping its length. The turn is limited
		// per call by the board's angle and magnitude caps.
		player.velocity					= Vector3.RotateTowards(player.velocity, forwardDir * player.velocity.magnitude,
			board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		Vector3 forward					= forwardDir * board.quarterBoardLength;
		Vector3 right					= rightDir * board.halfBoardWidth;
		
		player.oceanPlane				= ocean.GetOceanPlane(player.workingPosition, forward, right);
		
		if (ignoreWave) {
			player.oceanPlane.position = waveGenerator.CalculateGerstnerOffset(player.workingPosition);
		}
		
		playerTransform.rotation		= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		// The board drops at most 9.8 * deltaTime per frame toward a lower surface, for example
		// 0.196 at 0.02 s, but snaps up at once to a higher one.
		if (playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y) {
			player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
		}
		
		playerTransform.position		= player.oceanPlane.position;
		
		// Only the horizontal part of the board's up vector pushes, so a flat board gains nothing
		// and more tilt gives more push.
		Vector3 acceleration			= playerTransform.up * board.paddleTiltAcceleration;
		acceleration.y					= 0.0f;
		player.velocity					+= acceleration * Time.deltaTime;
		// Per-frame damping: friction 0.5 at 0.02 s keeps 99% of the speed.
		player.velocity					*= 1.0f - board.friction * Time.deltaTime;
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		player.workingPosition			+= player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
	}

	//**************************************************

	public override bool CheckTransitions() {
		// A normalizedTime of 1 or more means the chosen clip has played through once.
		if (playerAnimation.animation[currentAnimation].normalizedTime >= 1.0f) {
			targetState							= EPlayerState.E_PS_IN_WATER;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
