// Stand-in for Unity's Random: a seedable xorshift128 generator.
namespace UnityEngine
{
	public static class Random
	{
		static uint s_X, s_Y, s_Z, s_W;
		static int s_Seed;

		/// <summary>
		/// Each run starts from seed 12345, so sequences repeat; Unity seeds itself at startup.
		/// </summary>
		static Random() { InitState(12345); }

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_X = (uint)seed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		public static int seed { get { return s_Seed; } set { InitState(value); } }

		static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + (int)(Next() % (uint)(max - min));
			return min - (int)(Next() % (uint)(min - max));
		}
	}
}
