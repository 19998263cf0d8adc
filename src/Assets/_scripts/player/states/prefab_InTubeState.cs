/*
 * Keeps the player riding inside the tube, steered by a balance value shown in the UI. Each
 * aligned frame adds energy and score and places the player's z at an offset from the wave, chosen
 * by the balance sign and scaled by its size. It also sets sideways speed from the stored tube
 * velocity, shrinking as the balance grows. OnEnter counts the tube and records the entry time,
 * which OnExit uses to update the longest tube time and decide on a big cheer. CheckTransitions
 * ends the ride on low speed, a balance beyond 0.5, a tight radius, leaving the tube or a steep
 * left-side slope.
 */
using UnityEngine;

// Surfing, in the tube
public class InTubeState : PlayerState
{
    private Vector3 velocity;
    private Vector3 lastWorkingPos;
    /// <summary>
    /// Time.time at entry; OnExit subtracts it to get the tube duration.
    /// </summary>
    private float enterTime;

    public override void OnEnter()
    {
        achievements.UnlockAchievement("Tube Riding");

        ui.balance.Display();
        player.audioBoardCut.Play();
        player.audioBoardWave.Play();
        SurfingStats.tubes++;

        enterTime = Time.time;
    }

    public override void OnExit()
    {
        player.audioBoardCut.Stop();
        player.audioBoardWave.Stop();
        gameCamera.SetTransition(CameraState.TrackPlayer, 5.0f, 2.0f, 6.0f, 60.0f, 20.0f, 1.0f);
        ui.balance.Hide();
        
        // A 6-second ride, for example, raises maxTubeTime if that was lower and, being over 5,
        // sets bigCheer.
        float timeInTube = Time.time - enterTime;
        if (timeInTube > SurfingStats.maxTubeTime)
            SurfingStats.maxTubeTime = timeInTube;
        if (timeInTube > 5.0f)
            player.bigCheer = true;
    }

    public override void Update()
    {
		SurfingStats.surfTime += Time.deltaTime;
		
        lastWorkingPos = player.workingPosition;

        if (wave.state != WaveState.Inactive)
        {
            if (wave.transform.position.z - player.workingPosition.z < Player.MAX_WAVE_ALIGN_DEPTH)
            {
                // Gain energy
                float energyMultiplier = 1.0f / 80.0f;
                // Energy rises by maxHeight / 80 per second, so a wave of max height 4 adds 0.05
                // per second. Score rises by 12.5 × maxHeight × dropMultiplier per second, 50 for
                // the same wave at multiplier 1.
                ui.energy.IncrementEnergy(energyMultiplier * wave.maxHeight * Time.deltaTime);
                
                // Gain score
                float scoreMultiplier = 12.5f;
                ui.score.AddScore(wave.maxHeight * Time.deltaTime * scoreMultiplier * player.dropMultiplier);
                
                
                float angleOffset45 = wave.GetAngleOffsetAtPos(player.workingPosition.x, 45.0f);
                float angleOffset90 = -wave.GetRadius(player.workingPosition.x) * 0.5f;
                // The balance magnitude is doubled and clamped: 0.25 gives 0.5, and anything from
                // 0.5 up gives 1. At zero balance the offset is zero and the player sits at the
                // wave's z.
                float balanceAmount = Mathf.Clamp01(Mathf.Abs(ui.balance.balanceValue) * 2.0f);
                float angleOffset;
                // When the balance leans the same way as the tube velocity (both negative, or both
                // non-negative), the offset is minus half the radius; otherwise it is the wave's
                // 45-degree offset. Either is scaled by balanceAmount.
                if (((player.tubeVelocity.x < 0.0f) == (ui.balance.balanceValue < 0.0f)))
                {
                    angleOffset = angleOffset90 * balanceAmount;
                }
                else
                {
                    angleOffset = angleOffset45 * balanceAmount;
                }
                // The z position is set outright each frame, with no smoothing, so balance changes
                // move the player at once.
                player.workingPosition.z = wave.transform.position.z + angleOffset;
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
                // The speed factor is 2 − 3|balance|: twice the tube speed when centred, once at
                // 1/3, and half at 0.5, where CheckTransitions ends the ride. The result is then
                // clamped to ±maxSpeed with its sign kept.
                player.velocity.x = player.tubeVelocity.x * (2.0f - 3.0f * Mathf.Abs(ui.balance.balanceValue) );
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


        // As in the entry state, the frame's move is rotated into the board's frame and
        // normalised; it then drives the turn rate, clip weights and cut volume below.
        Vector3 posDelta = player.workingPosition - lastWorkingPos;
        posDelta.z -= wave.velocity.z * Time.deltaTime; // Push back as the wave is pushing forward
        posDelta = Quaternion.Euler(0.0f, -player.workingRotation, 0.0f) * posDelta;
        posDelta.Normalize();

        // Sideways drift turns the board toward it: a unit sideways direction adds tiltTurnSpeed ×
        // deltaTime to the yaw before LimitWorkingRotation applies.
        player.workingRotation += posDelta.x * board.tiltTurnSpeed * Time.deltaTime;
        player.LimitWorkingRotation();

        float scale = 5.0f;
        float scale2 = 5.0f;
        float xval = posDelta.x * scale;
        float zval = Mathf.Clamp01(-posDelta.z * scale2);
        float leftVal = Mathf.Clamp01(Mathf.Clamp01(xval) - zval);
        float rightVal = Mathf.Clamp01(Mathf.Clamp01(-xval) - zval);
        float fwdVal = Mathf.Clamp01(1.0f - (leftVal + rightVal + zval));
        float blendTime = 0.2f;
        playerAnimation.animation.Blend("tube_riding", fwdVal, blendTime);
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
        
        player.audioBoardCut.volume = Mathf.Lerp(player.audioBoardCut.volume, 0.5f * player.volumeMax * Mathf.Clamp01(Mathf.Abs(posDelta.x) * 10.0f), Time.deltaTime * 10.0f);

        // Only leftVal feeds the splash, so drifting straight or to the other side gives no
        // particles and zero splash velocity.
        float rollFactor = Mathf.Abs(leftVal);
        player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
        Vector3 particleOffset = player.velocity;
        player.splash.worldVelocity = particleOffset * rollFactor;
        player.splash.Emit((int)(player.velocity.magnitude * rollFactor * player.particleSpawnRate * Time.deltaTime));
    }

    public override bool CheckTransitions()
    {
        // Low speed here sends the rider over the falls, whereas the surfing states treat it as a
        // fall.
        if (player.velocity.magnitude < board.fallSpeed)
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }


        // A balance past ±0.5 wipes out. Ahead of the wave's z the rider goes over the falls; at
        // or behind it, the rider falls.
        if (Mathf.Abs(ui.balance.balanceValue) > 0.50f)
        {
            if (player.workingPosition.z > wave.transform.position.z)
            {
                targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            }
            else
            {
                targetState = EPlayerState.E_PS_FALLING;
            }
            return true;
        }

        if (wave.GetRadius(player.workingPosition.x) < 2.0f)
        {
            targetState = EPlayerState.E_PS_OVER_THE_FALLS;
            return true;
        }

        // Leaving the tube without wiping out returns to ordinary surfing.
        if (!wave.TestInTube(player.workingPosition))
        {
            targetState = EPlayerState.E_PS_SURFING;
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
