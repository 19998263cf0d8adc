/*
 * Plays a duck-dive animation while moving the player in a straight line from the working position
 * at entry to an end point. That end point is projected from the current velocity plus a fixed
 * forward paddle push over the clip length, then pulled into the beach area. OnEnter fixes both
 * endpoints and the lerp rate. Update advances lerpValue each frame, interpolating both the
 * working position and the wave-offset render position and sinking the player deepest at the
 * midpoint. CheckTransitions reads the same lerpValue and returns to paddling once it passes 1.
 */
using UnityEngine;

public class DiveState : PlayerState
{    
    /// <summary>
    /// Greatest drop below the interpolated surface, reached when lerpValue is 0.5.
    /// </summary>
    private float diveDepth = 2.0f;
    
    private Vector3 startWorkingPos;
    private Vector3 endWorkingPos;
    /// <summary>
    /// Runs from 0 upward across the dive; lerpRate is one over the clip length, so it reaches 1
    /// after one clip length of frame time.
    /// </summary>
    private float lerpValue;
    private float lerpRate;
    
    /// <summary>
    /// Not reset in OnEnter, so one instance of this state captures at most one screenshot.
    /// </summary>
    private bool screenshotTaken;

    public DiveState()
    {
        
    }
    
    public override void OnEnter()
    {
        playerAnimation.animation.Play("duck_dive");
        
        startWorkingPos = player.workingPosition;
        
        float time = playerAnimation.animation["duck_dive"].length;
        float paddleSpeed = 5f;
        
        // Horizontal travel per second; y is zeroed so the end point keeps the start height.
        // Example: velocity (0,0,2) facing +z gives (0,0,7), and a 1.2 s clip moves 8.4 units.
        Vector3 playerDiff = player.velocity + playerTransform.forward * paddleSpeed;
        playerDiff.y = 0;
        
        endWorkingPos = startWorkingPos + playerDiff * time;
        
        // check if outside of the steep beach, if so move towards it
        float beachNormalDist = waveGenerator.GetBeachDistance(endWorkingPos);
        // Clamps the distance along beachNormal into 0..waveSteepenBeachDistance. Example:
        // distance 12 with a limit of 10 moves the end point back 2 units along the normal.
        if (beachNormalDist > waveGenerator.waveSteepenBeachDistance)
        {
            endWorkingPos -= (beachNormalDist - waveGenerator.waveSteepenBeachDistance) * waveGenerator.beachNormal;
        }
        else if (beachNormalDist < 0)
        {
            endWorkingPos += (0 - beachNormalDist) * waveGenerator.beachNormal;
        }
        
        // move player so they are intside beach area
        beachNormalDist = endWorkingPos.x * waveGenerator.beachTangent.x + endWorkingPos.z * waveGenerator.beachTangent.z;
        // The XZ projection onto beachTangent is clamped to plus or minus beachWidth the same way.
        if (beachNormalDist > waveGenerator.beachWidth)
        {
            endWorkingPos -= (beachNormalDist - waveGenerator.beachWidth) * waveGenerator.beachTangent;
        }
        else if (beachNormalDist < -waveGenerator.beachWidth)
        {
            endWorkingPos += (-waveGenerator.beachWidth - beachNormalDist) * waveGenerator.beachTangent;
        }
        
        lerpValue = 0;
        lerpRate = 1.0f / time;
        
        // OnExit restores the same transition values StandingState uses when starting to surf.
        gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 1f, 2f, 60f, 20f, -2f);
    }
    
    public override void OnExit()
    {
        gameCamera.SetTransition(CameraState.TrackPlayer, 5f, 2f, 6f, 60f, 20f, 1f);
    }
    
    public override void Update()
    {        
        // Fires once the dive is halfway, the deepest point.
        if (!screenshotTaken && lerpValue >= 0.5f)
        {
            Screenshot.CaptureScreenshot();
            screenshotTaken = true;
        }
        
        Quaternion boardInWaterRotation = Quaternion.Euler(new Vector3(0f, player.workingRotation, 0f));
        Vector3 boardInWaterRotationInForward = boardInWaterRotation * Vector3.forward;
        Vector3 boardInWaterRotationInRight = boardInWaterRotation * Vector3.right;

        Vector3 localForward = boardInWaterRotationInForward * board.quarterBoardLength;
        Vector3 localRight = boardInWaterRotationInRight * board.halfBoardWidth;
        
        Vector3 startOffset = waveGenerator.CalculateOffset(startWorkingPos);
        Vector3 endOffset = waveGenerator.CalculateOffset(endWorkingPos);

        player.oceanPlane = ocean.GetOceanPlane(player.workingPosition, localForward, localRight);
        playerTransform.rotation = Quaternion.Slerp(playerTransform.rotation, boardInWaterRotation, board.slerpSpeed * Time.deltaTime);
        
        // Move the player to the calculated target
        player.workingPosition = Vector3.Lerp(startWorkingPos, endWorkingPos, lerpValue);
        Vector3 finalPos = Vector3.Lerp(startOffset, endOffset, lerpValue);
        // A tent curve: 0 at lerpValue 0 and 1, and 1 at 0.5. Example: lerpValue 0.25 gives 0.5, a
        // drop of 1 unit.
        float submergedPercent = (1f - 2f * Mathf.Abs(0.5f - lerpValue));
        finalPos.y -= submergedPercent * diveDepth;
        playerTransform.position = finalPos;
        // Advanced after positioning, so the first frame renders exactly at the start point.
        lerpValue += lerpRate * Time.deltaTime;
    }

    public override bool CheckTransitions()
    {
        if (lerpValue > 1f)
        {
            targetState = EPlayerState.E_PS_PADDLE;            
            return true;
        }
        return false;
    }
}
