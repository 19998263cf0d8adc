// Stand-in of the Unity engine (not Unity's code): the legacy particle components keep their settings; no particle
// is made or drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public Vector3 localVelocity;
		public Vector3 worldVelocity;
		public bool useWorldSpace = true;

		/// <summary>
		/// Makes no particles, unlike Unity's.
		/// </summary>
		public void Emit(int count)
		{
		}

		public void ClearParticles()
		{
		}
	}

	public class ParticleAnimator : Component
	{
		public Vector3 localRotationAxis;
		public float sizeGrow;
		public Vector3 force;
	}
}
