/*
 * Drives a legacy Unity wave particle effect through three states. SetState applies a stored
 * breaking or crashing preset to the emitter and animator, or stops emission, clears particles and
 * deactivates the object tree. The emitter and animator must be assigned before Start runs.
 */
using UnityEngine;

public class WaveParticleSystem : MonoBehaviour
{
	public ParticleEmitter emitter;
	public ParticleAnimator animator;
	public float positionXOffset;
	/// <summary>
	/// Starts as Breaking so that the Inactive call made in Start passes the change check; an
	/// earlier SetState(Breaking) would be ignored.
	/// </summary>
	private WaveParticleState state = WaveParticleState.Breaking;
	private float breakingMinEnergy = 0.5f;
	private float breakingMaxEnergy = 1f;
	private Vector3 breakingLocalVelocity = new Vector3(0f, 0f, 0f);
	private bool breakingUseWorldSpace;
	private Vector3 breakingLocalRotationAxis = new Vector3(-12f, 0f, 0f);
	private float breakingSizeGrow = 2f;
	private Vector3 breakingForce = new Vector3(0f, 0f, 0f);
	private float crashingMinEnergy = 1f;
	private float crashingMaxEnergy = 2f;
	private Vector3 crashingLocalVelocity = new Vector3(0f, -5f, 2f);
	private bool crashingUseWorldSpace;
	private Vector3 crashingLocalRotationAxis = new Vector3(5f, 0f, 0f);
	private float crashingSizeGrow = 4f;
	private Vector3 crashingForce = new Vector3(0f, 6f, -2f);

	private void Start()
	{
		SetState(WaveParticleState.Inactive);
	}

	public void Initialise()
	{
		// Overwrites any inspector-assigned references with components found on this GameObject.
		emitter = (ParticleEmitter)base.gameObject.GetComponent(typeof(ParticleEmitter));
		animator = (ParticleAnimator)base.gameObject.GetComponent(typeof(ParticleAnimator));
	}

	private void Update()
	{
	}

	public void SetState(WaveParticleState targetState)
	{
		// Repeating the current state does nothing.
		if (state != targetState)
		{
			state = targetState;
			if (state == WaveParticleState.Inactive)
			{
				emitter.emit = false;
				emitter.ClearParticles();
				base.gameObject.SetActiveRecursively(false);
			}
			else if (state == WaveParticleState.Breaking)
			{
				base.gameObject.SetActiveRecursively(true);
				emitter.emit = true;
				emitter.minEnergy = breakingMinEnergy;
				emitter.maxEnergy = breakingMaxEnergy;
				emitter.localVelocity = breakingLocalVelocity;
				emitter.useWorldSpace = breakingUseWorldSpace;
				animator.localRotationAxis = breakingLocalRotationAxis;
				animator.sizeGrow = breakingSizeGrow;
				animator.force = breakingForce;
			}
			else if (state == WaveParticleState.Crashing)
			{
				base.gameObject.SetActiveRecursively(true);
				emitter.emit = true;
				emitter.minEnergy = crashingMinEnergy;
				emitter.maxEnergy = crashingMaxEnergy;
				// Crashing particles start with a downward local velocity of 5 while the animator
				// force pushes up by 6, opposing the fall.
				emitter.localVelocity = crashingLocalVelocity;
				emitter.useWorldSpace = crashingUseWorldSpace;
				animator.localRotationAxis = crashingLocalRotationAxis;
				animator.sizeGrow = crashingSizeGrow;
				animator.force = crashingForce;
			}
		}
	}
}
