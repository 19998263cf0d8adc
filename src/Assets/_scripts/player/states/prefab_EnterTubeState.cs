/*
 * Drives the short entry into the tube. OnEnter plays the tube clip and sounds, sets up the camera
 * and seeds an entry blend. Each Update then slides the player's z offset from the wave toward
 * zero and eases sideways speed from its entry value to the wave's tube velocity. Both blends
 * share lerpValue, which advances at 1/lerpTime per second only while the wave is active and the
 * player is within Player.MAX_WAVE_ALIGN_DEPTH of it. CheckTransitions reads the same lerpValue,
 * so once Update brings it to 1 the next check hands over to the in-tube state; until then it
 * tests for crashes, stalls and leaving the tube.
 */
using UnityEngine;

// Surfing, entering the tube
public class EnterTubeState : PlayerState
{
    /// <summary>
    /// With 0.5 the rate is 2 per second, so lerpValue goes from 0 to 1 in half a second of aligned
    /// frames, about 30 frames at 60 fps.
    /// </summary>
    private float lerpTime = 0.5f; // Time in seconds to lerp between surfing into the tube
    /// <summary>
    /// Position before this frame's move; Update subtracts it from the new position to get the
    /// direction of travel that drives turning, clip weights and cut volume.
    /// </summary>
    private Vector3 lastWorkingPos;
    private float lerpValue;
    private float lerpRate;
    /// <summary>
    /// Player z minus wave z at entry; Update lerps from it to endZOffset, so a start of -3 becomes
    /// -1.5 after a quarter second of aligned frames.
    /// </summary>
    private float startZOffset;
    private float endZOffset;
    /// <summary>
    /// Sideways speed at entry; Update blends it toward the tube velocity's x so the player does
    /// not snap to the new speed.
    /// </summary>
    private float startVelocityX;

    public override void OnEnter()
    {
        playerAnimation.animation.Play("tube_riding");
        player.audioBoardCut.Play();
        player.audioBoardWave.Play();
        gameCamera.SetTransition(CameraState.InTube, 40.0f, 5.0f, 0.0f, 60.0f, 20.0f, 2.0f);
        gameCamera.Shake(new Vector3(0.2f, 0.2f, 0.2f), new Vector3(20.0f, 20.0f, 20.0f), new Vector3(0.0f, 0.3f, 0.7f),
                         new Vector2(0.2f, 0.2f), new Vector2(20.0f, 20.0f), new Vector2(0.0f, 0.7f),
                         0.5f, 0.3f, 3.0f);
        gameCamera.SprayCamera(40);
        gameCamera.SetSeaRumbleVolume(1.0f * wave.waveHeight);

        lerpValue = 0.0f;
        lerpRate = 1.0f / lerpTime;
        startZOffset = player.workingPosition.z - wave.transform.position.z;
        endZOffset = 0.0f;
        gameCamera.SetTubeSound();
        startVelocityX = player.velocity.x;
        // The tube velocity is sampled once at the entry x and replaces the whole velocity; Update
        // later overwrites only x while aligned, so y and z keep these values.
        player.tubeVelocity = wave.GetTubeVelocity(player.workingPosition.x);
        player.velocity = player.tubeVelocity;
    }

    public override void OnExit()
    {
        player.audioBoardCut.Stop();
        player.audioBoardWave.Stop();
    }

    public override void Update()
    {
		SurfingStats.surfTime += Time.deltaTime;
		
        lastWorkingPos = player.workingPosition;

        if(wave.state != WaveState.Inactive)
        {
            // The blend runs only while the player is closer to the wave than MAX_WAVE_ALIGN_DEPTH
            // along z; otherwise lerpValue stalls and CheckTransitions cannot reach the in-tube
            // state through it.
            if (wave.transform.position.z - player.workingPosition.z < Player.MAX_WAVE_ALIGN_DEPTH)
            {
                lerpValue += lerpRate * Time.deltaTime;
                // Holding lerpValue at exactly 1 gives CheckTransitions the value it waits for.
                if (lerpValue > 1.0f)
                {
                    lerpValue = 1.0f;
                    // Complete, go to subsequent state
                }
                float newOffset = Mathf.Lerp(startZOffset, endZOffset, lerpValue);
                player.workingPosition.z = wave.transform.position.z + newOffset;
            }
        }
        

        Quaternion newRot = Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
        Vector3 up = newRot * Vector3.forward;
        Vector3 side = newRot * Vector3.right;
        Vector3 boardFront = up * board.quarterBoardLength;
        Vector3 boardSide = side * board.halfBoardWidth;
        player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, boardFront, boardSide); // Generates the board roll
        Vector3 normal = player.oceanPlane.normal;
        Quaternion planeRot = Quaternion.FromToRotation(Vector3.up, normal);
        newRot = planeRot * newRot;
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, newRot, board.slerpSpeed * Time.deltaTime * 0.5f);
        playerTransform.position = player.oceanPlane.position;

        if (wave.state != WaveState.Inactive)
        {
            if (wave.transform.position.z - player.workingPosition.z < Player.MAX_WAVE_ALIGN_DEPTH)
            {
                // Sideways speed follows the same lerpValue as the z offset and is then clamped to
                // ±maxSpeed with its sign kept; only x moves here, because z is set by the offset
                // above.
                player.velocity.x = Mathf.Lerp(startVelocityX, player.tubeVelocity.x, lerpValue);
                if (Mathf.Abs(player.velocity.x) > board.maxSpeed)
                {
                    player.velocity.x = board.maxSpeed * Mathf.Sign(player.velocity.x);
                }
                player.workingPosition.x += player.velocity.x * Time.deltaTime;
            }
            else
            {
                if (Mathf.Abs(player.velocity.x) > board.maxSpeed)
                {
                    player.velocity.x = board.maxSpeed * Mathf.Sign(player.velocity.x);
                }
                // Away from the wave, or with the wave inactive, the whole velocity moves the
                // player and only x is clamped.
                player.workingPosition += player.velocity * Time.deltaTime;
            }
        }
        else
        {
            if (Mathf.Abs(player.velocity.x) > board.maxSpeed)
            {
                player.velocity.x = board.maxSpeed * Mathf.Sign(player.velocity.x);
            }
            player.workingPosition += player.velocity * Time.deltaTime;
        }
        
        player.LimitPlayerPosition();


        Vector3 posDelta = player.workingPosition - lastWorkingPos;
        posDelta.z -= wave.velocity.z * Time.deltaTime; // Push back as the wave is pushing forward
        // Rotating by minus the yaw puts the travel direction in the board's frame: x is sideways
        // and z runs along the board. Normalising makes it independent of speed.
        posDelta = Quaternion.Euler(0.0f, -player.workingRotation, 0.0f) * posDelta;
        posDelta.Normalize();

        player.workingRotation += posDelta.x * board.tiltTurnSpeed * Time.deltaTime;
        player.LimitWorkingRotation();
        

        // Clip weights come from the local travel direction. A mostly backward move (x 0.6, z
        // -0.8) gives zval 1, left and right 0 and fwd 0, so surf_backward wins. A slight sideways
        // drift (x 0.1, z 0.995) gives xval 0.5, zval 0, leftVal 0.5 and fwdVal 0.5.
        float scale = 5.0f;
        float scale2 = 5.0f;
        float xval = posDelta.x * scale;
        float zval = Mathf.Clamp01(-posDelta.z * scale2);
        float leftVal = Mathf.Clamp01(Mathf.Clamp01(xval) - zval);
        float rightVal = Mathf.Clamp01(Mathf.Clamp01(-xval) - zval);
        float fwdVal = Mathf.Clamp01(1.0f - (leftVal + rightVal + zval));
        float blendTime = 0.2f;
        playerAnimation.animation.Blend("tube_riding", fwdVal, blendTime);
        // Goofy stance swaps which carve clip each side weight drives.
        if (playerAnimation.goofy)
        {
            playerAnimation.animation.Blend("carve_right", rightVal, blendTime);
            playerAnimation.animation.Blend("carve_left", leftVal, blendTime);
        }
        else
        {
            playerAnimation.animation.Blend("carve_right", leftVal, blendTime);
            playerAnimation.animation.Blend("carve_left", rightVal, blendTime);
        }
        playerAnimation.animation.Blend("surf_backward", zval, blendTime);

        // The target volume reaches 0.5 × volumeMax once the sideways component is 0.1 or more; a
        // lerp factor of deltaTime × 10 eases toward it over a few frames.
        player.audioBoardCut.volume = Mathf.Lerp(player.audioBoardCut.volume, 0.5f * player.volumeMax * Mathf.Clamp01(Mathf.Abs(posDelta.x) * 10.0f), Time.deltaTime * 10.0f);

        // The splash follows leftVal only, so it is silent when leftVal is 0. The count truncates:
        // speed 10, rollFactor 0.5, spawn rate 100 and deltaTime 0.016 give 8 particles.
        float rollFactor = Mathf.Abs(leftVal);
        player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
        Vector3 particleOffset = player.velocity;
        player.splash.worldVelocity = particleOffset * rollFactor;
        player.splash.Emit((int)(player.velocity.magnitude * rollFactor * player.particleSpawnRate * Time.deltaTime));
    }

    public override bool CheckTransitions()
    {
        // Checked first, so a finished entry goes to the in-tube state even if a later test would
        // also fire.
        if (lerpValue >= 1.0f)
        {
            targetState = EPlayerState.E_PS_IN_TUBE;
            return true;
        }

        // The remaining tests run in order and the first match wins: a tight radius, being inside
        // the crash, speed below fallSpeed, leaving the tube, then a slope of 45 degrees or more
        // in the left or middle-left region.
        if (wave.GetRadius(player.workingPosition.x) < 2.0f)
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }

        if (wave.TestInCrash(player.workingPosition))
        {
            targetState = EPlayerState.E_PS_FALLING;
            return true;
        }

        if (player.velocity.magnitude < board.fallSpeed)
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }

        if (!wave.TestInTube(player.workingPosition))
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }

        float steepnessAng = wave.GetSteepnessAtPos(player.workingPosition);
        if (steepnessAng >= 45.0f)
        {
            EWaveRegion waveRegion = wave.GetWaveRegion(player.workingPosition.x);
            if (waveRegion == EWaveRegion.E_WAVEREGION_LEFT ||
                waveRegion == EWaveRegion.E_WAVEREGION_MIDDLE_LEFT)
            {
                targetState = EPlayerState.E_PS_OVER_THE_FALLS;
                return true;
            }
        }

        return false;
    }
}
