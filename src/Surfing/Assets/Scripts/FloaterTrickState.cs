/*
 * Plays a trick chosen from energy and right-stick direction while the rider stays on the wave
 * top, awarding energy, score and an achievement on entry. After entry the clip's own progress
 * drives everything: a screenshot at its midpoint and, when it completes, a return to the floater
 * or the end of the ride. The heading is never changed; the rider only drifts along x under
 * friction.
 */
using UnityEngine;

//this is the exact same as trick state but with minor modifications
public class FloaterTrickState : PlayerState
{
	//state
	private string currentAnimation;

	private bool screenshotTaken;
	
	public FloaterTrickState()
	{
	}
	
	public override void OnEnter()
	{
		// Nose riding needs 2 energy and the stick pushed up more than sideways. Otherwise the
		// stick's x side and the goofy flag pick the 360 direction.
		if (ui.energy.currentEnergy >= 2f)
		{
			if ((ui.joystickRight.position.y) > Mathf.Abs(ui.joystickRight.position.x))
			{
				currentAnimation = "nose_riding";
				
				// ui stuff
				ui.energy.IncrementEnergy(.175f);
				// Score uses only the sideways speed, e.g. |velocity.x| 8 gives 800 points before
				// the drop multiplier.
				ui.score.AddScore(Mathf.Abs(player.velocity.x) * 100f * player.dropMultiplier);
				achievements.UnlockAchievement("Floater Nose Riding");
			}
			else if (ui.joystickRight.position.x < 0f)
			{
				if (playerAnimation.goofy)
					currentAnimation = "turn_360_right";					
				else
					currentAnimation = "turn_360_left";
					
				// ui stuff
				ui.energy.IncrementEnergy(.15f);
				ui.score.AddScore(Mathf.Abs(player.velocity.x) * 60f * player.dropMultiplier);
				achievements.UnlockAchievement("Floater 360");
			}
			else
			{
				if (playerAnimation.goofy)
					currentAnimation = "turn_360_left";
				else
					currentAnimation = "turn_360_right";

				// ui stuff
				ui.energy.IncrementEnergy(.15f);
				ui.score.AddScore(Mathf.Abs(player.velocity.x) * 60f * player.dropMultiplier);
				achievements.UnlockAchievement("Floater 360");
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
			ui.score.AddScore(Mathf.Abs(player.velocity.x) * 60f * player.dropMultiplier);
			achievements.UnlockAchievement("Floater 360");
		}

		playerAnimation.animation.Play(currentAnimation);
		
		timeManager.ModifyTime(playerAnimation.animation[currentAnimation].length, 
			.75f, .25f, .55f);
		
		// Reset on every entry, so each trick takes one screenshot.
		screenshotTaken = false;

		//increment stats
		SurfingStats.tricks ++;
		
		// audio
		player.audioBoardWave.volume = player.volumeMax * .5f;
		player.audioBoardWave.Play();
	}
	
	public override void OnExit()
	{
		// Rewind puts the clip back to its start, so its normalizedTime no longer reads as
		// finished.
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
			// Captured once, when the clip is halfway through.
			if (playerAnimation.animation[currentAnimation].normalizedTime >= .5f)
			{
				Screenshot.CaptureScreenshot();
				screenshotTaken = true;
			}
		}
		
		float friction = 3f;
		// Friction 3 slows faster than the floater's 2: at 60 fps velocity is scaled by 0.95 each
		// frame.
		player.velocity *= (1f - 1f * friction * Time.deltaTime);
		player.workingPosition.x += player.velocity.x * Time.deltaTime;
		
		if (wave.state != WaveState.Nothing)
		{
			if ((wave.transform.position.z - player.workingPosition.z) < 20f)
			{
				player.workingPosition = wave.GetUnmodifiedWaveTop(player.workingPosition);
			}
		}
		
		player.LimitPlayerPosition();
		
		// The heading is read but not changed, so the spin exists only in the animation.
		Quaternion rotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
		Vector3 forward = rotation * Vector3.forward;
		Vector3 right = rotation * Vector3.right;
		
		Vector3 quarterBoardForward = forward * board.quarterBoardLength;
		Vector3 halfBoardRight = right * board.halfBoardWidth;

		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, quarterBoardForward, halfBoardRight);
		
		playerTransform.position = waveGenerator.CalculateOffset(player.workingPosition);
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, rotation, board.slerpSpeed * Time.deltaTime);
		
		player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
		
		// particle system
		float particleMultiplier = friction;
		player.splash.worldVelocity = player.velocity * particleMultiplier;
		player.splash.Emit((int)(player.velocity.magnitude * particleMultiplier * 
			player.particleSpawnRate * Time.deltaTime));
	}
	
	public override bool CheckTransitions()
	{
		EWaveRegion currentRegion = wave.GetWaveRegion(player.workingPosition.x);
		
		// A breaking lip under the rider ends the trick in a fall at any point of the clip.
		if (wave.state == WaveState.Breaking && (currentRegion == EWaveRegion.E_WR_CAPL || 
			currentRegion == EWaveRegion.E_WR_IL || currentRegion == EWaveRegion.E_WR_OL ||
			currentRegion == EWaveRegion.E_WR_CAPR))
		{	
			targetState = EPlayerState.E_PS_FALLING;
			return true;
		}
		
		if (playerAnimation.animation[currentAnimation].normalizedTime >= 1f)
		{
			// Relies on WaveState order: states declared before Breaking end the ride, while
			// Breaking and later states return to the floater.
			if (wave.state < WaveState.Breaking)
				targetState = EPlayerState.E_PS_END_SURFING;
			else
				targetState = EPlayerState.E_PS_FLOATER;
				
			return true;
		}
		
		return false;
	}
}
