// Stand-in of the Unity engine (not Unity's code): audio keeps its settings; nothing is heard: a clip played is over
// at once, as on a device without sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public bool isPlaying
		{
			get { return false; }
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Pause()
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
