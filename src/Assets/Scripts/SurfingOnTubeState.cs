/*
 * Drives the rider inside the tube. On entry it plays the tube clip, starts board audio, switches
 * the camera to the floater view and sets z velocity relative to the wave. Each frame it adds
 * energy and score scaled by wave height, the score also by dropMultiplier from the drop state,
 * then steers, blends clips and accelerates along the ocean slope with no friction. Unlike end
 * surfing, the board's rotation is eased toward the heading only, not tilted to the surface
 * normal. CheckTransitions picks falling, end surfing, drop or surfing from speed, the wave edge
 * test, steepness and the distance to the wave.
 */
using UnityEngine;

public class SurfingOnTubeState : PlayerState {
	//**************************************************

	public SurfingOnTubeState () {
		
	}

	//**************************************************

	public override void OnEnter() {
		playerAnimation.animation.Play("tube_riding");
		player.audioBoardCut.Play();
		player.audioBoardWave.Play();
		
		gameCamera.SetTransition(CameraState.Floater, 5.0f, 2.0f, 6.0f, 60.0f, 20.0f, 1.5f);
		
		player.velocity.z = wave.velocity.z - 2.0f;
	}

	//**************************************************

	public override void OnExit() {
		player.audioBoardCut.Stop();
		player.audioBoardWave.Stop();
	}

	//**************************************************

	public override void Update() {
		
		SurfingStats.surfTime += Time.deltaTime;
		
		// update the player's energy
		float energyScalar = 0.025f;
		// Energy grows by 0.025 per unit of wave height per second; a 4-high wave gives 0.1 per
		// second.
		ui.energy.IncrementEnergy(energyScalar * wave.maxHeight * Time.deltaTime);
		
		float scoreScalar = 25.0f;
		// A 4-high wave with dropMultiplier 2 adds 200 score per second.
		ui.score.AddScore(wave.maxHeight * Time.deltaTime * scoreScalar * player.dropMultiplier);
		
		player.workingRotation += input.playerRelativeTilt.x * board.tiltTurnSpeed * Time.deltaTime;
		
		player.LimitWorkingRotation();
		
		float turnScalar		= 5.0f;
		float slowDownScalar	= 5.0f;
		
		float playerInputDir = input.playerRelativeTilt.x * turnScalar;
		float slowDownAmount = Mathf.Clamp01(-input.playerRelativeTilt.z * slowDownScalar);
		
		// Slowing cancels turning; tilt x -0.2 gives input -1, so rightTurning is 1 unless
		// backward tilt subtracts from it.
		float leftTurning	= Mathf.Clamp01(Mathf.Clamp01(playerInputDir) - slowDownAmount);
		float rightTurning	= Mathf.Clamp01(Mathf.Clamp01(-playerInputDir) - slowDownAmount);
		float straight		= Mathf.Clamp01(1.0f - (leftTurning + rightTurning + slowDownAmount));
		
		// blend the animations
		float blendSpeed = 0.2f;
		playerAnimation.animation.Blend("tube_riding", straight, blendSpeed);
		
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
		
		Quaternion workingRotation = Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 workingForward = workingRotation * Vector3.forward;
		Vector3 workingRight = workingRotation * Vector3.right;
		
		Vector3 forward = workingForward * board.quarterBoardLength;
		Vector3 right = workingRight * board.halfBoardWidth;
		
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, forward, right);
		
		player.audioBoardCut.volume = Mathf.Lerp(player.audioBoardCut.volume,
			0.5f * player.volumeMax * Mathf.Clamp01(Mathf.Abs(input.playerRelativeTilt.x) * 10.0f),
			Time.deltaTime * 10.0f);
		
		// The target is yaw only, so the board stays level rather than following the tube wall's
		// normal.
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, workingRotation, board.slerpSpeed * Time.deltaTime);
		
		// Full slope push with no friction step after it, so only the speed cap limits speed.
		Vector3 acceleration		= player.oceanPlane.normal * board.tiltAcceleration;
		acceleration.y				= 0.0f;
		acceleration				= Vector3.RotateTowards(acceleration, workingForward * acceleration.magnitude,
			board.maxAccelerationAngleChange, board.maxAccelerationMagnitudeChange);
		player.velocity				+= acceleration * Time.deltaTime;
		player.velocity.y			= 0.0f;
		
		// Used only for the splash, since this state applies no turn-based friction.
		float turnAmount = Mathf.Abs(leftTurning - rightTurning);
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		// alignment
		player.velocity = Vector3.RotateTowards(player.velocity, workingForward * player.velocity.magnitude,
			board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		player.workingPosition += player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
		
		// Placed on the plane sampled before the move, trailing workingPosition by one frame.
		playerTransform.position = player.oceanPlane.position;
		
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
		
		Vector3 worldVelocity = player.velocity;
		player.splash.worldVelocity = worldVelocity * turnAmount;
		player.splash.Emit((int)(player.velocity.magnitude * turnAmount * player.particleSpawnRate * Time.deltaTime));
	}

	//**************************************************

	public override bool CheckTransitions() {
		// Low speed is tested first, so a slow rider falls even at the wave's edge.
		if (player.velocity.magnitude < board.fallSpeed) {
			targetState = EPlayerState.E_PS_FALLING;
			return true;
		}
		
		float steepness = wave.GetSteepnessAtPos(player.workingPosition);
		
		// TestLeft goes ahead of every steepness check.
		if (wave.TestLeft(player.workingPosition)) {
			targetState = EPlayerState.E_PS_END_SURFING;
			return true;
		}
		else if (steepness <= -180.0f) {
			// At steepness of -180 or less, the distance from the wave decides between a fall and
			// a drop.
			float radius = wave.GetRadius(player.workingPosition.x);
			
			// if we're too far from the wave we take a spill
			if (radius > 2.0f) {
				targetState = EPlayerState.E_PS_FALLING;
				return true;
			}
			
			targetState = EPlayerState.E_PS_DROP;
			return true;
		}
		else if (steepness > 45.0f) {
			targetState = EPlayerState.E_PS_DROP;
			return true;
		}
		else if (steepness > 0.0f) {
			targetState = EPlayerState.E_PS_SURFING;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
