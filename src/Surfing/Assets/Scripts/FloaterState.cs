/*
 * Keeps the rider on the wave top, turning the board to 90 or 270 degrees by the sign of its x
 * speed. Each frame friction bleeds off speed, and the state pays energy and score by wave height.
 * When speed falls below the board's fall speed, the turn is pushed 45 degrees further, and once
 * that heading is reached the rider returns to surfing or the tube. CheckTransitions also tracks
 * how long the right stick has been held, and a long enough hold starts a floater trick.
 */
using UnityEngine;

public class FloaterState : PlayerState
{	
	private float targetRotation;
	private bool endingFloater;
	private float lerpValue;
	private float lerpRate = 1f;
	
	//trick info
	private bool buttonPressed;
	/// <summary>
	/// Time.time at which the current stick hold began; set in CheckTransitions.
	/// </summary>
	private float buttonPressTime;
	
	public FloaterState()
	{
	}
	
	public override void OnEnter()
	{
		// Zero x speed counts as leftward and aims at 270.
		if (player.velocity.x > 0f)
			targetRotation = 90f;
		else
			targetRotation = 270f;	

		Vector3 newPosition = wave.GetUnmodifiedWaveTop(player.workingPosition);
		player.workingPosition = newPosition;
		
		gameCamera.SetTransition(CameraState.Floater, 5f, 4f, 6f, 60f, 20f, 1.5f);
		
		playerAnimation.animation.Play("tube_riding");
		endingFloater = false;
		lerpValue = 0f;
		float lerpTime = .5f;
		lerpRate = 1f / lerpTime;
		
		//trick info
		buttonPressed = false;
		buttonPressTime = 0f;
		
		//audio
		player.audioBoardWave.volume = player.volumeMax * .5f;
		player.audioBoardWave.Play();
	}
	
	public override void OnExit()
	{
		player.velocity.z = wave.velocity.z - board.maxSpeed;
		
		//audio
		player.audioBoardWave.Stop();
		player.audioBoardWave.volume = player.volumeMax * .1f;
	}
	
	public override void Update()
	{
		// general information
		SurfingStats.surfTime += Time.deltaTime;
			
		// amount of energy to provide
		float energyModifier = .0125f;
		// Per-second rates scaled by deltaTime, e.g. wave height 4 gives .0125 * 4 = 0.05 energy
		// and 12.5 * 4 = 50 points per second before the drop multiplier.
		ui.energy.IncrementEnergy(energyModifier * wave.maxHeight * Time.deltaTime);
		
		// points to provide
		float pointModifier = 12.5f;
		ui.score.AddScore(wave.maxHeight * Time.deltaTime * pointModifier * player.dropMultiplier);
		
		// Not clamped. Mathf.Lerp clamps its t, so once lerpValue passes 1 the heading is held on
		// target, and CheckTransitions treats lerpValue > 1 as the entry turn being done.
		lerpValue += lerpRate * Time.deltaTime;
		
		if (!endingFloater)
		{
			// Happens once, when friction has slowed the rider under fallSpeed. The target swings
			// 45 degrees further and the lerp restarts.
			if (player.velocity.magnitude < board.fallSpeed)
			{
				endingFloater = true;
				
				if (targetRotation == 90f)
					targetRotation = 135f;
				else
					targetRotation = 225f;
				
				lerpValue = 0f;
			}
		}
		
		// Lerping from the current heading with a growing t eases the turn in, reaching the target
		// when t hits 1 after 0.5 s.
		player.workingRotation = Mathf.Lerp(player.workingRotation, targetRotation, lerpValue);
		player.LimitWorkingRotation();
		
		float friction = 2f;
		// Exponential slowdown: friction 2 at 60 fps scales velocity by about 0.967 each frame.
		// Only the x component moves the rider here.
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
		// The splash count is truncated to an int each frame, so at low speed a frame can emit
		// none.
		player.splash.worldVelocity = player.velocity * particleMultiplier;
		player.splash.Emit((int)(player.velocity.magnitude * particleMultiplier * 
			player.particleSpawnRate * Time.deltaTime));
	}
	
	public override bool CheckTransitions()
	{
		// Records the first frame of a stick hold, and releasing the stick resets it. This runs
		// before every early return, so the hold time stays current.
		if (ui.joystickRight.position.magnitude > 0f)
		{
			if (!buttonPressed)
				buttonPressTime = Time.time;
			
			buttonPressed = true;
		}
		else
			buttonPressed = false;
		
		// With no wave, or with wave z minus rider z above 20, the ride ends.
		if (wave.state == WaveState.Nothing || (wave.transform.position.z - player.workingPosition.z) > 20f)
		{
			targetState = EPlayerState.E_PS_END_SURFING;
			return true;
		}
		
		EWaveRegion currentRegion = wave.GetWaveRegion(player.workingPosition.x);
		
		if (wave.state == WaveState.Breaking && (currentRegion == EWaveRegion.E_WR_CAPL ||
			currentRegion == EWaveRegion.E_WR_IL || currentRegion == EWaveRegion.E_WR_OL ||
			currentRegion == EWaveRegion.E_WR_CAPR))
		{
			targetState = EPlayerState.E_PS_FALLING;
			return true;
		}
		
		if (endingFloater)
		{
			// The ending turn counts as done within half a degree of its target.
			if (Mathf.Abs(player.workingRotation - targetRotation) < .5f)
			{
				if (wave.breaking)
				{
					if (currentRegion == EWaveRegion.E_WR_CAPL || currentRegion == EWaveRegion.E_WR_IL ||
					    currentRegion == EWaveRegion.E_WR_OL || currentRegion == EWaveRegion.E_WR_CAPR)
					{
						targetState = EPlayerState.E_PS_SURFING_ON_TUBE;
						return true;
					}
					else
					{
						targetState = EPlayerState.E_PS_SURFING;
						return true;
					}
				}
				else
				{
					targetState = EPlayerState.E_PS_SURFING;
					return true;
				}
			}
		}
		else
		{
			// A trick needs the entry turn finished, at least 1 energy and the stick held for more
			// than a quarter second.
			if (lerpValue > 1f && ui.energy.currentEnergy >= 1f &&
				buttonPressed && (Time.time - buttonPressTime > .25f))
			{
				targetState = EPlayerState.E_PS_FLOATER_TRICK;
				return true;
			}
		}
		
		return false;
	}
}
