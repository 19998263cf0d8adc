/*
 * Runs tube riding with assisted steering and free physics. The player's tilt input is blended
 * with an assisted direction that aims along the wave toward a target z offset. The blend weight
 * eases from full to half assist over the first two seconds and is scaled by how far the player is
 * from that target. Each Update then turns the board, blends the clips, moves by the ocean surface
 * slope and the wave's pressure, applies friction and speed limits, and emits wake and splash.
 * OnEnter resets the steering fade, sets camera and sound, unlocks the tube achievement and counts
 * the tube.
 */
using UnityEngine;

// Entering the tube and surfing
public class SurfingInTubeState : PlayerState
{
    private float transitionTime = 2.0f; // Time in seconds to transition between manual and assisted steering
    private float currentSteeringWeight = 1.0f; // Weighting between manual and assisted steering (0 - 1)
    private float assistedSteeringWeight = 0.5f; // Assisted steering weighting when in the transition has ended
    /// <summary>
    /// Going from weight 1 to 0.5 over 2 seconds gives 0.25 per second, so the fade settles after
    /// about 120 frames at 60 fps.
    /// </summary>
    private float steeringTransitionRate; // Rate of steering weighting change
    private bool inTransition = true; // Is the state in transition between manual and assisted steering?

    public override void OnEnter()
    {
        playerAnimation.animation.Play("tube_riding");
        player.audioBoardCut.Play();
        player.audioBoardWave.Play();

        // Reset on every entry, so a re-entry fades from full assist again.
        currentSteeringWeight = 1.0f;
        steeringTransitionRate = (currentSteeringWeight - assistedSteeringWeight) / transitionTime;
        inTransition = true;


        gameCamera.SetTransition(CameraState.InTube, 40.0f, wave.waveHeight * 0.5f, 2.0f, 60.0f, 20.0f, 2.0f);
        gameCamera.Shake(new Vector3(0.2f, 0.2f, 0.2f), new Vector3(20.0f, 20.0f, 20.0f), new Vector3(0.0f, 0.3f, 0.7f),
                         new Vector2(0.2f, 0.2f), new Vector2(20.0f, 20.0f), new Vector2(0.0f, 0.7f),
                         0.5f, 0.3f, 3.0f);
        gameCamera.SprayCamera(40);
        gameCamera.SetSeaRumbleVolume(1.0f * wave.waveHeight);

        achievements.UnlockAchievement("Tube Riding");

        gameCamera.SetTubeSound();
		SurfingStats.tubes++;
	}

    public override void OnExit()
    {
        player.audioBoardCut.Stop();
        player.audioBoardWave.Stop();
    }

    public override void Update()
    {
		SurfingStats.surfTime += Time.deltaTime;
		
        // Gain energy
        float energyMultiplier = 0.1f;
        // Per second this adds 0.1 × maxHeight energy and 50 × maxHeight × dropMultiplier score,
        // so a wave of max height 4 gives 0.4 energy and 200 points at multiplier 1.
        ui.energy.IncrementEnergy(energyMultiplier * wave.maxHeight * Time.deltaTime);

        // Gain score
        float scoreMultiplier = 50.0f;
        ui.score.AddScore(wave.maxHeight * Time.deltaTime * scoreMultiplier *  player.dropMultiplier);

        if (inTransition)
        {
            currentSteeringWeight -= steeringTransitionRate * Time.deltaTime;
            // On reaching the assisted weight the fade stops and a screenshot is captured. This
            // happens once per entry, since inTransition is set back to true only in OnEnter.
            if (currentSteeringWeight <= assistedSteeringWeight)
            {
                currentSteeringWeight = assistedSteeringWeight;
                inTransition = false;
                Screenshot.CaptureScreenshot();
            }
        }

        // The target z offset is half the wave's 45-degree offset at the player's x. Curvature is
        // the distance from that target relative to the target, so a target of 2 and an offset of
        // 3 give 0.5.
        float angleOffset = wave.GetAngleOffsetAtPos(player.workingPosition.x, 45.0f) * 0.5f;
        float waveRelZOffset = player.workingPosition.z - wave.transform.position.z;
        
        float curvature = Mathf.Abs(waveRelZOffset - angleOffset) / angleOffset;
        float lateralAssistOffset = angleOffset;
        
        // Tilt beyond 0.2 picks the assist side; otherwise the side the board faces in x decides.
        // The magnitude stays the target offset.
        if (Mathf.Abs(input.cameraRelativeTilt.x) > 0.2f)
        {
            // Direct lateral assist input
            if (input.cameraRelativeTilt.x < 0.0f)
            {
                lateralAssistOffset = -lateralAssistOffset;
            }
        }
        else
        {
            // Default lateral assist to waves direction
            if (playerTransform.forward.x < 0.0f)
            {
                lateralAssistOffset = -lateralAssistOffset;
            }
        }
        // The assisted direction looks ahead by lateralAssistOffset in x and steers z toward the
        // target there at double weight. It is then rotated into the board's frame and normalised
        // to match playerRelativeTilt.
        float nextAngleOffset = wave.GetAngleOffsetAtPos(player.workingPosition.x + lateralAssistOffset, 45.0f) * 0.5f;
        Vector3 assistedTiltWS = new Vector3(lateralAssistOffset, 0.0f, (nextAngleOffset - waveRelZOffset) * 2.0f);
        Quaternion yawRot = Quaternion.Euler(0.0f, -player.workingRotation, 0.0f);
        assistedTiltWS = yawRot * assistedTiltWS;
        assistedTiltWS.Normalize();
        // Vector3.Lerp clamps its factor to 0..1, so a curvature above 1 still gives at most the
        // full assisted direction. With weight 0.5 and curvature 0.5, the tilt is a quarter
        // assisted.
        float lerpWeighting = currentSteeringWeight * curvature;
        
        Vector3 tilt = Vector3.Lerp(input.playerRelativeTilt, assistedTiltWS, lerpWeighting);

        player.workingRotation += tilt.x * board.tiltTurnSpeed * Time.deltaTime;
        player.LimitWorkingRotation();

        float scale = 5.0f;
        float scale2 = 5.0f;
        float xval = tilt.x * scale;
        float zval = Mathf.Clamp01(-tilt.z * scale2);
        float leftVal = Mathf.Clamp01(Mathf.Clamp01(xval) - zval);
        float rightVal = Mathf.Clamp01(Mathf.Clamp01(-xval) - zval);
        float fwdVal = Mathf.Clamp01(1.0f - ( leftVal + rightVal + zval));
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

        Quaternion newRot = Quaternion.Euler(new Vector3(0.0f, player.workingRotation, 0.0f));
        Vector3 up = newRot * Vector3.forward;
        Vector3 side = newRot * Vector3.right;

        // Transform ocean
        Vector3 boardFront = up * board.quarterBoardLength;
        Vector3 boardSide = side * board.halfBoardWidth;
        player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, boardFront, boardSide); // Generates the board roll
        Vector3 normal = player.oceanPlane.normal;

        player.audioBoardCut.volume = Mathf.Lerp(player.audioBoardCut.volume, 0.5f * player.volumeMax * Mathf.Clamp01(Mathf.Abs(tilt.x) * 10.0f), Time.deltaTime * 10.0f);

        Quaternion planeRot = Quaternion.FromToRotation(Vector3.up, normal);
        newRot = planeRot * newRot;

        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, newRot, board.slerpSpeed * Time.deltaTime);

        // The acceleration is the horizontal part of the surface normal times tiltAcceleration,
        // plus the wave's pressure force. It is first turned toward the board heading by at most
        // maxAccelerationAngleChange radians, with its length changed by at most
        // maxAccelerationMagnitudeChange.
        Vector3 nextAcceleration = player.oceanPlane.normal * board.tiltAcceleration;
        nextAcceleration.y = 0.0f;
        nextAcceleration = Vector3.RotateTowards(nextAcceleration, up * nextAcceleration.magnitude, board.maxAccelerationAngleChange, board.maxAccelerationMagnitudeChange);
        nextAcceleration += wave.GetPressureForce(player.workingPosition);
        player.velocity += nextAcceleration * Time.deltaTime;
        player.velocity.y = 0.0f; // No height
        float rollFactor = Mathf.Abs(leftVal);
        // Rolling onto a rail cuts friction: with railToRail 0.5 and rollFactor 1, friction is
        // halved.
        float frictionMultiplier = Mathf.Clamp01(1.0f - (board.railToRail * rollFactor));
        player.velocity *= 1.0f - (board.friction * frictionMultiplier) * Time.deltaTime;

        // Unlike the other two tube states, this caps the whole speed and keeps the direction.
        if (player.velocity.magnitude > board.maxSpeed)
        {
            player.velocity = player.velocity.normalized * board.maxSpeed;
        }

        // keep facing forward roughly
        player.velocity = Vector3.RotateTowards(player.velocity, up * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);

        player.workingPosition += player.velocity * Time.deltaTime;
        player.LimitPlayerPosition();
        // The transform takes the ocean plane sampled before this frame's move, so the shown
        // position trails workingPosition by one step.
        playerTransform.position = player.oceanPlane.position;

        player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);
        Vector3 particleOffset = player.velocity;
        player.splash.worldVelocity = particleOffset * rollFactor;
        player.splash.Emit((int)(player.velocity.magnitude * rollFactor * player.particleSpawnRate * Time.deltaTime));

    }

    public override bool CheckTransitions()
    {
        // Low speed here counts as a fall rather than going over the falls.
        if (player.velocity.magnitude < board.fallSpeed)
        {
            targetState = EPlayerState.E_PS_FALLING;
            return true;
        }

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

        // TestLeft comes last, so a steep-slope wipeout takes precedence in the same frame.
        if (wave.TestLeft(player.workingPosition))
        {
            targetState = EPlayerState.E_PS_END_SURFING;
            return true;
        }

        return false;
    }
}
