/*
 * Carries the player backwards over the wave's lip with a half-speed fall animation until the
 * working position passes the wave peak, then hands over to splash down. OnEnter pushes velocity
 * against the wave's z velocity and switches the camera to the tube view. Update only damps and
 * caps that velocity while keeping the board on the surface. Update records the world position
 * before moving each frame, so OnExit can turn the last frame's movement into a velocity for the
 * next state.
 */
using UnityEngine;

public class OverTheFallsState : PlayerState {
	//**************************************************
	
	private Vector3 lastWorldSpacePos;

	//**************************************************

	public OverTheFallsState () {
		
	}

	//**************************************************

	public override void OnEnter() {
		lastWorldSpacePos				= playerTransform.position;
		
		playerAnimation.animation.Play("falling_back");
		// The splash down state's OnExit sets this speed back to 1.
		playerAnimation.animation["falling_back"].speed = 0.5f;
		
		gameCamera.SetTransition(CameraState.InTube, 40.0f, 5.0f, 0.0f, 60.0f, 20.0f, 0.0f);
		ui.Disable(true);
		ui.timer.isPaused = false;

		// Only z is set, so x and y keep their current values.
		player.velocity.z				= -wave.velocity.z;
	}

	//**************************************************

	public override void OnExit() {
		// Moves the simulation to the crash point. The velocity below still comes from transform
		// positions, not from this jump.
		player.workingPosition			= wave.GetUnmodifiedCrashPosition(player.workingPosition.x);
		
		// estimate velocity from our behind-the-player moveement
		player.velocity					= (playerTransform.position - lastWorldSpacePos) / Time.deltaTime;
		
		// Caps the estimate at 8. A 0.3 unit step at 0.02 s gives 15, which is cut to 8 along the
		// same direction.
		if (player.velocity.magnitude > 8.0f) {
			player.velocity				= player.velocity.normalized * 8.0f;
		}
		
		ui.energy.WipeEnergy();
	}

	//**************************************************

	public override void Update() {
		// This is read before the transform moves, so it holds the previous frame's position by
		// the time OnExit runs.
		lastWorldSpacePos				= playerTransform.position;
		
		Quaternion rotation				= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir				= rotation * Vector3.forward;
		Vector3 rightDir				= rotation * Vector3.right;
		
		Vector3 forward					= forwardDir * board.quarterBoardLength;
		Vector3 right					= rightDir * board.halfBoardWidth;
		
		player.oceanPlane				= ocean.GetOceanPlane(player.workingPosition, forward, right);
		
		Quaternion reorientation		= Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
		
		rotation						= reorientation * rotation;
		
		playerTransform.rotation		= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		if (playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y) {
			player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
		}
		
		playerTransform.position		= player.oceanPlane.position;
		
		// Nothing accelerates the board here, so the entry velocity only decays.
		player.velocity					*= 1.0f - board.friction * Time.deltaTime;
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		player.workingPosition			+= player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
		
		float speedScale				= 0.5f;
		
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
		
		Vector3 worldVelocity			= player.velocity;
		player.splash.worldVelocity		= worldVelocity * speedScale;
		player.splash.Emit((int)(player.velocity.magnitude * speedScale * player.particleSpawnRate * Time.deltaTime));
	}

	//**************************************************

	public override bool CheckTransitions() {
		Vector3 peakPos = wave.GetUnmodifiedPeakPosition(player.workingPosition.x);
		
		// The check compares against the wave's unmodified peak at the player's x.
		if (player.workingPosition.z >= peakPos.z) {
			targetState					= EPlayerState.E_PS_SPLASH_DOWN;
			return true;
		}
		
		return false;
	}

	//**************************************************
}
