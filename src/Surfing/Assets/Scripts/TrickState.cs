/*
 * Plays a surface trick chosen from energy and right-stick direction, awarding energy, score and
 * an achievement on entry, while Update keeps the normal board physics running underneath. The
 * board's tilt on the water and the wave's pressure accelerate the rider, friction and a speed cap
 * slow it, and the velocity is steered toward the heading. The state lasts as long as the clip,
 * then returns to surfing.
 */
using UnityEngine;

public class TrickState : PlayerState
{
	//state
	private string currentAnimation;

	private bool screenshotTaken;
	
	public TrickState()
	{			
	}
	
	public override void OnEnter()
	{
		// audio
		player.audioBoardWave.volume = player.volumeMax * .5f;
		player.audioBoardWave.Play();
		
		// Nose riding needs 2 energy and the stick pushed down more than sideways; below 2 energy
		// only 360s are possible. The two tiers read stick x in opposite senses: at 2 or more
		// energy, x above 0 gives the goofy right turn; below 2, x below 0 does.
		if (ui.energy.currentEnergy >= 2f)
		{
			if (-ui.joystickRight.position.y > Mathf.Abs(ui.joystickRight.position.x))
			{
				currentAnimation = "nose_riding";
				
				// ui stuff
				ui.energy.IncrementEnergy(.175f);
				ui.score.AddScore(player.velocity.magnitude * 20f * player.dropMultiplier);
				achievements.UnlockAchievement("Nose Riding");
			}
			else if (ui.joystickRight.position.x > 0f)
			{
				if (playerAnimation.goofy)
					currentAnimation = "turn_360_right";					
				else
					currentAnimation = "turn_360_left";
				
				// ui stuff
				ui.energy.IncrementEnergy(.15f);
				ui.score.AddScore(player.velocity.magnitude * 10f * player.dropMultiplier);
				achievements.UnlockAchievement("360");
			}
			else
			{
				if (playerAnimation.goofy)
					currentAnimation = "turn_360_left";				
				else
					currentAnimation = "turn_360_right";
					
				// ui stuff
				ui.energy.IncrementEnergy(.15f);
				ui.score.AddScore(player.velocity.magnitude * 10f * player.dropMultiplier);
				achievements.UnlockAchievement("360");
			}
		}
		else
		{
			if (ui.joystickRight.position.x < 0f)
			{
				if (playerAnimation.goofy)
					currentAnimation = "turn_360_right";
				else
					currentAnimation = "turn_360_left";
			}
			else if (playerAnimation.goofy)
					currentAnimation = "turn_360_left";
			else
				currentAnimation = "turn_360_right";
			
			// ui stuff
			ui.energy.IncrementEnergy(.15f);
			ui.score.AddScore(player.velocity.magnitude * 10f * player.dropMultiplier);
			achievements.UnlockAchievement("360");
		}
		
		playerAnimation.animation.Play(currentAnimation);
		
		timeManager.ModifyTime(playerAnimation.animation[currentAnimation].length, 
			.75f, .25f, .55f);
		
		// Reset on every entry, so each trick gets one midpoint screenshot.
		screenshotTaken = false;
		
		//increment stats
		SurfingStats.tricks ++;
	}
	
	public override void OnExit()
	{
		playerAnimation.animation.Rewind(currentAnimation);
		
		// audio
		player.audioBoardWave.Stop();
		player.audioBoardWave.volume = player.volumeMax * .1f;
	}
	
	public override void Update()
	{
		// general information
		SurfingStats.surfTime += Time.deltaTime;
			
		if (!screenshotTaken)
		{
			if (playerAnimation.animation[currentAnimation].normalizedTime >= .5f)
			{
				Screenshot.CaptureScreenshot();
				screenshotTaken = true;
			}
		}
		
		Quaternion rotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
		Vector3 forward = rotation * Vector3.forward;
		Vector3 right = rotation * Vector3.right;
		
		Vector3 quarterBoardForward = forward * board.quarterBoardLength;
		Vector3 halfBoardRight = right * board.halfBoardWidth;
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, quarterBoardForward, halfBoardRight);
		
		//orient player to normal
		Vector3 normal = player.oceanPlane.normal;
		
		Quaternion additional = Quaternion.FromToRotation(Vector3.up, normal);
		rotation = additional * rotation;
		
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, rotation, 
			board.slerpSpeed * Time.deltaTime);
			
		// Only the horizontal part of the water normal accelerates the board, so a tilted surface
		// pushes it downhill and a level one gives no push.
		Vector3 acceleration = player.oceanPlane.normal * board.tiltAcceleration;
		acceleration.y = 0f;
		// RotateTowards limits how far the push turns toward the heading; its angle and magnitude
		// limits apply per frame and are not scaled by deltaTime.
		acceleration = Vector3.RotateTowards(acceleration, forward * acceleration.magnitude,
			board.maxAccelerationAngleChange, board.maxAccelerationMagnitudeChange);
		
		acceleration += wave.GetPressureForce(player.workingPosition);

		player.velocity += acceleration * Time.deltaTime;
		player.velocity.y = 0f;
		
		//friction
		float friction = 2f;
		// The friction scale is board.friction times 2, e.g. 0.5 at 60 fps multiplies velocity by
		// about 0.983; speed is then capped at maxSpeed.
		player.velocity *= (1f - board.friction * friction * Time.deltaTime);
		if (player.velocity.magnitude > board.maxSpeed)
			player.velocity = player.velocity.normalized * board.maxSpeed;
        
		// Steering pulls the velocity toward the heading at its current length, within the board's
		// per-frame limits.
		player.velocity = Vector3.RotateTowards(player.velocity, forward * player.velocity.magnitude,
			board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);

		player.workingPosition += player.velocity * Time.deltaTime;
		player.LimitPlayerPosition();	
		// The plane was sampled before this frame's move, so the transform sits at the surface
		// point of the pre-move position.
		playerTransform.position = player.oceanPlane.position;
		
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
		
		// particle system
		float particleMultiplier = friction;
		player.splash.worldVelocity = player.velocity * particleMultiplier;
		player.splash.Emit((int)(player.velocity.magnitude * particleMultiplier * 
			player.particleSpawnRate * Time.deltaTime));
	}
	
	public override bool CheckTransitions()
	{
		// There is no fall check; this state leaves only when the clip completes, and always to
		// surfing.
		if (playerAnimation.animation[currentAnimation].normalizedTime >= 1f)
		{
			targetState = EPlayerState.E_PS_SURFING;
			return true;
		}
		
		return false;
	}
}
