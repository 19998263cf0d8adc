/*
 * Paddling state. Each frame the left joystick turns and pushes the board, and an arrow press can
 * jump the working position to the arrow's target. The board is then laid onto the sampled ocean
 * plane, and tilt, friction and a speed cap shape the velocity before the working position
 * advances. Wave crests give one sound and camera shake per crossing. CheckTransitions tests going
 * over the falls, standing, sit-turn and diving in that order, and the first match wins.
 */
using UnityEngine;

public class PaddleState : PlayerState
{
	/// <summary>
	/// Forward part of the stick from the last Update, kept so CheckTransitions can test for a
	/// sit-turn.
	/// </summary>
	private float dotForward;
	private bool peaked;
	
	
	public override void OnEnter()
	{
		dotForward = 0f;
		// Starting false means a crest already under the player on entry plays its sound at once.
		peaked = false; // used for wave sound
	}
	
	public override void OnExit()
	{
	}
	
	public override void Update()
	{
		// TestPeak stays true while the player is on a crest, so the flag limits the sound and
		// shake to its first frame and re-arms once the player is off it.
		if(wave.TestPeak(player.transform.position, -2f, 0.5f)) {
			if(!peaked) {
				wave.PlayRandomWaveSound();
				gameCamera.Shake(new Vector3(0.4f, 0.6f, 0.5f), new Vector3(5f, 5f, 3f), new Vector3(0f, 0.3f, -0.7f), new Vector2(0.2f, 0.2f), new Vector2(4f, 5f), new Vector2(0f, 0.3f), 0.5f, 0.3f, 1f);
				peaked = true;
			}
		} else {
			peaked = false;
		}

		if(arrow.IsPressed()) {
			// The jump happens before physics; velocity then still moves the player from the new
			// point this frame.
			player.workingPosition = arrow.targetPoint;
			ui.tutorial.ArrowPressed();
		} else if(input.gamePadActive) {
			if(GamePadController.Instance.CurrentDevice.IsButtonDown(GamePadButton.Button_Y)) {
				player.workingPosition = arrow.targetPoint;
				ui.tutorial.ArrowPressed();
			}
		}
				
		Quaternion bearing = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
		
		Vector3 forward = bearing * Vector3.forward;
		Vector3 right = bearing * Vector3.right;
		// Projects the stick (x, y) onto the heading in the XZ plane; with heading 0, forward is
		// (0,0,1) and right (1,0,0), so stick (0.5, 0.8) gives dotForward 0.8 and dotRight 0.5.
		dotForward = ui.joystickLeft.position.x * forward.x + ui.joystickLeft.position.y * forward.z;
		float dotRight = ui.joystickLeft.position.x * right.x + ui.joystickLeft.position.y * right.z;
		
		Vector3 thrust = Vector3.zero;
		float magnitude = ui.joystickLeft.position.magnitude;
		if(magnitude > 0f) {
			// 0.707 is about cos 45°, so a full-length stick must point within about 45° of the
			// heading, and shorter pushes must point closer to straight ahead.
			if(dotForward > 0.707f) { // forward thrust
				// play forward stroke
				playerAnimation.animation.CrossFade("paddle_front");
				// apply turning
				player.workingRotation += dotRight * board.paddleTurnSpeed * 0.5f * Time.deltaTime;
				// Forward strokes turn at half rate with full thrust; the sideways strokes below
				// turn at full rate with half thrust.
				thrust = playerTransform.forward * magnitude * board.paddleStrength;
			} else { // sideways thrust only
				// play sideways strokes
				if(dotRight > 0f) {
					// Goofy stance mirrors which side the stroke clip plays on.
					if(playerAnimation.goofy) {
						playerAnimation.animation.CrossFade("paddle_right");	
					} else {
						playerAnimation.animation.CrossFade("paddle_left");
					}
				} else {
					if(playerAnimation.goofy) {
						playerAnimation.animation.CrossFade("paddle_left");
					} else {
						playerAnimation.animation.CrossFade("paddle_right");
					}
				}
				// apply turning
				player.workingRotation += dotRight * board.paddleTurnSpeed * Time.deltaTime;
				thrust = playerTransform.forward * magnitude * board.paddleStrength * 0.5f;
			}
		} else { // no left stick input
			playerAnimation.animation.CrossFade("paddle_idle");
		}
		
		// Clamped only after both turning branches have changed the rotation.
		player.LimitWorkingRotation();
		
		// update velocity
		player.velocity += thrust * Time.deltaTime;
		// Swings the velocity toward the new heading while aiming at the same speed, limited per
		// call by the board's angle and magnitude steps.
		player.velocity = Vector3.RotateTowards(player.velocity, forward * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		// check for surface steepness and transition to standing
		// if steep enough and going slower than tube surf criterion
		// ... done in CheckTransitions ()

		
		// update oceanPlane (use workingPosition as centre)
		Vector3 boardFront = forward * board.quarterBoardLength;
		Vector3 boardSide = right * board.halfBoardWidth;
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, boardFront, boardSide);
		
		// align with oceanPlane
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
		// Tilts the yaw-only bearing so its up axis matches the ocean normal; the Slerp below
		// eases toward it instead of snapping.
		bearing = rotation * bearing;
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, bearing, board.slerpSpeed * Time.deltaTime);
		
		// avoid massive leaps from large Y values
		if(playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y) {
			// Limits falling to 9.8·deltaTime per frame; at deltaTime 0.02, a player at y 3 over
			// water at y 0 drops only to 2.804. Rising is not limited.
			player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
		}
		
		playerTransform.position = player.oceanPlane.position;
		
		// update velocity
		Vector3 tiltForce = player.oceanPlane.normal * board.paddleTiltAcceleration;
		// Keeps only the horizontal part of the normal, so the board drifts down the slope of the
		// water.
		tiltForce.y = 0f;
		player.velocity += tiltForce * Time.deltaTime;
		
		// apply friction
		player.velocity *= 1f - board.friction * Time.deltaTime;
		if(player.velocity.magnitude > board.paddleMaxSpeed) {
			player.velocity = player.velocity.normalized * board.paddleMaxSpeed;
		}
		
		// update working position
		player.workingPosition += player.velocity * Time.deltaTime;
		player.LimitPlayerPosition();
		
		// update wake
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
	}
	
	public override bool CheckTransitions() {
		// A normal with negative y means the surface under the board faces downward.
		if(player.oceanPlane.normal.y < 0.0f) {
			targetState = EPlayerState.E_PS_OVER_THE_FALLS;
			return true;
		}
		
		// Only the z component of velocity is compared, not the full speed.
		if(player.velocity.z < board.minSurfVelocity) {
			float heightSurround = wave.GetSteepnessAtPos(playerTransform.position);
			if(heightSurround > board.minSurfAngle) {
				targetState = EPlayerState.E_PS_STANDING;
				return true;
			}
		}
		
		// sit-turn
		if(dotForward < 0f && ui.joystickLeft.position.magnitude >= 0.9f) {
			targetState = EPlayerState.E_PS_SIT_TURN;
			return true;
		}		
		
		// diving
		if(ui.joystickLeft.tapCount > 1 || ui.joystickRight.tapCount > 1) {
			// Diving needs more than 10 units of distance from the beach. The taps are cleared
			// only when a dive starts, so a double tap made closer in stays counted.
			if(player.GetBeachDistance() > 10f) {
				ui.joystickLeft.tapCount = 0;
				ui.joystickRight.tapCount = 0;
				targetState = EPlayerState.E_PS_DIVE;
				return true;
			}
		}		
		
		
		return false;
	}
}
