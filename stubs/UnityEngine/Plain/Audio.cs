// Stand-in of the Unity engine (not Unity's code): audio keeps its settings; nothing is heard. A looping source
// plays from Play() until Stop() or Pause(); a clip played once is over at once, as on a device without sound.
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
		bool playing;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying
		{
			get { return playing && loop; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
