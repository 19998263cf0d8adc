/*
 * Transition states that play a one-shot entry clip, either from the shore or from the boat, and
 * capture one screenshot at the clip's halfway point. Once the clip has played through they move
 * to paddling. On exit they hand the camera to player tracking, clear the touch offset, unpause
 * the UI timer and show the arrow object.
 */
using UnityEngine;

public class EnterWaterState : PlayerState
{
	private bool screenshotTaken;
	
	public override void OnEnter()
	{
		playerAnimation.animation.CrossFade("enter_water", 0.2f);
		// Reset on every entry so each entry captures at most one screenshot.
		screenshotTaken = false;
	}
	
	public override void OnExit()
	{
		gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 2f, 6f, 60f, 20f, 1f);
		input.touchOffset = Vector3.zero;
		ui.timer.isPaused = false;
		
		// activate arrow object
		arrow.gameObject.SetActiveRecursively(true);
	}
	
	public override void Update()
	{
		
		// normalizedTime runs from 0 at the clip's start to 1 at its end, so 0.5 is the midpoint;
		// the flag stops later frames from capturing again.
		if(!screenshotTaken && playerAnimation.animation["enter_water"].normalizedTime >= 0.5f) {
			Screenshot.CaptureScreenshot();
			screenshotTaken = true;
		}
		
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, Vector3.zero, Vector3.zero);
	}
	
	public override bool CheckTransitions()
	{
		// At 1 the clip has played through once, which ends the state.
		if(playerAnimation.animation["enter_water"].normalizedTime >= 1f) {
			targetState = EPlayerState.E_PS_PADDLE;
			return true;
		}
		return false;
	}
}

public class BoatToWaterState : PlayerState
{
	private bool screenshotTaken;
	
	public override void OnEnter()
	{
		playerAnimation.animation.CrossFade("boat_to_water", 0.2f);
		screenshotTaken = false;
		gameCamera.SetTransition(CameraState.TrackPlayer, 1f, 2f, 6f, 60f, 20f, 1f);
	}
	
	public override void OnExit()
	{
		gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 2f, 6f, 60f, 20f, 1f);
		input.touchOffset = Vector3.zero;
		ui.timer.isPaused = false;
		
		// activate arrow object
		arrow.gameObject.SetActiveRecursively(true);
		
		// Reverses the SetGoofy(false) call made when entering the boat, for players whose goofy
		// flag is set.
		if(playerAnimation.goofy) {
			playerAnimation.SetGoofy(true);
		}
	}
	
	public override void Update()
	{
		
		if(!screenshotTaken && playerAnimation.animation["boat_to_water"].normalizedTime >= 0.5f) {
			Screenshot.CaptureScreenshot();
			screenshotTaken = true;
		}
		
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, Vector3.zero, Vector3.zero);
		// For the first fifth of the clip the player stays locked to the boat; after that the
		// animation carries them off it.
		if(playerAnimation.animation["boat_to_water"].normalizedTime < 0.2f) {
			playerTransform.position = boat.transform.position;
		}
	}
	
	public override bool CheckTransitions()
	{
		if(playerAnimation.animation["boat_to_water"].normalizedTime >= 1f) {
			targetState = EPlayerState.E_PS_PADDLE;
			return true;
		}
		return false;
	}
}
