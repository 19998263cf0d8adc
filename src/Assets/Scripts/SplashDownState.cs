/*
 * Drops the player into the water after going over the falls, sinks them below the surface, and
 * hands over to resurfacing once they start rising again. Update applies gravity above the
 * surface, and an upward push with friction at or below it. Height is integrated on the transform,
 * while x and z are integrated on the working position. The landed flag is reset in OnEnter, so
 * the splash sound plays only on the first frame at or below the surface.
 */
using UnityEngine;

public class SplashDownState : PlayerState {
	//**************************************************
	
	private bool landed;

	//**************************************************

	public SplashDownState () {

	}

	//**************************************************

	public override void OnEnter() {
		gameCamera.SetTransition(CameraState.TrackPlayer, 10.0f, 2.0f, 0.0f, 60.0f, 20.0f, -6.0f);
		gameCamera.SetBackgroundSound();
		gameCamera.Shake(new Vector3(0.4f, 0.4f, 0.4f), new Vector3(20.0f, 20.0f, 20.0f), new Vector3(0.0f, 0.3f, 0.7f), new Vector2(0.2f, 0.2f), new Vector2(20.0f, 20.0f),
			new Vector2(0.0f, 0.7f), 0.5f, 0.3f, 1.0f);

		// The flag is cleared on each entry, so every splash down plays its sound once.
		landed							= false;
	}

	//**************************************************

	public override void OnExit() {
		// This restores normal speed to the clip that the falls state slowed to 0.5.
		playerAnimation.animation["falling_back"].speed = 1.0f;
	}

	//**************************************************

	public override void Update() {
		
		Quaternion rotation				= Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
		Vector3 forwardDir				= rotation * Vector3.forward;
		Vector3 rightDir				= rotation * Vector3.right;
		
		Vector3 forward					= forwardDir * board.quarterBoardLength;
		Vector3 right					= rightDir * board.halfBoardWidth;
		
		player.oceanPlane				= ocean.GetOceanPlane(player.workingPosition, forward, right);
		player.oceanPlane.position		= waveGenerator.CalculateGerstnerOffset(player.workingPosition);
		
		playerTransform.rotation		= Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		if (playerTransform.position.y > player.oceanPlane.position.y) {
			// gravity
			player.velocity.y -= 9.8f * Time.deltaTime;
		}
		else {
			// The first frame at or below the surface sets the flag, so the sound does not repeat.
			if (!landed) {
				landed = true;
				playerAnimation.PlaySplash2Audio();
			}
			
			// Under water, velocity.y climbs by 5 per second. From -6 it turns positive after
			// about 1.2 s, a little sooner because friction also shrinks it.
			player.velocity.y += 5.0f * Time.deltaTime;
			player.velocity *= 1.0f - board.friction * Time.deltaTime;
		}
		
		// maxSpeed
		if (player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		// Height is not added to the working position, because the transform carries it below.
		player.workingPosition.x		+= player.velocity.x * Time.deltaTime;
		player.workingPosition.z		+= player.velocity.z * Time.deltaTime;
		
		player.LimitPlayerPosition();
		
		playerTransform.position		= new Vector3(player.oceanPlane.position.x, playerTransform.position.y + player.velocity.y * Time.deltaTime,
			player.oceanPlane.position.z);
	}

	//**************************************************

	public override bool CheckTransitions() {
		// This needs the player both rising and still under the surface. Frames that are still
		// sinking, or already above the surface, keep this state.
		if (player.velocity.y > 0.0f) {
			if (playerTransform.position.y < player.oceanPlane.position.y) {
				targetState = EPlayerState.E_PS_RESURFACE;
				return true;
			}
		}
		
		return false;
	}

	//**************************************************
}
