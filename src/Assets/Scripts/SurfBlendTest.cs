/*
 * Test driver that scrubs additive left and right surf poses with sine waves and blends idle
 * against backward using a second sine.
 */
using UnityEngine;

public class SurfBlendTest : MonoBehaviour
{
	public bool animateRight = true;
	public float animateRightTime = 1;
	public bool animateForward = false;
	public float animateForwardTime = 1;
	public float blendTime = 0.1f;
	
	public float rightFactor;
	public float forwardFactor;
	public float rightWeight;
	public float leftWeight;
	public float forwardWeight;
	public float backwardWeight;
	private float idleWeight;
	void  Start (){
		// Layer 10 clips that are additive, clamped and at full weight act as leaning overlays,
		// with their pose set by normalizedTime rather than by playback.
		animation["surf_left_start"].layer = 10;
		animation["surf_right_start"].layer = 10;
		
		animation["surf_left_start"].blendMode = AnimationBlendMode.BlendAdd;
		animation["surf_right_start"].blendMode = AnimationBlendMode.BlendAdd;
		
		animation["surf_left_start"].wrapMode = WrapMode.ClampForever;
		animation["surf_right_start"].wrapMode = WrapMode.ClampForever;
		
		animation["surf_left_start"].enabled = true;
		animation["surf_right_start"].enabled = true;
		
		animation["surf_left_start"].weight = 1;
		animation["surf_right_start"].weight = 1;
		
		animation["surf_idle"].wrapMode = WrapMode.Loop;
		animation.Play("surf_idle");
		
		animation["surf_backward"].wrapMode = WrapMode.Loop;
	}
	
	void  Update (){
		if (animateRight) {
			// With an animateRightTime of 1 the factor completes a cycle every 2 seconds; positive
			// values drive the right pose and negative values the left.
			rightFactor =Mathf.Sin(Time.time*Mathf.PI*animateRightTime);
		}
		if (animateForward) {
			forwardFactor =Mathf.Sin(Time.time*Mathf.PI*animateForwardTime);
		}
		
		backwardWeight =  Mathf.Clamp01(-forwardFactor);
		
		rightWeight = Mathf.Clamp01(rightFactor);
		leftWeight = Mathf.Clamp01(-rightFactor);
		// This local, not the forwardWeight field, feeds Blend, so a forwardFactor of -0.4 gives
		// backward 0.4 and idle 0.6.
		float forwardWeight = Mathf.Clamp01(1-backwardWeight);
		
		animation["surf_left_start"].normalizedTime = leftWeight;
		animation["surf_right_start"].normalizedTime = rightWeight;
		

		
		animation.Blend("surf_idle", forwardWeight, blendTime);
		animation.Blend("surf_backward", backwardWeight, blendTime);
	}
}
