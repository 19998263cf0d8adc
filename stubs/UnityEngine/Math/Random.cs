// Stand-in of the Unity engine (not Unity's code): the shared pseudo-random number generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();
		static int seedValue;

		// Setting the seed starts the sequence again from it, as Unity's does.
		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				// A given seed yields another sequence here than from Unity's own generator.
				generator = new System.Random(value);
			}
		}

		// A float from 0 to 1, both ends included.
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		// A float from min to max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int from min included to max excluded; min if they are equal; if min > max, from max excluded to min included.
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + generator.NextInt64((long)max - min));
			if (min > max)
				return (int)(min - generator.NextInt64((long)min - max));
			return min;
		}
	}
}
