using UnityEngine;

public class InWaterState : PlayerState
{
	private bool peaked;
	
	public override void OnEnter()
	{
		playerAnimation.animation.PlayQueued("in_water");
		gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 2f, 6f, 60f, 20f, 1f);
		
		// used for wave sound to trigger only once per wave
		peaked = true;
		
		// wake
		player.wake.ResetWake(player.workingPosition);
	}
	
	public override void OnExit()
	{
	}
	
	public override void Update()
	{
		
		if(wave.TestPeak(player.transform.position, -2f, 0.5f)) {
			if(!peaked) {
				wave.PlayRandomWaveSound();
				gameCamera.Shake(new Vector3(0.4f, 0.6f, 0.5f), new Vector3(5f, 5f, 3f), new Vector3(0f, 0.3f, -0.7f), new Vector2(0.2f, 0.2f), new Vector2(4f, 5f), new Vector2(0f, 0.3f), 0.5f, 0.3f, 1f);
				peaked = true;
			}
		} else {
			peaked = false;
		}
		
		Quaternion bearing = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
		Vector3 forward = bearing * Vector3.forward;
		Vector3 right = bearing * Vector3.right;
		
		
		// follow wave profile
		player.velocity = Vector3.RotateTowards(player.velocity, forward * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		// update oceanPlane
		Vector3 boardFront = forward * board.quarterBoardLength;
		Vector3 boardSide = right * board.halfBoardWidth;
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, boardFront, boardSide);
		
		// make the underwater buoyancy more realistic...
		// can't use getOceanPlane for underwater, just seems too much of a hack for little benefit
		// instead use similar method used for floating objects offset / float in water
		player.oceanPlane.position = waveGenerator.CalculateGerstnerOffset(player.workingPosition);
		
		// align with oceanPlane
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, bearing, board.slerpSpeed * Time.deltaTime);
		
		// avoid massive leaps from large Y values
		if(playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y) {
			player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
		}
		
		playerTransform.position = player.oceanPlane.position;
		
		// update velocity
		Vector3 tiltForce = playerTransform.up * board.paddleTiltAcceleration;
		tiltForce.y = 0f;
		player.velocity += tiltForce * Time.deltaTime;
		
		// apply friction
		player.velocity *= 1f - 10f * board.friction * Time.deltaTime; // was paddle friction... need much greater
		if(player.velocity.magnitude > board.maxSpeed) {
			player.velocity = player.velocity.normalized * board.maxSpeed;
		}
		
		// update working position
		player.workingPosition += player.velocity * Time.deltaTime;
		
		player.LimitPlayerPosition();
	}
	
	public override bool CheckTransitions() {
		if(input.gamePadActive || input.tapCount > 1 || input.touchActive) {
			targetState = EPlayerState.E_PS_MOUNT_BOARD;
			return true;
		}
		
		return false;
	}
}
