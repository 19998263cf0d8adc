/*
 * Plays the board-mount animation while keeping the player floating and drifting on the ocean
 * surface. Each Update fires a wave sound and camera shake once per wave peak and turns velocity
 * toward the board heading. It also tilts the board to the local ocean plane, limits how fast it
 * falls to the surface, and integrates tilt acceleration, friction and a speed cap into
 * workingPosition. CheckTransitions hands off to sitting when the clip ends, or to going over the
 * falls if the surface under the board faces downward.
 */
using UnityEngine;

public class MountBoardState : PlayerState
{
    /// <summary>
    /// Latched true while TestPeak holds so the sound and shake fire once per peak, and re-armed as
    /// soon as the test fails.
    /// </summary>
    private bool peaked;
        
    public MountBoardState()
    {
        
    }
    
    public override void OnEnter()
    {
        playerAnimation.animation.Play("mount_board");
        peaked = false;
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

        // update player velocity
        player.velocity = Vector3.RotateTowards(player.velocity, boardInWaterRotationInForward * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
        
        // The ocean plane is sampled from the board's quarter length and half width around the
        // working position.
        Vector3 localForward = boardInWaterRotationInForward * board.quarterBoardLength;
        Vector3 localRight = boardInWaterRotationInRight * board.halfBoardWidth;
        player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, localForward, localRight);
        Quaternion worldBoardRotationInWater = Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
        // The surface tilt is applied on top of the yaw, so the board keeps its heading while
        // lying along the wave face.
        boardInWaterRotation = worldBoardRotationInWater * boardInWaterRotation;
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, boardInWaterRotation, board.slerpSpeed * Time.deltaTime);

        // add gravity to the y position
        if (playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y)
        {
            // Above the surface the board drops a fixed 9.8 × deltaTime per frame instead of
            // snapping down. Example: dt 0.02 gives 0.196 units. Otherwise it sits on the surface.
            player.oceanPlane.position.y = playerTransform.position.y - 9.8f * Time.deltaTime;
        }
        
        playerTransform.position = player.oceanPlane.position;

        // accelerate the player in it's forward direction based on the surfboard tile
        Vector3 acceleration = playerTransform.up * board.paddleTiltAcceleration;
        // Only the horizontal part of the board's up vector pushes, so a board tilted down a slope
        // drifts downhill.
        acceleration.y = 0;
        
        player.velocity += acceleration * Time.deltaTime;
        // Per-frame damping. Example: friction 0.5 at dt 0.02 keeps 99% of the speed.
        player.velocity *= 1.0f - (board.friction * Time.deltaTime);
        if (player.velocity.magnitude > board.maxSpeed)
        {
            player.velocity = player.velocity.normalized * board.maxSpeed;
        }
        
        player.workingPosition += player.velocity * Time.deltaTime;
        player.LimitPlayerPosition();
    }
    
    public override bool CheckTransitions()
    {
        // A downward-facing normal means the surface under the board has curled over.
        if (player.oceanPlane.normal.y < 0.0f) 
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }

        // check if the animation is finished
        if (playerAnimation.animation["mount_board"].normalizedTime >= 1f)
        {
            targetState = EPlayerState.E_PS_SIT;
            return true;
        }
        
        return false;
    }
}
