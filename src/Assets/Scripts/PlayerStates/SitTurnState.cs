/*
 * Turns the seated player toward the left stick direction over the length of a sit-turn clip, with
 * the same floating and drifting physics as mounting. OnEnter picks the left or right clip from
 * which side of the board the stick points and the goofy flag. It sets a signed turn speed that
 * spreads the angle over the clip time after turnDelay. Update waits turnDelay seconds, then once
 * re-measures the angle over the remaining clip time if the stick is nearly fully pushed, and adds
 * turnSpeed to workingRotation every frame after that. CheckTransitions returns to paddling after
 * the clip time, or to the falls if the surface overturns.
 */
using UnityEngine;

public class SitTurnState : PlayerState
{    
    /// <summary>
    /// Seconds after entry before the rotation starts.
    /// </summary>
    private float turnDelay = 0.6f;
    private float animationTime;
    private float startTime;
    /// <summary>
    /// Degrees per second, positive when the stick is to the board's right.
    /// </summary>
    private float turnSpeed;
    
    private bool peaked;
    
    /// <summary>
    /// Makes the stick re-check in Update run only once per turn.
    /// </summary>
    private bool startedTurn;
    
    public SitTurnState()
    {
        
    }
    
    public override void OnEnter()
    {   
        peaked = false;
        
        // find facing direction
        Quaternion boardInWaterRotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
        Vector3 boardForward = boardInWaterRotation * Vector3.forward;
        Vector3 boardRight = boardInWaterRotation * Vector3.right;
        
        // Dot product of the stick (x,y mapped onto x,z) with the board's right vector; positive
        // means the stick points to the right of the board.
        float boardRightComponent = ui.joystickLeft.position.x * boardRight.x + ui.joystickLeft.position.y * boardRight.z;
    
        startTime = Time.time;
        
        Vector3 leftStickVec = new Vector3(ui.joystickLeft.position.x, 0f, ui.joystickLeft.position.y);
        // Vector3.Angle is unsigned, 0 to 180; the sign is added below.
        float angle = Vector3.Angle(boardForward, leftStickVec);
        
        // Goofy swaps which clip plays, but the sign of the angle depends only on the stick side.
        if (boardRightComponent > 0)
        {
            if (playerAnimation.goofy)
            {
                playerAnimation.animation.Rewind("sit_turn_left");
                playerAnimation.animation.Play("sit_turn_left");
                animationTime = playerAnimation.animation["sit_turn_left"].length;
            }
            else
            {
                playerAnimation.animation.Rewind("sit_turn_right");
                playerAnimation.animation.Play("sit_turn_right");
                animationTime = playerAnimation.animation["sit_turn_right"].length;
            }
        }
        else
        {
            if (playerAnimation.goofy)
            {
                playerAnimation.animation.Rewind("sit_turn_right");
                playerAnimation.animation.Play("sit_turn_right");
                animationTime = playerAnimation.animation["sit_turn_right"].length;
                angle = -angle;
            }
            else
            {
                playerAnimation.animation.Rewind("sit_turn_left");
                playerAnimation.animation.Play("sit_turn_left");
                animationTime = playerAnimation.animation["sit_turn_left"].length;
                angle = -angle;
            }
        }
        
        // Example: 90 degrees with a 1.5 s clip gives 90 / 0.9 = 100 degrees per second after the
        // delay.
        turnSpeed = angle / (animationTime - turnDelay);
        startedTurn = false;
    }
    
    public override void OnExit()
    {
        
    }
    
    public override void Update()
    {        
        if (wave.TestPeak(player.transform.position, -2f, 0.5f))
        {
            if (!peaked)
            {
                wave.PlayRandomWaveSound();
                gameCamera.Shake(
                    new Vector3(0.4f, 0.6f, 0.5f), 
                    new Vector3(5f, 5f, 3f), 
                    new Vector3(0f, 0.3f, -0.7f),
                    new Vector2(0.2f, 0.2f), 
                    new Vector2(4f, 5f),
                    new Vector2(0f, 0.3f),
                    0.5f, 0.3f, 1f);
                peaked = true;
            } 
        }
        else
        {
            peaked = false;
        }
        
        Quaternion boardInWaterRotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
        Vector3 boardInWaterRotationInForward = boardInWaterRotation * Vector3.forward;
        Vector3 boardInWaterRotationInRight = boardInWaterRotation * Vector3.right;

        // update player rotation
        if (Time.time - startTime > turnDelay)
        {
            if (!startedTurn)
            {
                // fix turn speed becase user is far off in rotation stick
                if (ui.joystickLeft.position.magnitude >= 0.9f)
                {           
                    // Measured against the current heading, which has not yet rotated because
                    // turning starts only after this check.
                    Vector3 leftStickVec = new Vector3(ui.joystickLeft.position.x, 0f, ui.joystickLeft.position.y);
                    float angle = Vector3.Angle(boardInWaterRotationInForward, leftStickVec);
                
                    // Time left until the end of the clip from now. Example: a 1.5 s clip with
                    // 0.62 s elapsed leaves 0.88 s.
                    float remainingTurnTime = animationTime - (Time.time - startTime);
                    // When no time is left, the speed from OnEnter is kept.
                    if (remainingTurnTime > 0)
                    {
                        turnSpeed = angle / remainingTurnTime;
                        
                        float boardRightComponent = ui.joystickLeft.position.x * boardInWaterRotationInRight.x + ui.joystickLeft.position.y * boardInWaterRotationInRight.z;
                        // Same side test as in OnEnter: a stick to the left of the board makes the
                        // turn negative.
                        if (boardRightComponent < 0)
                        {
                            turnSpeed = -turnSpeed;
                        }
                    }
                }
                
                startedTurn = true;
            }
            
            // Rotation is added every frame after the delay until the state exits at the end of
            // the clip.
            player.workingRotation += turnSpeed * Time.deltaTime;
            player.LimitWorkingRotation();
        }
        
        // update player velocity
        player.velocity = Vector3.RotateTowards(player.velocity, boardInWaterRotationInForward * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
        
        Vector3 localForward = boardInWaterRotationInForward * board.quarterBoardLength;
        Vector3 localRight = boardInWaterRotationInRight * board.halfBoardWidth;
        // From here on the surface following, gravity and velocity integration match
        // MountBoardState.
        player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, localForward, localRight);
        Quaternion worldBoardRotationInWater = Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
        boardInWaterRotation = worldBoardRotationInWater * boardInWaterRotation;
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, boardInWaterRotation, board.slerpSpeed * Time.deltaTime);

        // add gravity to the y position
        if (playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y)
        {
            // Falls at most 9.8 × deltaTime per frame toward the surface; below it, the board
            // snaps up to it.
            player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
        }
        
        playerTransform.position = player.oceanPlane.position;

        // accelerate the player in it's forward direction based on the surfboard tile
        Vector3 acceleration = playerTransform.up * board.paddleTiltAcceleration;
        acceleration.y = 0;
        
        player.velocity += acceleration * Time.deltaTime;
        player.velocity *= 1.0f - (board.friction * Time.deltaTime);
        if (player.velocity.magnitude > board.maxSpeed)
        {
            player.velocity = player.velocity.normalized * board.maxSpeed;
        }
        player.workingPosition += player.velocity * Time.deltaTime;
        player.LimitPlayerPosition();
        
        // The wake follows the board during the turn.
        player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
    }
    
    public override bool CheckTransitions()
    {
        if (player.oceanPlane.normal.y < 0.0f) 
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }
        
        // Uses elapsed Time.time against the clip length rather than the clip's normalizedTime.
        if (Time.time - startTime > animationTime)
        {
            targetState = EPlayerState.E_PS_PADDLE;
            return true;
        }
        return false;
    }
}
