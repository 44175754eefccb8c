// Stand-in for the Unity engine: UnityEngine.Random, a seeded xorshift128 generator with Unity's range rules.
namespace UnityEngine
{
	public sealed class Random
	{
		private static int s_Seed;
		private static uint s_X;
		private static uint s_Y;
		private static uint s_Z;
		private static uint s_W;

		static Random()
		{
			ResetState();
		}

		/// <summary>Setting it restarts the sequence; reading gives the seed last set.</summary>
		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_X = (uint)value;
				s_Y = s_X * 1812433253u + 1u;
				s_Z = s_Y * 1812433253u + 1u;
				s_W = s_Z * 1812433253u + 1u;
			}
		}

		/// <summary>The generator's whole state; setting it goes on from where it was read.</summary>
		public static State state
		{
			get { return new State { seed = s_Seed, x = s_X, y = s_Y, z = s_Z, w = s_W }; }
			set
			{
				s_Seed = value.seed;
				s_X = value.x;
				s_Y = value.y;
				s_Z = value.z;
				s_W = value.w;
			}
		}

		[System.Serializable]
		public struct State
		{
			internal int seed;
			internal uint x, y, z, w;
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (Next() & 0x007FFFFFu) * (1f / 8388607f); }
		}

		/// <summary>min included, max excluded; min when they are equal; in (max, min] when max is below min.</summary>
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return min + (int)(Next() % (uint)(max - min));
			}
			if (min > max)
			{
				return min - (int)(Next() % (uint)(min - max));
			}
			return min;
		}

		/// <summary>Back to the state of a fresh start (seed 0).</summary>
		internal static void ResetState()
		{
			seed = 0;
		}

		private static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}
	}
}
