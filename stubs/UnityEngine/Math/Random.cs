// Stand-in for UnityEngine.Random (engine API, not the engine): real maths, no rendering.
using System;

namespace UnityEngine
{
	public static partial class Random
	{
		private static int s_Seed = InitialSeed();
		private static System.Random s_Rng = new System.Random(s_Seed);

		internal static int InitialSeed()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_STUB_SEED");
			int value;
			if (!string.IsNullOrEmpty(env) && int.TryParse(env.Trim(), out value))
				return value;
			return 12345;
		}

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Rng = new System.Random(seed);
		}

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		public static float value
		{
			get { return (float)s_Rng.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Max is exclusive; returns min when min == max, and a value in (max, min] when min > max.
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
			if (min > max)
				return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
			return min;
		}
	}
}
