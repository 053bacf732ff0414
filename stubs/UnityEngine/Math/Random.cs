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

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sq = v.sqrMagnitude;
					if (sq <= 1f && sq > 1e-6f)
						return v / (float)Math.Sqrt(sq);
				}
			}
		}

		// Uniformly distributed unit quaternion (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				double u1 = s_Rng.NextDouble();
				double u2 = s_Rng.NextDouble() * 2.0 * Math.PI;
				double u3 = s_Rng.NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
