// Stand-in for Unity's Random (UnityEngine): one seedable System.Random, fixed default seed so runs repeat.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		const int DefaultSeed = 0;
		static int currentSeed = DefaultSeed;
		static System.Random rng = new System.Random(DefaultSeed);

		// Unity 3 API: setting it reseeds the generator.
		public static int seed
		{
			get { return currentSeed; }
			set { currentSeed = value; rng = new System.Random(value); }
		}

		// 0..1 inclusive
		public static float value { get { return (float)(rng.Next(0x1000001) / (double)0x1000000); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max exclusive (when min > max, the result lies in (max, min])
		public static int Range(int min, int max)
		{
			if (min < max) return min + rng.Next(max - min);
			if (min > max) return min - rng.Next(min - max);
			return min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
