/*
 * Player states for the start of a run, standing on the shore or sitting in the boat. Each one
 * holds the player still and refreshes the ocean plane every frame. A touch, a multi-tap or
 * gamepad input moves the player to a water-entry state and switches the UI on. OnEnter resets the
 * board, plays the idle clip and sets the beach camera and background sound.
 */
using UnityEngine;

public class OnShoreState : PlayerState
{


	public override void OnEnter()
	{
		playerAnimation.SetBoardBroken(false);
		playerAnimation.animation.Play("on_shore_idle");
		gameCamera.SetBeachCamera(cameraBeachPosition, 1f);
		gameCamera.SetBackgroundSound();
	}
	
	public override void OnExit()
	{
	}
	
	public override void Update()
	{
		// Zero front and side offsets are passed here, while the paddle state passes vectors built
		// from the board's heading and size.
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, Vector3.zero, Vector3.zero);
	}
	
	public override bool CheckTransitions()
	{
		// enter water
		if(Application.isEditor && Input.GetKey("q")) {
			if(Debug.isDebugBuild) {
				Debug.Log("Key Hit");
			}
			targetState = EPlayerState.E_PS_ENTER_WATER;
			ui.ActivateUI(true);
			return true;
		} else if(input.gamePadActive || input.tapCount > 1 || input.touchActive) {
			targetState = EPlayerState.E_PS_ENTER_WATER;
			ui.ActivateUI(true);
			return true;
		}
		
		return false;
	}
}

public class OnBoatState : PlayerState
{
	public override void OnEnter()
	{
		// animation stuff
		if(playerAnimation.goofy) {
			playerAnimation.SetGoofy(false);
		}
		playerAnimation.SetBoardBroken(false);
		playerAnimation.animation.Play("boat_idle");
		gameCamera.SetBeachCamera(cameraBeachPosition, 1f);
		gameCamera.SetBackgroundSound();
	}
	
	public override void OnExit()
	{
	}
	
	public override void Update()
	{
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, Vector3.zero, Vector3.zero);
		// Pins the player to the boat every frame, so a boat must be present; Initialise leaves
		// boat null when no Boat-tagged object exists.
		playerTransform.position = boat.transform.position;
	}
	
	public override bool CheckTransitions()
	{
		// enter water
		if(input.gamePadActive || input.tapCount > 1 || input.touchActive) {
			targetState = EPlayerState.E_PS_BOAT_TO_WATER;
			ui.ActivateUI(true);
			return true;
		}
		
		return false;
	}
}
