/*
 * Scales every AudioSource under this object by a shared volume and pitch, and pauses, resumes,
 * plays or stops them together. InitialiseAudio must run first: it collects the sources and sizes
 * baseVolumes and paused to match, and the other methods index those arrays in step with
 * audioComponents. Volume is recomputed from the recorded base volumes, while pitch is rescaled
 * relative to the previous globalPitch.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public Component[] audioComponents;
	public bool[] paused;
	public float globalVolume = 1.0f;
	public float globalPitch = 1.0f;
	private float[] baseVolumes;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void InitialiseAudio()
	{
		// The "Effects" preference is stored as a whole percentage with a default of 100, so a
		// stored 80 gives a multiplier of 0.8.
		globalVolume = PlayerPrefs.GetInt("Effects", 100) / 100.0f;

		audioComponents = GetComponentsInChildren(typeof(AudioSource));
		paused = new bool[audioComponents.Length];
		baseVolumes = new float[audioComponents.Length];

		for (int i = 0; i < audioComponents.Length; ++i)
		{
			// Each source's unscaled volume is kept so that later SetVolume calls scale from it
			// rather than compounding.
			baseVolumes[i] = ((AudioSource)audioComponents[i]).volume;
			((AudioSource)audioComponents[i]).volume *= globalVolume;
			((AudioSource)audioComponents[i]).pitch *= globalPitch;
			paused[i] = false;
		}
	}
	
	public void SetVolume(float targetVolume)
	{
		globalVolume = targetVolume;
		
		if (globalVolume < 0.1f)
		{
			globalVolume = 0.1f;
		}
		
		for (int i = 0; i < audioComponents.Length; ++i)
		{
			((AudioSource)audioComponents[i]).volume = baseVolumes[i] * targetVolume;
		}
	}
	
	public void SetPitch(float targetPitch)
	{
		// The factor is taken from the previous globalPitch before it is overwritten: going from
		// 1.0 to 0.5 gives 0.5, so a source at 1.2 becomes 0.6.
		float changeFactor = targetPitch / globalPitch;
		
		
		globalPitch = targetPitch;
		
		if (globalPitch < 0.1f)
		{
			globalPitch = 0.1f;
		}
		
		for (int i = 0; i < audioComponents.Length; ++i)
		{
			float pitch = ((AudioSource)audioComponents[i]).pitch;

			pitch *= changeFactor;
			
			if (pitch < 0.1f)
			{
				pitch = 0.1f;
			}

			((AudioSource)audioComponents[i]).pitch = pitch;
		}
	}
	
	public void PauseAll()
	{
		for (int i = 0; i < audioComponents.Length; ++i)
		{
			if (((AudioSource)audioComponents[i]).isPlaying)
			{
				// Only sources that were playing are flagged, so UnPauseAll resumes just those and
				// clears their flags.
				paused[i] = true;
				((AudioSource)audioComponents[i]).Pause();
			}
		}
	}
	
	public void PlayAll()
	{
		for (int i = 0; i < audioComponents.Length; ++i)
		{
			((AudioSource)audioComponents[i]).Play();
		}
	}

	public void UnPauseAll()
	{
		for (int i = 0; i < audioComponents.Length; ++i)
		{
			if (paused[i])
			{
				paused[i] = false;
				((AudioSource)audioComponents[i]).Play();
			}
		}
	}
	
	public void StopAll()
	{
		for (int i = 0; i < audioComponents.Length; ++i)
		{
			((AudioSource)audioComponents[i]).Stop();
		}
	}
}
