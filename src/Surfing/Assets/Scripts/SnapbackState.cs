/*
 * Performs a snapback: a 180 degree heading turn timed to the chosen clip, with the x speed
 * reversed a quarter of the way through. On entry it checks the carve manager's most recent carve.
 * A quick carve in the same direction just before scores as a carving 360; anything else is a
 * plain snapback. Update moves the rider by its full velocity, snaps it to the wave when near, and
 * tilts it to the water. CheckTransitions sends the rider to falling, or to a surfing state by
 * region once the clip ends.
 */
using UnityEngine;

public class SnapbackState : PlayerState
{
	private float turningRate;
	
	//state
	private float lerpValue;
	private float lerpRate;
	private string currentAnimation;
	
	private bool velocitySwitched;
	
	public SnapbackState()
	{
	}
	
	public override void OnEnter()
	{
		gameCamera.SetTransition(CameraState.Floater, 5f, 2f, 6f, 60f, 20f, 1.5f);
		
		// A heading above 180 turns at -180, otherwise at +180; goofy riders swap the left and
		// right clips.
		if (player.workingRotation > 180f)
		{
			if (playerAnimation.goofy)
				currentAnimation = "snapback_right";
			else
				currentAnimation = "snapback_left";

			turningRate = -180f;
		}
		else
		{
			if (playerAnimation.goofy)
				currentAnimation = "snapback_left";
			else
				currentAnimation = "snapback_right";

			turningRate = 180f;
		}
		
		bool carved360 = false;
		// carveInfo is read as a ring buffer: the previous entry is carveIndex - 1, wrapping to
		// the last slot, e.g. index 0 with size 8 reads slot 7.
		int previousTurnIndex = player.carveManager.carveIndex - 1;
		if (previousTurnIndex < 0) previousTurnIndex = player.carveManager.carveSize - 1;
		
		float diff = .2f;
		// Counts as a carving 360 only if that carve ended less than 0.2 s ago, lasted under 0.5 s
		// and turned the same way as this snapback.
		if (Time.time - player.carveManager.carveInfo[previousTurnIndex].endTime < diff)
		{
			float completedTurnTime = .5f;
			float carveTime = player.carveManager.carveInfo[previousTurnIndex].endTime - 
				player.carveManager.carveInfo[previousTurnIndex].startTime;
			
			if (carveTime < completedTurnTime && 
				((turningRate > 0f) == player.carveManager.carveInfo[previousTurnIndex].right))
			{
				carved360 = true;
			}
		}
		
		if (carved360)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Carving 360");
			
			achievements.UnlockAchievement("Carving 360");
			
			// ui stuff
			ui.energy.IncrementEnergy(.175f);
			ui.score.AddScore(player.velocity.magnitude * 30f * player.dropMultiplier);
		}
		else
		{
			achievements.UnlockAchievement("Snapback");
			
			// ui stuff
			ui.energy.IncrementEnergy(.15f);
			ui.score.AddScore(player.velocity.magnitude * 15f * player.dropMultiplier);
		}
		
		float animationTime = playerAnimation.animation[currentAnimation].length;
		playerAnimation.animation.Play(currentAnimation);
		
		// Spreads the 180 degrees over the clip, e.g. a 0.9 s clip turns 200 degrees per second.
		turningRate /= animationTime;
		
		//state information
		lerpValue = 0f;
		lerpRate = 1f / animationTime;
		
		velocitySwitched = false;
		
		//increment stats
		SurfingStats.tricks ++;
	}
	
	public override void OnExit()
	{
		// Leaves with a z speed 10 below the wave's.
		player.velocity.z = wave.velocity.z - 10f;
	}
	
	public override void Update()
	{
		// general information
		SurfingStats.surfTime += Time.deltaTime;
			
	    lerpValue += lerpRate * Time.deltaTime;
    	if (lerpValue > 1f)
			lerpValue = 1f;
		
		// At a quarter of the clip the x direction reverses once, with a swish sound and a
		// screenshot.
		if (lerpValue > .25f && !velocitySwitched)
		{
			player.audioBoardSwish1.Play();
			player.velocity.x = -player.velocity.x;
			velocitySwitched = true;
			
			Screenshot.CaptureScreenshot();
		}
		
		// The heading advances by rate times time, not by a lerp, so the total reaches about 180
		// degrees when lerpValue reaches 1.
		player.workingRotation += turningRate * Time.deltaTime;
		player.LimitWorkingRotation();
		// All three velocity components move the rider here, unlike in the floater states.
		player.workingPosition += player.velocity * Time.deltaTime;
		
		// Within 20 units in z of an active wave, the rider is snapped to the wave top in the lip
		// regions and to the peak elsewhere.
		if (wave.state != WaveState.Nothing)
		{
			if ((wave.transform.position.z - player.workingPosition.z) < 20f)
			{
				EWaveRegion currentRegion = wave.GetWaveRegion(player.workingPosition.x);
				if (currentRegion == EWaveRegion.E_WR_CAPL || currentRegion == EWaveRegion.E_WR_IL ||
					currentRegion == EWaveRegion.E_WR_OL || currentRegion == EWaveRegion.E_WR_CAPR)
					player.workingPosition = wave.GetUnmodifiedWaveTop(player.workingPosition);
				else
					player.workingPosition = wave.GetUnmodifiedPeakPosition(player.workingPosition.x);
			}
		}
		
		Quaternion rotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
		Vector3 forward = rotation * Vector3.forward;
		Vector3 right = rotation * Vector3.right;
		
		Vector3 quarterBoardForward = forward * board.quarterBoardLength;
		Vector3 halfBoardRight = right * board.halfBoardWidth;
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, quarterBoardForward, halfBoardRight);
		
		playerTransform.position = waveGenerator.CalculateOffset(player.workingPosition);
		
		//orient player to normal
		Vector3 normal = player.oceanPlane.normal;
		
		Quaternion additional = Quaternion.FromToRotation(Vector3.up, normal);
		rotation = additional * rotation;
		
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, rotation, 
			board.slerpSpeed * Time.deltaTime);
		
		// particle system
		float particleMultiplier = 2f;
		player.splash.worldVelocity = player.velocity * particleMultiplier;
		player.splash.Emit((int)(player.velocity.magnitude * particleMultiplier * 
			player.particleSpawnRate * Time.deltaTime));
	}
	
	public override bool CheckTransitions()
	{
		EWaveRegion currentRegion = wave.GetWaveRegion(player.workingPosition.x);
		
		// Unlike in the aerial, a breaking lip causes a fall at any point in the turn.
		if (wave.state == WaveState.Breaking && (currentRegion == EWaveRegion.E_WR_CAPL || 
			currentRegion == EWaveRegion.E_WR_IL || currentRegion == EWaveRegion.E_WR_OL ||
			currentRegion == EWaveRegion.E_WR_CAPR))
		{	
			targetState = EPlayerState.E_PS_FALLING;
			return true;
		}
		
		// The end-of-clip exit uses the aerial's region rules: invalid ends the ride, flat goes to
		// surfing, and steeper than 45 degrees goes to the tube.
		if (lerpValue >= 1f)
		{
			if (currentRegion == EWaveRegion.E_WR_INVALID)
				targetState = EPlayerState.E_PS_END_SURFING;
			else if (currentRegion == EWaveRegion.E_WR_FLAT)
				targetState = EPlayerState.E_PS_SURFING;
			else
			{
				if (wave.GetAngle(player.workingPosition.x) > 45f)
					targetState = EPlayerState.E_PS_SURFING_ON_TUBE;
				else
					targetState = EPlayerState.E_PS_SURFING;
			}
			
			return true;
		}
		
		return false;
	}
}
