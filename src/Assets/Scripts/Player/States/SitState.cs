using UnityEngine;

public class SitState 
: PlayerState
{
	private bool peaked = false;
	
	public SitState() 
 	{
	}

	public override void OnEnter()
	{
		playerAnimation.animation.Play("sitting");
		peaked = false;
	}
	
	public override void OnExit()
	{
	}
	
	public override void Update()
	{
		if(wave.TestPeak(player.transform.position,-2.0f,0.5f))
		{
			if(peaked==false)
			{
				wave.PlayRandomWaveSound();
				gameCamera.Shake(new Vector3(0.4f,0.6f,0.5f),new Vector3(5.0f,5.0f,3.0f),new Vector3(0.0f,0.3f,-0.7f),new Vector2(0.2f,0.2f),new Vector2(4.0f,5.0f),new Vector2(0.0f,0.3f),0.5f,0.3f,1.0f);
				peaked = true;
			}
		}
		else
		{
			peaked = false;;
		}
		
		// world rotation
		Quaternion q = Quaternion.Euler(new Vector3(0f,player.workingRotation,0f));
		
		// velocity direction transition
		Vector3 fwd = q*Vector3.forward;
		Vector3 right = q*Vector3.right;
		player.velocity  = Vector3.RotateTowards(player.velocity, fwd*player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
		
		// board length and width offsets
		Vector3 workingLengthWidth = fwd*board.quarterBoardLength;
		Vector3 workingWidth = right*board.halfBoardWidth;

		// cast board 4 ray corners to the ocean plane
		player.oceanPlane = ocean.GetOceanPlane(player.workingPosition,workingLengthWidth,workingWidth);
		
		//Set player rotation with euler and ocean normal
		Quaternion oceanOrientation = Quaternion.FromToRotation(Vector3.up,player.oceanPlane.normal);
		q = oceanOrientation*q;
		playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation,q,board.slerpSpeed*Time.deltaTime);
		
		// if wave dips again acceleration weirdness can happen..
		if(playerTransform.position.y - 9.8f*Time.deltaTime > player.oceanPlane.position.y)
		{
			player.oceanPlane.position.y = playerTransform.position.y - 9.8f*Time.deltaTime;
		}
		
		// reset position
		playerTransform.position = player.oceanPlane.position;

		// apply paddle-tilt acceleration
		Vector3 paddleTiltVelocity = playerTransform.up*board.paddleTiltAcceleration;
		paddleTiltVelocity.y = 0f;
		player.velocity += paddleTiltVelocity*Time.deltaTime;
		
		// apply drag
		player.velocity *= (1f-(board.friction*Time.deltaTime));
		
		// clamp my velocity to limit
		if(player.velocity.magnitude > board.maxSpeed)
		{
			player.velocity = player.velocity.normalized*board.maxSpeed;
		}
				
		// move the player
		player.workingPosition += player.velocity*Time.deltaTime;
		
		// limit the players position to min/max x/z
		player.LimitPlayerPosition();
	}
	
	public override bool CheckTransitions()
	{
		if(player.oceanPlane.normal.y < 0f)
		{
			targetState = EPlayerState.E_PS_OVER_THE_FALLS;
			return true;
		}
		
		if(input.gamePadActive || input.touchActive)
		{
			targetState = EPlayerState.E_PS_SIT_TO_LIE;
			return true;
		}
		
		return false;
	}
}
