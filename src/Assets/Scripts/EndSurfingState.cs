/*
 * Drives the rider after leaving the wave, while the board still carves on the ocean. On entry it
 * resets endSurfTime, plays an idle clip and a big or small beach cheer chosen by bigCheer, and
 * starts the board sounds. Each frame it turns the rider from sideways tilt, blends carve clips,
 * samples the ocean plane and pushes the board downhill at half the tube state's strength.
 * Friction drops while turning, speed is capped and velocity is aligned to the heading before the
 * position, wake and splash update. Exit moves the camera back to tracking, disables the UI and
 * stops the sounds started on entry.
 */
using UnityEngine;

public class EndSurfingState : PlayerState {
	//**************************************************

	public EndSurfingState () {

	}

	//**************************************************

	public override void OnEnter() {
		// Counts time in this state; the lie-down transition needs it above lieTimeThreshold.
		player.endSurfTime	= 0.0f;
		
		playerAnimation.animation.Play("surf_idle");
		
		gameCamera.SetBackgroundSound();
		
		if (player.bigCheer) {
			beach.PlayBigCheer();
		}
		else {
			beach.PlaySmallCheer();
		}
		
		player.audioBoardCut.Play();
		player.audioBoardWave.Play();
	}

	//**************************************************

	public override void OnExit() {
		gameCamera.SetTransition(CameraState.TrackPlayer, 5.0f, 2.0f, 6.0f, 60.0f, 20.0f, 1.0f);
		
		ui.Disable(true);
		
		player.audioBoardCut.Stop();
		player.audioBoardWave.Stop();
	}

	//**************************************************

	public override void Update() {
		
		SurfingStats.surfTime	+= Time.deltaTime;
		player.endSurfTime		+= Time.deltaTime;
		
		player.workingRotation	+= input.playerRelativeTilt.x * board.tiltTurnSpeed * Time.deltaTime;
		
		player.LimitWorkingRotation();
		
		float turnScalar		= 5.0f;
		float slowDownScalar	= 5.0f;
		
		float playerInputDir = input.playerRelativeTilt.x * turnScalar;
		// Only backward tilt (negative z) slows; z of -0.1 gives 0.5, and any z of 0 or more gives
		// 0.
		float slowDownAmount = Mathf.Clamp01(-input.playerRelativeTilt.z * slowDownScalar);
		
		// Slowing cancels turning; tilt x 0.1 with no slowdown gives input 0.5, leftTurning 0.5,
		// rightTurning 0 and straight 0.5.
		float leftTurning	= Mathf.Clamp01(Mathf.Clamp01(playerInputDir) - slowDownAmount);
		float rightTurning	= Mathf.Clamp01(Mathf.Clamp01(-playerInputDir) - slowDownAmount);
		float straight		= Mathf.Clamp01(1.0f - (leftTurning + rightTurning + slowDownAmount));
		
		// blend the animations
		float blendSpeed = 0.2f;
		playerAnimation.animation.Blend("surf_idle", straight, blendSpeed);
		
		// Goofy stance swaps which carve clip plays for each turn direction.
		if (playerAnimation.goofy) {
			playerAnimation.animation.Blend("carve_right", rightTurning, blendSpeed);
			playerAnimation.animation.Blend("carve_left", leftTurning, blendSpeed);
		}
		else {
			playerAnimation.animation.Blend("carve_right", leftTurning, blendSpeed);
			playerAnimation.animation.Blend("carve_left", rightTurning, blendSpeed);
		}
		
		playerAnimation.animation.Blend("surf_backward", slowDownAmount, blendSpeed);
		
		Quaternion rotation			= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir			= rotation * Vector3.forward;
		Vector3 rightDir			= rotation * Vector3.right;
		
		Vector3 forward				= forwardDir * board.quarterBoardLength;
		Vector3 right				= rightDir * board.halfBoardWidth;
		
		player.oceanPlane			= ocean.GetOceanPlane(player.workingPosition, forward, right);
		
		Vector3 normal				= player.oceanPlane.normal;
		
		// Cut volume eases toward half of volumeMax scaled by sideways tilt, reaching full at a
		// tilt of 0.1 or more.
		player.audioBoardCut.volume = Mathf.Lerp(player.audioBoardCut.volume,
			0.5f * player.volumeMax * Mathf.Clamp01(Mathf.Abs(input.playerRelativeTilt.x) * 10.0f),
			Time.deltaTime * 10.0f);
		
		Quaternion reorientation	= Quaternion.FromToRotation(Vector3.up, normal);
		
		rotation					= reorientation * rotation;
		
		playerTransform.rotation	= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		// The horizontal part of the surface normal points downhill, so it acts as slope
		// acceleration; its y is dropped next.
		Vector3 acceleration		= player.oceanPlane.normal * board.tiltAcceleration * 0.5f;
		acceleration.y				= 0.0f;
		acceleration				= Vector3.RotateTowards(acceleration, forwardDir * acceleration.magnitude,
			board.maxAccelerationAngleChange, board.maxAccelerationMagnitudeChange);
		player.velocity				+= acceleration * Time.deltaTime;
		// Velocity stays horizontal; height comes only from the ocean plane.
		player.velocity.y			= 0.0f;
		
		float turnAmount			= Mathf.Abs(leftTurning - rightTurning);
		// railToRail lowers friction while turning; with turnAmount 1 and railToRail 0.5,
		// speedAdjust is 0.5 and friction halves.
		float speedAdjust			= Mathf.Clamp01(1.0f - board.railToRail * turnAmount);
		
		player.velocity				*= 1.0f - board.friction * speedAdjust * Time.deltaTime;
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		// alignment
		player.velocity = Vector3.RotateTowards(player.velocity, forwardDir * player.velocity.magnitude,
			board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		player.workingPosition		+= player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
		
		// The transform sits on the plane sampled before this frame's move, so it trails
		// workingPosition by one step.
		playerTransform.position	= player.oceanPlane.position;
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
		
		Vector3 worldVelocity		= player.velocity;
		player.splash.worldVelocity = worldVelocity * turnAmount;
		// The particle count is truncated to int, so nothing is emitted without turning or speed,
		// or when the product is below 1.
		player.splash.Emit((int)(player.velocity.magnitude * turnAmount * player.particleSpawnRate * Time.deltaTime));
	}

	//**************************************************

	public override bool CheckTransitions() {
		// Checked in order: a downward-facing normal sends the rider over the falls before any
		// other test.
		if (player.oceanPlane.normal.y < 0.0f) {
			targetState					= EPlayerState.E_PS_OVER_THE_FALLS;
			return true;
		}
		else if (player.TestSurfTransition()) {
			targetState					= EPlayerState.E_PS_SURFING;
			return true;
		}
		else if (player.velocity.magnitude < board.lieVelocityThreshold && player.endSurfTime > board.lieTimeThreshold) {
			targetState					= EPlayerState.E_PS_LIE_DOWN;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
