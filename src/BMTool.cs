// Seeded random numbers and screen helpers shared by the game.
using System;
using UnityEngine;

namespace BMCommon
{
	public static class BMTool
	{
		static int seed;
		static System.Random random = new System.Random(0);

		/// <summary>
		/// Setting the seed restarts the sequence, so a level dealt with the same seed comes out the
		/// same.
		/// </summary>
		public static int Seed
		{
			get { return seed; }
			set
			{
				seed = value;
				random = new System.Random(value);
			}
		}

		/// <summary>
		/// min inclusive, max exclusive.
		/// </summary>
		public static int Rand(int min, int max)
		{
			return random.Next(min, max);
		}

		/// <summary>
		/// Calls func once for each index from..to (both inclusive) in a random order, until it
		/// returns false.
		/// </summary>
		public static void ExecuteForEachRandomIndex(int from, int to, Func<int, bool> func)
		{
			int count = Mathf.Max(0, to - from + 1);
			int[] indices = new int[count];
			for (int i = 0; i < count; i++) {
				indices[i] = from + i;
			}
			for (int i = count - 1; i > 0; i--) {
				int j = random.Next(0, i + 1);
				int t = indices[i];
				indices[i] = indices[j];
				indices[j] = t;
			}
			for (int i = 0; i < count; i++) {
				if (!func(indices[i])) {
					return;
				}
			}
		}

		public static float ConvertPixelToWorldLength(Camera cam, float pixel)
		{
			Vector3 bottom = cam.ScreenToWorldPoint(Vector3.zero);
			return cam.ScreenToWorldPoint(new Vector3(0f, pixel, 0f)).y - bottom.y;
		}
	}
}
