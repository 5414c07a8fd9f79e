/*
 * Keeps one level's saved progress and packs it into the int array the Record base stores, with
 * each boolean as 1 or 0.
 */
namespace Data
{
	public class LevelRecord : Record
	{
		public bool Cleared;
		public int Grade;
		public int Score;
		public bool GainedReward;
		public bool GainedGoldSeedReward;
		public int StraightFailCount;

		public LevelRecord(string key) : base(key) {}

		protected override int[] Values
		{
			get { return new int[] { Cleared ? 1 : 0, Grade, Score, GainedReward ? 1 : 0, GainedGoldSeedReward ? 1 : 0, StraightFailCount }; }
			set
			{
				// The array needs at least six entries in the getter's order; any nonzero value
				// reads as true.
				Cleared = value[0] != 0;
				Grade = value[1];
				Score = value[2];
				GainedReward = value[3] != 0;
				GainedGoldSeedReward = value[4] != 0;
				StraightFailCount = value[5];
			}
		}
	}
}
