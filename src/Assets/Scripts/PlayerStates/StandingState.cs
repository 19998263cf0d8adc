/*
 * Plays the stand-up animation as the player catches a wave. OnEnter starts a time change and a
 * camera orbit lasting one clip length, pauses the UI timer, hides the arrow and resets the cheer
 * flag and drop multiplier. Update runs the same surface-following, gravity and velocity
 * integration as the seated states, plus wake and splash particles that scale with speed. When the
 * clip finishes it moves to surfing, and OnExit then sets the forward velocity relative to the
 * wave and records wave statistics.
 */
using UnityEngine;

public class StandingState : PlayerState
{   
    public StandingState()
    {
        
    }
    
    public override void OnEnter()
    {
        playerAnimation.animation.Play("stand");
        
        bool left = false;
        // The orbit side comes from whether the player is at greater x than the wave.
        if (playerTransform.position.x > wave.transform.position.x)
        {
            left = true;   
        }
        
        gameCamera.SetTransition(CameraState.TrackPlayer, 20f, 2f, 6f, 60f, 20f, 2f);
        gameCamera.SetOrbit(playerAnimation.animation["stand"].length, left, 0.5f);

        // The time change lasts one clip length of the stand animation.
        timeManager.ModifyTime(playerAnimation.animation["stand"].length, 0.25f, 0.5f, 0.25f);
        ui.timer.isPaused = true;
        
        this.arrow.gameObject.SetActiveRecursively(false);
        player.bigCheer = false;
        player.dropMultiplier = 1.0f;
    }
    
    public override void OnExit()
    {
        // Runs only when leaving for surfing; going over the falls leaves the camera and stats
        // unchanged.
        if (targetState == EPlayerState.E_PS_SURFING)
        {
            gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 2f, 6f, 60f, 20f, 1f);

            // Only z is replaced, 2 below the wave's z velocity; x and y are kept.
            player.velocity.z = wave.velocity.z - 2f;

            SurfingStats.waves++;
            // Keeps a running maximum of wave height across rides.
            if (wave.waveHeight > SurfingStats.largestWave)
            {
                SurfingStats.largestWave = wave.waveHeight;
            }
        }
    }
    
    public override void Update()
    {    
        Quaternion boardInWaterRotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
        Vector3 boardInWaterRotationInForward = boardInWaterRotation * Vector3.forward;
        Vector3 boardInWaterRotationInRight = boardInWaterRotation * Vector3.right;

        // update player velocity
        player.velocity = Vector3.RotateTowards(player.velocity, boardInWaterRotationInForward * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);
        
        Vector3 localForward = boardInWaterRotationInForward * board.quarterBoardLength;
        Vector3 localRight = boardInWaterRotationInRight * board.halfBoardWidth;
        // Samples the ocean plane under the board's quarter length and half width.
        player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, localForward, localRight);
        Quaternion worldBoardRotationInWater = Quaternion.FromToRotation(Vector3.up, player.oceanPlane.normal);
        boardInWaterRotation = worldBoardRotationInWater * boardInWaterRotation;
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, boardInWaterRotation, board.slerpSpeed * Time.deltaTime);

        // add gravity to the y position
        if (playerTransform.position.y - 9.8f * Time.deltaTime > player.oceanPlane.position.y)
        {
            // Falls a fixed 9.8 × deltaTime per frame toward the surface instead of snapping down.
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
        
        // Scales both the splash velocity and the emit count.
        float particleZ = 0.5f;
        player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
        Vector3 particleVel = player.velocity;
        player.splash.worldVelocity = particleVel * particleZ;
        // The cast truncates. Example: speed 4, spawn rate 20, dt 0.02 gives 0.8, so no particles
        // that frame.
        player.splash.Emit((int)(player.velocity.magnitude * particleZ  * player.particleSpawnRate * Time.deltaTime));
    }
    
    public override bool CheckTransitions()
    {
        // A downward-facing surface normal sends the player over the falls even mid-animation.
        if (player.oceanPlane.normal.y < 0.0f) 
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }
        
        // check if the animation is finished
        if (playerAnimation.animation["stand"].normalizedTime >= 1f)
        {
            targetState = EPlayerState.E_PS_SURFING;
            return true;
        }
        return false;
    }
}
