/*
 * Runs the airborne part of a trick. On entry it picks an animation, jump height, energy gain and
 * score from the current energy level, the right-stick direction and the board heading, then fixes
 * the start and end values that Update interpolates. Every timing value comes from the chosen
 * clip's length, so lerpValue runs from 0 to 1 over one play of the clip. Update raises and lowers
 * the rider, swings the heading and slides it along x. CheckTransitions reads the same lerpValue
 * to decide when a breaking lip can take the rider down or when the state must end.
 */
using UnityEngine;

public class AerialState : PlayerState
{
	//trick info
	private float aerialAngle = 60f;
	
	//state
	private float startWorkingX;
	private float endWorkingX;
	private float startAngle;
	private float endAngle;
	private float lerpValue;
	private float lerpRate;
	private float maxJumpHeight;
	private float currentJumpHeight;
	private float jumpSpeed;
	private string currentAnimation;
	
	/// <summary>
	/// OnEnter clears this only when UnlockAchievement returns true; otherwise it keeps its value
	/// from the last aerial. Update therefore captures at most one screenshot per such entry. The
	/// field starts false, so the first aerial can also capture.
	/// </summary>
	private bool screenshotTaken;
	/// <summary>
	/// Makes the splash sound play once per aerial, on the first frame past 60% of the clip.
	/// </summary>
	private bool landed;
	
	public AerialState()
	{
	}
	
	public override void OnEnter()
	{
		// audio
		player.audioBoardSwish1.Play();			
		landed = false;
		
		//set values and perform trick animation
		if (ui.energy.currentEnergy < 1f)
		{
			currentAnimation = "aerial";
			if (achievements.UnlockAchievement("Aerial"))
				screenshotTaken = false;
			
			// Jump height scales with z speed, e.g. velocity.z 40 and dropMultiplier 1 give 40 *
			// .05 = 2 units.
			maxJumpHeight = player.velocity.z * .05f * player.dropMultiplier;
			
			//ui stuff
			ui.energy.IncrementEnergy(.15f);
			ui.score.AddScore(player.velocity.magnitude * 15f * player.dropMultiplier);
		}
		else if (ui.energy.currentEnergy < 2f)
		{
			maxJumpHeight = player.velocity.z * .1f * player.dropMultiplier;
			// True when the sign of the board's world x facing matches the goofy flag: facing +x
			// while goofy, or not +x while regular.
			bool backsideAngle = (playerTransform.forward.x > 0f) ==  playerAnimation.goofy;
			
			if (backsideAngle)
			{
				currentAnimation = "kerrupt_flip";
				if (achievements.UnlockAchievement("Kerrupt Flip"))
					screenshotTaken = false;
				
				//ui stuff
				ui.energy.IncrementEnergy(.175f);
				ui.score.AddScore(player.velocity.magnitude * 25f * player.dropMultiplier);
			}
			else
			{
				currentAnimation = "aerial";
				if (achievements.UnlockAchievement("Aerial"))
					screenshotTaken = false;
				
				//ui stuff
				ui.energy.IncrementEnergy(.15f);
				ui.score.AddScore(player.velocity.magnitude * 20f * player.dropMultiplier);
			}
		}
		else if (ui.energy.currentEnergy < 3f)
		{
			maxJumpHeight = player.velocity.z * .15f * player.dropMultiplier;
			bool backsideAngle = (playerTransform.forward.x > 0f) ==  playerAnimation.goofy;
			
			// A heading inside the aerialAngle window picks a spin; outside it this tier falls
			// back to a roll.
			if (player.workingRotation >= 360f - aerialAngle || player.workingRotation <= aerialAngle)
			{
				// The stick side is flipped for goofy riders: x below 0 for regular, or x at or
				// above 0 for goofy, picks the air reverse.
				if ((ui.joystickRight.position.x < 0f) != playerAnimation.goofy)
				{
					currentAnimation = "air_reverse";
					if (backsideAngle)
					{
						if (achievements.UnlockAchievement("Air Reverse"))
							screenshotTaken = false;
						
						//ui stuff
						ui.energy.IncrementEnergy(.175f);
						ui.score.AddScore(player.velocity.magnitude * 40f * 
							player.dropMultiplier);
					}
					else
					{
						if (achievements.UnlockAchievement("Backside Alley Oop"))
							screenshotTaken = false;
						
						//ui stuff
						ui.energy.IncrementEnergy(.175f);
						ui.score.AddScore(player.velocity.magnitude * 30f * 
							player.dropMultiplier);
					}
				}
				else
				{
					currentAnimation = "alley_oop";
					if (backsideAngle)
					{
						if (achievements.UnlockAchievement("Alley Oop"))
							screenshotTaken = false;
						
						//ui stuff
						ui.energy.IncrementEnergy(.175f);
						ui.score.AddScore(player.velocity.magnitude * 30f * 
							player.dropMultiplier);
					}
					else
					{
						if (achievements.UnlockAchievement("Backside Air Reverse"))
							screenshotTaken = false;
						
						//ui stuff
						ui.energy.IncrementEnergy(.175f);
						ui.score.AddScore(player.velocity.magnitude * 40f * 
							player.dropMultiplier);
					}
				}
			}
			else
			{
				if (backsideAngle)
				{
					currentAnimation = "roll_left";
				}
				else
				{
					currentAnimation = "roll_right";
				}
				if (achievements.UnlockAchievement("Roll"))
					screenshotTaken = false;
				
				//ui stuff
				ui.energy.IncrementEnergy(.175f);
				ui.score.AddScore(player.velocity.magnitude * 30f * player.dropMultiplier);
			}
		}
		else
		{
			if (player.workingRotation >= 360f - aerialAngle || player.workingRotation <= aerialAngle)
			{
				// Mostly vertical stick: up gives superman, down gives backflip. Mostly
				// horizontal, equal magnitudes or a centred stick gives a rodeo flip.
				if (Mathf.Abs(ui.joystickRight.position.y) > Mathf.Abs(ui.joystickRight.position.x))
				{
					if (ui.joystickRight.position.y > 0f)
					{
						currentAnimation = "superman";
						if (achievements.UnlockAchievement("Superman"))
							screenshotTaken = false;
					}
					else
					{
						currentAnimation = "backflip";
						if (achievements.UnlockAchievement("Backflip"))
							screenshotTaken = false;
					}
				}
				else
				{
					currentAnimation = "rodeo_flip";
					if (achievements.UnlockAchievement("Rodeo Flip"))
						screenshotTaken = false;
				}
				
				maxJumpHeight = player.velocity.z * .25f * player.dropMultiplier;
				
				//ui stuff
				ui.score.AddScore(player.velocity.magnitude * 60f * player.dropMultiplier);
			}
			else
			{
				// Stick pushed down more than sideways gives a kickflip with a lower jump.
				// Anything else, including a centred stick, gives a roll.
				if (-ui.joystickRight.position.y > Mathf.Abs(ui.joystickRight.position.x))
				{
					currentAnimation = "kickflip";
					if (achievements.UnlockAchievement("Kickflip"))
						screenshotTaken = false;
					
					maxJumpHeight = player.velocity.z * .1f * player.dropMultiplier;
					
					//ui stuff
					ui.score.AddScore(player.velocity.magnitude * 60f * player.dropMultiplier);
				}
				else
				{
					bool backsideAngle = (playerTransform.forward.x > 0f) ==  playerAnimation.goofy;				
					
					if (backsideAngle)
					{
						currentAnimation = "roll_left";
					}
					else
					{
						currentAnimation = "roll_right";
					}
					if (achievements.UnlockAchievement("Roll"))
						screenshotTaken = false;
					
					maxJumpHeight = player.velocity.z * .2f * player.dropMultiplier;
					
					//ui stuff
					ui.score.AddScore(player.velocity.magnitude * 40f * player.dropMultiplier);
				}
			}
		}
		
		// The clip length sets the camera orbit, x travel, heading swing and jump timing below.
		float animationTime = playerAnimation.animation[currentAnimation].length;
		playerAnimation.animation.Play(currentAnimation);
		
		bool left = false;
		// The camera orbits to the side given by which side of the wave's x the rider is on.
		if (playerTransform.position.x > wave.transform.position.x)
			left = true;

		gameCamera.SetTransition(CameraState.TrackPlayer, 20f, 6f, 0f, 60f, 20f, 2f);
		gameCamera.SetOrbit(animationTime * .6f, left, .25f);
		
		timeManager.ModifyTime(animationTime, 
			.25f, .25f, .55f);
		
		//set start and end values
		startWorkingX = player.workingPosition.x;		
    	// Linear x travel: the rider keeps its current x speed for the whole clip, e.g. x 10,
    	// velocity.x 5 and a 1.2 s clip end at 16.
    	endWorkingX = startWorkingX + (player.velocity.x * animationTime);
		
		// Z speed stays reversed while airborne; OnExit replaces it with a value derived from the
		// wave speed.
		player.velocity.z = -player.velocity.z;
		
		// The end heading mirrors the start across the 90/270 line, so the lerp swings the board
		// through a sideways heading: 30 becomes 150, and 330 becomes 210.
		startAngle = player.workingRotation;
		if (startAngle > 180f)
			endAngle = 540f - startAngle;
		else
			endAngle = 180f - startAngle;

		lerpValue = 0f;
		// lerpValue reaches 1 after animationTime seconds, e.g. a 1.5 s clip gives about 0.667 per
		// second.
		lerpRate = 1f / animationTime;
		
		//jump information
		currentJumpHeight = 0f;
    	// Rise speed that reaches maxJumpHeight after the first 30% of the clip; Update descends
    	// at the same speed over the next 30%. E.g. height 3 and a 2 s clip give 3 / 0.6 = 5 units
    	// per second.
    	jumpSpeed = (maxJumpHeight / ((animationTime * .3f)));
		
		//increment stats
		SurfingStats.tricks ++;
	}
	
	public override void OnExit()
	{
		gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 2f, 6f, 60f, 20f, 1.5f);
		
		// Sets the z speed to 2 below the wave's, replacing the sign flip made in OnEnter.
		player.velocity.z = wave.velocity.z - 2f;
	}
	
	public override void Update()
	{
		// general information
		SurfingStats.surfTime += Time.deltaTime;

	    // Clamped so the lerps hold their end values and CheckTransitions sees exactly 1 when the
	    // clip is done.
	    lerpValue += lerpRate * Time.deltaTime;
    	if (lerpValue > 1f)
			lerpValue = 1f;
			
    	// Three phases: rise until 30%, fall until 60%, then on the surface. Height is integrated
    	// per frame, so it only comes back to about zero by 60% and is then forced to 0.
    	if (lerpValue < .3f)
		{
			currentJumpHeight += jumpSpeed * Time.deltaTime;        
		}
		else if (lerpValue < .6f)
		{
			// The screenshot is taken on the first falling frame, near the top of the jump.
			if (!screenshotTaken)
			{
				screenshotTaken = true;
				Screenshot.CaptureScreenshot();
			}
			
			currentJumpHeight -= jumpSpeed * Time.deltaTime;
		}
		else
		{
			if (!landed)
			{
				// audio
				landed = true;
				playerAnimation.PlaySplash1Audio();
			}
			
			currentJumpHeight = 0f;
		}
		
    	// Heading and x come only from the values fixed in OnEnter, not from velocity.
    	player.workingRotation = Mathf.Lerp(startAngle, endAngle, lerpValue);
		player.LimitWorkingRotation();
    	player.workingPosition.x = Mathf.Lerp(startWorkingX, endWorkingX, lerpValue);
		
		// Within 20 units in z of an active wave, the rider is snapped to the wave top in the four
		// lip regions and to the peak elsewhere. The jump height is added on top afterwards.
		if (wave.state != WaveState.Nothing)
		{
			if ((wave.transform.position.z - player.workingPosition.z) < 20f)
			{
				EWaveRegion currentRegion = wave.GetWaveRegion(player.workingPosition.x);
				if (currentRegion == EWaveRegion.E_WR_CAPL || currentRegion == EWaveRegion.E_WR_IL ||
					currentRegion == EWaveRegion.E_WR_OL || currentRegion == EWaveRegion.E_WR_CAPR)
				{
					player.workingPosition = wave.GetUnmodifiedWaveTop(player.workingPosition);
				}
				else
				{
					player.workingPosition = wave.GetUnmodifiedPeakPosition(player.workingPosition.x);
				}
			}
		}
		
		Quaternion rotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
		Vector3 forward = rotation * Vector3.forward;
		Vector3 right = rotation * Vector3.right;
		
		Vector3 quarterBoardForward = forward * board.quarterBoardLength;
		Vector3 halfBoardRight = right * board.halfBoardWidth;
	    // The water plane is sampled using offsets of a quarter board length forward and half the
	    // board width sideways from the working position.
	    player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, quarterBoardForward, halfBoardRight);
		
		playerTransform.position = waveGenerator.CalculateOffset(player.workingPosition) + new Vector3(0f, currentJumpHeight, 0f);
		
		// Only after 60%, once the rider is back on the surface, is the board tilted to the water
		// normal; in the air it stays level about its heading.
		if (lerpValue > .6f)
		{
			Vector3 normal = player.oceanPlane.normal;
			
			Quaternion additional = Quaternion.FromToRotation(Vector3.up, normal);
			rotation = additional * rotation;
		}
		
		// Slerp with a per-frame factor eases the transform toward the target orientation instead
		// of snapping to it.
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, rotation, 
			board.slerpSpeed * Time.deltaTime);
	}
	
	public override bool CheckTransitions()
	{
		EWaveRegion currentRegion = wave.GetWaveRegion(player.workingPosition.x);
		
		// A breaking wave can take the rider down only after 60% of the clip, when it is back on
		// the surface, and only in the four lip regions.
		if (lerpValue > .6f && wave.state == WaveState.Breaking && (currentRegion == EWaveRegion.E_WR_CAPL || 
			currentRegion == EWaveRegion.E_WR_IL || currentRegion == EWaveRegion.E_WR_OL ||
			currentRegion == EWaveRegion.E_WR_CAPR))
		{	
			targetState = EPlayerState.E_PS_FALLING;
			return true;
		}
		
		// When the clip ends, the landing region picks the next state: invalid ends the ride, flat
		// goes to surfing, and a face steeper than 45 degrees goes to tube riding.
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
