/*
 * Handles ordinary riding on the wave face. Each Update adds energy and score and blends the
 * player's tilt with an assisted direction that pulls back toward the wave's z and along the wave.
 * It then turns the board with a smoothed side value, scrubs lean clips, and moves the player by
 * surface slope, wave pressure, friction and speed limits. The assist starts at full weight, fades
 * to a quarter over two seconds, and is scaled by how far the player sits from the wave relative
 * to its radius. CheckTransitions uses wave geometry, the right joystick and energy to pick the
 * next state.
 */
using UnityEngine;

// Normal surfing on the wave
public class SurfingState : PlayerState
{
    private float transitionTime = 2.0f; // Time in seconds to transition between manual and assisted steering
    private float currentSteeringWeight = 1.0f; // Weighting between manual and assisted steering (0 - 1)
    private float assistedSteeringWeight = 0.25f; // Assisted steering weighting when in the transition has ended
    private float steeringTransitionRate; // Rate of steering weighting change
    /// <summary>
    /// Lip moves and tricks in CheckTransitions are ignored for the first half second after this
    /// time.
    /// </summary>
    private float onEnterTime = 0.0f; // Time when this state was entered
    private bool inTransition = true; // Is the state in transition between manual and assisted steering?
    /// <summary>
    /// Right-stick held state and the Time.time it was first seen held. Both are updated only
    /// inside CheckTransitions, and only while the wave radius at the player is above 1.
    /// </summary>
    private bool buttonPressed = false;
    private float buttonPressTime = 0.0f;
    /// <summary>
    /// Smoothed side tilt, shared by turning, carving, lean poses, roll friction and splash.
    /// </summary>
    private float rightValue = 0.0f;
    /// <summary>
    /// Windows in degrees of workingRotation: near 0 for aerials or snapbacks, near 180 for tricks.
    /// </summary>
    private float aerialAngle = 60.0f;
    private float trickAngle = 60.0f;

    public override void OnEnter()
    {
        playerAnimation.animation.Play("surf_idle");
        player.audioBoardCut.Play();
        player.audioBoardWave.Play();

        onEnterTime = Time.time;

        currentSteeringWeight = 1.0f;
        steeringTransitionRate = (currentSteeringWeight - assistedSteeringWeight) / transitionTime;
        inTransition = true;
        
        buttonPressed = false;
        buttonPressTime = 0.0f;

        gameCamera.SetSurfingSound();

        rightValue = 0.0f;
    }

    public override void OnExit()
    {
        player.audioBoardCut.Stop();
        player.audioBoardWave.Stop();

        // Resets the carve and lean poses so the next state starts from neutral.
        player.carveManager.Update(0.0f, player.workingRotation);

        playerAnimation.animation["lean_right"].normalizedTime = 0.0f;
        playerAnimation.animation["lean_left"].normalizedTime = 0.0f;
    }

    public override void Update()
    {
		SurfingStats.surfTime += Time.deltaTime;
		
        // Gain energy
        float energyMultiplier = 0.05f / 8.0f;
        // Per second this adds maxHeight × 0.05/8 energy and maxHeight × 5/8 × dropMultiplier
        // score, so a max height of 8 gives 0.05 energy and 5 points at multiplier 1.
        ui.energy.IncrementEnergy(energyMultiplier * wave.maxHeight * Time.deltaTime);

        // Gain score
        float scoreMultiplier = 5.0f / 8.0f;
        ui.score.AddScore(wave.maxHeight * Time.deltaTime * scoreMultiplier * player.dropMultiplier);

        // Lerp between manual and assisted steering
        if (inTransition)
        {
            // The rate is 0.75 / 2 = 0.375 per second, so the weight reaches 0.25 after two
            // seconds.
            currentSteeringWeight -= steeringTransitionRate * Time.deltaTime;
            if (currentSteeringWeight <= assistedSteeringWeight)
            {
                currentSteeringWeight = assistedSteeringWeight;
                inTransition = false;
            }
        }

        // Determine theoretical 'surfing' position on the wave and assisted control
        float waveRelZOffset = 0.0f;
        // The z offset stays 0 when the wave is inactive or too deep; curvature is then 0 and
        // steering fully manual.
        float waveRadiusAtPlayerX = wave.GetRadius(player.workingPosition.x);
        if(wave.state != WaveState.Inactive)
        {
            if (wave.transform.position.z - player.workingPosition.z < Player.MAX_WAVE_ALIGN_DEPTH)
            {
                waveRelZOffset = player.workingPosition.z - wave.transform.position.z;
            }
        }
        float curvature = 0.0f;
        if (waveRadiusAtPlayerX > 0.0f)
        {
            // This is the distance from the wave in units of its radius, clamped. A radius of 4
            // and an offset of -2 give 0.5, an offset of a radius or more gives 1, and a radius of
            // 0 or less leaves it at 0.
            curvature = Mathf.Clamp01(Mathf.Abs(waveRelZOffset) / (waveRadiusAtPlayerX / 1.0f));
        }
        const float lateralAssistedSteeringStrength = 0.7f;
        // Lateral assist is 0.7 of the radius, so a larger wave pulls harder sideways.
        float lateralAssistOffset = waveRadiusAtPlayerX * lateralAssistedSteeringStrength;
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
            // Default lateral assist to wave direction
            if(playerTransform.forward.x < 0.0f)
            {
                lateralAssistOffset = -lateralAssistOffset;
            }
        }

        // The assist aims sideways along the wave and back toward the wave's z, since its z is
        // minus the offset. It is then rotated into the board's frame and normalised.
        Vector3 assistedTiltWS = new Vector3(lateralAssistOffset, 0.0f, -waveRelZOffset);
        Quaternion yawRot = Quaternion.Euler(0.0f, -player.workingRotation, 0.0f);
        assistedTiltWS = yawRot * assistedTiltWS;
        assistedTiltWS.Normalize();

        // Lerp between assisted and manual steering
        float lerpWeighting = currentSteeringWeight * curvature;
        // At weight 1 with curvature 0.5 the tilt is half assisted; after the fade, the same
        // position gives an eighth.
        Vector3 tilt = Vector3.Lerp(input.playerRelativeTilt, assistedTiltWS, lerpWeighting);

        float tiltLerpRate = 5.0f;
        // rightValue closes 5 × deltaTime of its gap to the tilt's x each frame, about 8 percent
        // at 60 fps, which smooths turning and the lean poses.
        rightValue = Mathf.Lerp(rightValue, tilt.x, tiltLerpRate * Time.deltaTime);

        player.workingRotation += rightValue * board.tiltTurnSpeed * Time.deltaTime;
        player.LimitWorkingRotation();

        player.carveManager.Update(rightValue, player.workingRotation);

        float forwardValue = Mathf.Clamp01(-tilt.z);
        if (playerAnimation.goofy)
        {
            // The leans are posed by setting normalizedTime directly, so rightValue 0.25 puts one
            // clip at 0.5 and the other at -0.5; goofy stance swaps them.
            playerAnimation.animation["lean_right"].normalizedTime = -rightValue * 2.0f;
            playerAnimation.animation["lean_left"].normalizedTime = rightValue * 2.0f;
        }
        else
        {
            playerAnimation.animation["lean_right"].normalizedTime = rightValue * 2.0f;
            playerAnimation.animation["lean_left"].normalizedTime = -rightValue * 2.0f;
        }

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
        // This slerp uses the full rate, twice that of the tube states.
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, newRot, board.slerpSpeed * Time.deltaTime);

        // The acceleration follows the same slope-plus-pressure rule as the assisted tube state,
        // limited in angle and length change toward the heading.
        Vector3 nextAcceleration = player.oceanPlane.normal * board.tiltAcceleration;
        nextAcceleration.y = 0.0f;
        nextAcceleration = Vector3.RotateTowards(nextAcceleration, up * nextAcceleration.magnitude, board.maxAccelerationAngleChange, board.maxAccelerationMagnitudeChange);
        nextAcceleration += wave.GetPressureForce(player.workingPosition);
        player.velocity += nextAcceleration * Time.deltaTime;
        player.velocity.y = 0.0f; // No height
        float rollFactor = Mathf.Abs(rightValue);
        float frictionMultiplier = Mathf.Clamp01(1.0f - (board.railToRail * rollFactor));
        // Roll comes from |rightValue|, so hard carving cuts friction in proportion to railToRail.
        player.velocity *= 1.0f - (board.friction * frictionMultiplier) * Time.deltaTime;

        if(player.velocity.magnitude > board.maxSpeed)
        {
            player.velocity = player.velocity.normalized * board.maxSpeed;
        }

        // keep facing forward roughly
        player.velocity = Vector3.RotateTowards(player.velocity, up * player.velocity.magnitude, board.maxVelocityAngleChange, board.maxVelocityMagnitudeChange);

        player.workingPosition += player.velocity * Time.deltaTime;
        player.LimitPlayerPosition();
        // The transform takes the ocean plane sampled before this frame's move, so it trails
        // workingPosition by one step.
        playerTransform.position = player.oceanPlane.position;

        player.wake.UpdatePosition(player.workingPosition, player.velocity, board.halfBoardWidth);

        // Splash particles get no added velocity here; their count still follows speed and
        // |rightValue|.
        Vector3 particleOffset = Vector3.zero;
        player.splash.worldVelocity = particleOffset;
        player.splash.Emit((int)(player.velocity.magnitude * rollFactor * player.particleSpawnRate * Time.deltaTime));
    }

    public override bool CheckTransitions()
    {
        if (player.velocity.magnitude < board.fallSpeed)
        {
            targetState = EPlayerState.E_PS_FALLING;
            return true;
        }

        // The crash and tube tests run only when the radius exceeds 2, with the crash checked
        // before the tube.
        float waveRadiusAtPlayerX = wave.GetRadius(player.workingPosition.x);
        {
            if(waveRadiusAtPlayerX > 2.0f)
            {
                if(wave.TestInCrash(player.workingPosition))
                {
                    targetState = EPlayerState.E_PS_FALLING;
                    return true;
                }

                if(wave.TestInTube(player.workingPosition))
                {
                    targetState = EPlayerState.E_PS_ENTER_TUBE;
                    return true;
                }
            }
        }

        // All lip and trick tests need a radius above 1.
        if(waveRadiusAtPlayerX > 1.0f)
        {
            float steepnessAng = wave.GetSteepnessAtPos(player.workingPosition);
            // A slope of 45 degrees or more while the wave is breaking, in the left, middle-left
            // or middle-right region, sends the rider over the falls.
            if((steepnessAng >= 45.0f) && wave.breaking)
            {
                EWaveRegion waveRegion = wave.GetWaveRegion(player.workingPosition.x);
                if(waveRegion == EWaveRegion.E_WAVEREGION_LEFT ||
                   waveRegion == EWaveRegion.E_WAVEREGION_MIDDLE_LEFT ||
                   waveRegion == EWaveRegion.E_WAVEREGION_MIDDLE_RIGHT)
                {
                    targetState = EPlayerState.E_PS_OVER_THE_FALLS;
                    return true;
                }
            }

            // Records when the right stick leaves centre, so the trick test can require it held
            // for more than 0.25 seconds.
            if (ui.joystickRight.position.magnitude > 0.0f)
            {
                if (!buttonPressed)
                {
                    buttonPressTime = Time.time;
                }
                buttonPressed = true;
            }
            else
            {
                buttonPressed = false;
            }

            if (Time.time - onEnterTime > 0.5f)
            {
                // Facing +z, a slope beyond 0.8 of the wave angle in either direction starts a lip
                // move. Within 60 degrees of 0 (300 and up, or 60 and down), the stick picks
                // aerial over snapback. Otherwise an aerial needs the stick and at least 1 energy;
                // failing that it is a floater, which also counts a trick.
                if (playerTransform.forward.z > 0.0f)
                {
                    float steepnessHeightAngle = wave.GetAngle(player.workingPosition.x) * 0.8f;
                    if (steepnessAng >= steepnessHeightAngle ||
                        steepnessAng < -steepnessHeightAngle)
                    {
                        if (player.workingRotation >= 360.0f - aerialAngle || player.workingRotation <= aerialAngle)
                        {
                            if (buttonPressed)
                            {
                                targetState = EPlayerState.E_PS_AERIAL;
                                return true;
                            }
                            else
                            {
                                targetState = EPlayerState.E_PS_SNAPBACK;
                                return true;
                            }
                        }
                        else
                        {
                            if (buttonPressed && ui.energy.currentEnergy >= 1.0f)
                            {
                                targetState = EPlayerState.E_PS_AERIAL;
                                return true;
                            }
                            else
                            {
                                targetState = EPlayerState.E_PS_FLOATER;
                                achievements.UnlockAchievement("Floater");
                                SurfingStats.tricks++;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // Facing -z with rotation from 120 to 240 degrees, a trick needs 1 energy and
                    // the stick held for more than 0.25 seconds; if these are not met, the checks
                    // fall through.
                    if (player.workingRotation >= 180.0f - trickAngle && player.workingRotation <= 180.0f + trickAngle)
                    {
                        if (ui.energy.currentEnergy >= 1.0f && buttonPressed && Time.time - buttonPressTime > 0.25f)
                        {
                            targetState = EPlayerState.E_PS_TRICK;
                            return true;
                        }
                    }
                }
            }
        }

        // End of ride is tested after every move, so a move chosen this frame takes precedence.
        if (wave.TestLeft(player.workingPosition))
        {
            targetState = EPlayerState.E_PS_END_SURFING;
            return true;
        }

        return false;
    }
}
