// Stand-in of the Unity engine (not Unity's code): the player's clock, a fixed step a frame, deterministic.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The real seconds of one frame of the stand-in player.</summary>
		public const float FrameStep = 1f / 30f;
		static float fixedAccumulator;
		static float levelLoadTime;

		public static float time { get; private set; }
		static float frameDelta;
		static bool inFixed;

		public static float deltaTime
		{
			get { return inFixed ? fixedDeltaTime : frameDelta; }
		}
		/// <summary>
		/// There is no smoothing here: this is simply deltaTime, while Unity averages recent frame
		/// times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = 0f;
			frameDelta = 0f;
			inFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			fixedAccumulator = 0f;
			levelLoadTime = 0f;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}

		internal static void Advance()
		{
			frameCount++;
			// This moves by one fixed step, not by the wall clock.
			realtimeSinceStartup += FrameStep;
			frameDelta = FrameStep * timeScale;
			time += frameDelta;
			fixedAccumulator += frameDelta;
		}

		internal static bool StepFixed()
		{
			inFixed = fixedAccumulator >= fixedDeltaTime && fixedDeltaTime > 0f;
			if (!inFixed)
				return false;
			fixedAccumulator -= fixedDeltaTime;
			return true;
		}
	}
}
