/*
 * Keeps the player's lifetime counters and item unlock flags, and packs them into the integer
 * array that the Record base stores under its key. The four counters are set through properties
 * that call SaveContext on every set. The flags are plain fields, so a change to one is stored
 * only when something later saves the record.
 */
namespace Data
{
	/// <summary>
	/// The player's overall record. The counters save themselves when changed, because the game
	/// changes them without saving.
	/// </summary>
	public class GameDataRecord : Record
	{
		int collectedFruitsCount;
		int totalClearedLevelCount;
		int bestCombo;
		int recentPlayedLevel;

		public bool HammerUnlocked;
		public bool MoveUnlocked;
		public bool HMissileUnlocked;
		public bool VMissileUnlocked;
		public bool MagicWandUnlocked;
		public bool RainbowUnlocked;
		public bool BombUnlocked;
		public bool SwapUnlocked;
		public bool Rated;
		public bool SentFeedbackByRatePopup;
		public bool Liked;

		public GameDataRecord(string key) : base(key) {}

		public int CollectedFruitsCount { get { return collectedFruitsCount; } set { collectedFruitsCount = value; SaveContext(); } }
		public int TotalClearedLevelCount { get { return totalClearedLevelCount; } set { totalClearedLevelCount = value; SaveContext(); } }
		public int BestCombo { get { return bestCombo; } set { bestCombo = value; SaveContext(); } }
		public int RecentPlayedLevel { get { return recentPlayedLevel; } set { recentPlayedLevel = value; SaveContext(); } }

		protected override int[] Values
		{
			get
			{
				// This order is the storage layout: the four counters at indices 0 to 3, then
				// eleven flags as 1 or 0 at indices 4 to 14. The setter below reads the same
				// indices, so both must change together.
				return new int[] { collectedFruitsCount, totalClearedLevelCount, bestCombo, recentPlayedLevel,
					HammerUnlocked ? 1 : 0, MoveUnlocked ? 1 : 0, HMissileUnlocked ? 1 : 0, VMissileUnlocked ? 1 : 0,
					MagicWandUnlocked ? 1 : 0, RainbowUnlocked ? 1 : 0, BombUnlocked ? 1 : 0, SwapUnlocked ? 1 : 0,
					Rated ? 1 : 0, SentFeedbackByRatePopup ? 1 : 0, Liked ? 1 : 0 };
			}
			set
			{
				// Expects at least 15 entries; a shorter array throws IndexOutOfRangeException. It
				// writes the backing fields and not the properties, so loading does not trigger a
				// save. Any nonzero flag entry reads back as true.
				collectedFruitsCount = value[0];
				totalClearedLevelCount = value[1];
				bestCombo = value[2];
				recentPlayedLevel = value[3];
				HammerUnlocked = value[4] != 0;
				MoveUnlocked = value[5] != 0;
				HMissileUnlocked = value[6] != 0;
				VMissileUnlocked = value[7] != 0;
				MagicWandUnlocked = value[8] != 0;
				RainbowUnlocked = value[9] != 0;
				BombUnlocked = value[10] != 0;
				SwapUnlocked = value[11] != 0;
				Rated = value[12] != 0;
				SentFeedbackByRatePopup = value[13] != 0;
				Liked = value[14] != 0;
			}
		}
	}
}
