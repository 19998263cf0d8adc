/*
 * Runs a state machine that changes Unity's global Time.timeScale and the AudioManager pitch
 * together, so that game speed and sound slow down, freeze, pause and recover in step. ModifyTime,
 * FreezeTime, PauseTime and UnpauseTime only compute rates or deadlines and pick a starting state.
 * Update then advances currentSpeed each frame until the sequence returns to E_TM_INACTIVE at
 * speed 1. Update also publishes realDeltaTime, an unscaled frame delta that other scripts such as
 * TricksMenu use to animate while time is slowed or paused.
 */
using UnityEngine;


//=========================================================
// An enum values required for the TimeManager
//=========================================================
public enum ETMState
{
	E_TM_INACTIVE = 0,
	E_TM_FADE_IN,
	E_TM_ACTIVE,
	E_TM_FADE_OUT,
	
	E_TM_FREEZE_IN,
	E_TM_FREEZE_ACTIVE,
	E_TM_FREEZE_OUT,
	
	E_TM_PAUSING,
	E_TM_PAUSED,
	E_TM_UNPAUSING
}


//=========================================================
// A time manager class for the game.
//=========================================================
public class TimeManager : MonoBehaviour 
{
	/// <summary>
	/// Taken from the same GameObject in Awake; every state that changes speed also sets its pitch
	/// to currentSpeed.
	/// </summary>
	AudioManager 		audioManager;
	ETMState			state;
	
	/// <summary>
	/// Freeze deadlines are in Time.realtimeSinceStartup, but ModifyTime's startTime and
	/// fadeOutTime are in scaled Time.time.
	/// </summary>
	float				startTime;	
	float				endTime;
	float				fadeInTime;
	float				fadeOutTime;
	float				lastTime;

	float				currentSpeed;
	float				targetSpeed;
	float				fadeInRate;
	float				fadeOutRate;
	/// <summary>
	/// Unscaled seconds since the previous Update, refreshed every frame whatever the state.
	/// </summary>
	public float				realDeltaTime;
	float				lastRealTime;
	
	/// <summary>
	/// True when the target speed is below 1, so speed falls during fade-in and rises during
	/// fade-out; the sign of the end checks flips with it.
	/// </summary>
	bool				slow = true;
	
	private void Awake()
	{
		audioManager = ( AudioManager )GetComponent( typeof( AudioManager ) );
		state = ETMState.E_TM_INACTIVE;
		currentSpeed = 1.0f;
		slow = true;
		
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	private void Update()
	{
		realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		
		switch ( state )
		{
			case ETMState.E_TM_INACTIVE:
			{
				break;
			}
			case ETMState.E_TM_FADE_IN:
			{
				// fadeInRate is negative when slowing, so this adds toward targetSpeed, and the
				// check below snaps it on the first overshoot.
				currentSpeed += fadeInRate * Time.deltaTime;
				if ( slow )
				{
					if ( currentSpeed <= targetSpeed )
					{
						currentSpeed = targetSpeed;
						state = ETMState.E_TM_ACTIVE;
					}
				}
				else
				{
					if ( currentSpeed >= targetSpeed )
					{
						currentSpeed = targetSpeed;
						state = ETMState.E_TM_ACTIVE;
					}
				}
				Time.timeScale = currentSpeed;
				audioManager.SetPitch( currentSpeed );
				break;
			}
			case ETMState.E_TM_ACTIVE:
			{
				// Compared against scaled Time.time, so the slowed phase lasts longer in real
				// seconds.
				if ( Time.time > fadeOutTime )
				{
					state = ETMState.E_TM_FADE_OUT;
					targetSpeed = 1.0f;
				}
				break;
			}
			case ETMState.E_TM_FADE_OUT:
			{
				currentSpeed += fadeOutRate * Time.deltaTime;
				if ( slow )
				{
					if ( currentSpeed >= targetSpeed )
					{
						currentSpeed = targetSpeed;
						state = ETMState.E_TM_INACTIVE;
					}
				}
				else
				{
					if ( currentSpeed <= targetSpeed )
					{
						currentSpeed = targetSpeed;
						state = ETMState.E_TM_INACTIVE;
					}
				}
				Time.timeScale = currentSpeed;
				audioManager.SetPitch( currentSpeed );
				break; 
			}
			case ETMState.E_TM_FREEZE_IN:
			{
				// Linear ramp from 1 to 0 in real time, e.g. with fadeInTime 0.5s after startTime,
				// 0.25s in gives speed 0.5.
				currentSpeed = 1.0f - ( Time.realtimeSinceStartup - startTime ) / ( fadeInTime - startTime );
				if ( Time.realtimeSinceStartup >= fadeInTime )
				{
					state = ETMState.E_TM_FREEZE_ACTIVE;
					currentSpeed = 0.0f;
					audioManager.PauseAll();
				}
				Time.timeScale = currentSpeed;
				audioManager.SetPitch( currentSpeed );
				break;
			}
			case ETMState.E_TM_FREEZE_ACTIVE:
			{
				if ( Time.realtimeSinceStartup >= fadeOutTime )
				{
					state = ETMState.E_TM_FREEZE_OUT;
					audioManager.UnPauseAll();
				}
				break;
			}
			case ETMState.E_TM_FREEZE_OUT:
			{
				// Linear ramp from 0 back to 1 between fadeOutTime and endTime in real seconds.
				currentSpeed = ( Time.realtimeSinceStartup - fadeOutTime ) / ( endTime - fadeOutTime );
				if ( Time.realtimeSinceStartup >= endTime )
				{
					state = ETMState.E_TM_INACTIVE;
					currentSpeed = 1.0f;
				}
				Time.timeScale = currentSpeed;
				audioManager.SetPitch( currentSpeed );
				break;
			}
			case ETMState.E_TM_PAUSING:
			{			
				// Real time is used because Time.deltaTime shrinks toward zero as timeScale drops,
				// which would stall the fade.
				float newTime = Time.realtimeSinceStartup;
				float delta = newTime - lastTime;
				currentSpeed += fadeInRate * delta;
				lastTime = newTime;
				if ( currentSpeed <= 0.0f )
				{
					state = ETMState.E_TM_PAUSED;
					currentSpeed = 0.0f;
					audioManager.PauseAll();
				}
				Time.timeScale = currentSpeed;
				audioManager.SetPitch( currentSpeed );
				break;
			}
			case ETMState.E_TM_PAUSED:
			{			
				break;
			}
			case ETMState.E_TM_UNPAUSING:
			{
				float newTime = Time.realtimeSinceStartup;
				float delta = newTime - lastTime;
				currentSpeed += fadeOutRate * delta;
				lastTime = newTime;
				if ( currentSpeed >= 1.0f )
				{
					state = ETMState.E_TM_INACTIVE;
					currentSpeed = 1.0f;
				}
				
				Time.timeScale = currentSpeed;
				audioManager.SetPitch( currentSpeed );
				break;
			}
		}
	}
	
	/// <summary>
	/// Example: currentSpeed 1, duration 2, targetSpeed 0.5, fadeIn and fadeOut 0.25 gives
	/// fadeInRate -1/s, fadeOutRate 1/s and fade-out at startTime+1.5. Requests are ignored while
	/// pausing or paused.
	/// </summary>
	public void ModifyTime( float duration, float targetSpeed, float fadeIn, float fadeOut )
	{
		if ( state != ETMState.E_TM_PAUSING && state != ETMState.E_TM_PAUSED )
		{
			// A target of zero or less is handed to FreezeTime with the same fractions.
			if ( targetSpeed <= 0.0f )
			{
				FreezeTime( duration, fadeIn, fadeOut );
				return;
			}
			if ( targetSpeed < 1.0f )
			{
				slow = true;
			}
			else
			{
				slow = false;
			}
			startTime = Time.time;
			this.targetSpeed = targetSpeed;
			fadeInRate = ( targetSpeed - currentSpeed ) / ( duration * fadeIn );
			fadeOutRate = ( 1.0f - targetSpeed ) / ( duration * fadeOut );
			fadeOutTime = startTime + ( duration * ( 1.0f - fadeOut ) );
			state = ETMState.E_TM_FADE_IN;
		}
	}
	
	/// <summary>
	/// A non-positive fadeIn pauses at once; otherwise the rate brings currentSpeed to zero in
	/// fadeIn real seconds.
	/// </summary>
	public void PauseTime( float fadeIn )
	{
		if ( fadeIn <= 0.0f )
		{
			state = ETMState.E_TM_PAUSED;
			currentSpeed = 0.0f;
			Time.timeScale = 0.0f;
			audioManager.PauseAll();
		}
		else
		{
			state = ETMState.E_TM_PAUSING;
			fadeInRate = ( 0.0f - currentSpeed ) / fadeIn;
			lastTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Audio is unpaused immediately in both branches, even while the speed is still ramping up.
	/// </summary>
	public void UnpauseTime( float fadeOut )
	{
		if ( fadeOut <= 0.0f )
		{
			state = ETMState.E_TM_INACTIVE;
			currentSpeed = 1.0f;
			Time.timeScale = 1.0f;
		}
		else
		{
			state = ETMState.E_TM_UNPAUSING;
			fadeOutRate = ( 1.0f - currentSpeed ) / fadeOut;
			lastTime = Time.realtimeSinceStartup;
		}
		audioManager.UnPauseAll();
	}
		
	/// <summary>
	/// Example: duration 2, fadeIn 0.25, fadeOut 0.25 freezes fully at +0.5s, starts recovering at
	/// +1.5s and ends at +2s real time.
	/// </summary>
	public void FreezeTime( float duration, float fadeIn, float fadeOut )
	{
		if ( state != ETMState.E_TM_PAUSING && state != ETMState.E_TM_PAUSED )
		{
			startTime = Time.realtimeSinceStartup;
			endTime = startTime + duration;
			fadeInTime = startTime + duration * fadeIn;
			fadeOutTime = startTime + duration * ( 1.0f - fadeOut );
			state = ETMState.E_TM_FREEZE_IN;
		}
	}
}
