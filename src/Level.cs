/*
 * Holds one level's data as plain fields, grouped into board layout, limits, colour weights,
 * goals, sinkers, spawned blockers, penguins, yeti and special offer. Opened and StraightFailCount
 * read the LevelRecord and the Prev link, so they throw NullReferenceException until these are
 * set. Type picks one kind of level from the flags, and Cells builds the 81-entry defaults.
 */
namespace Data
{
	/// <summary>
	/// One level of Root.txt. A level gives only what it needs; the defaults make a plain board of
	/// normal pieces on basic panels in random colours. Layout arrays hold 81 cells, top row first.
	/// </summary>
	public class Level
	{
		// Board layout: indices into GameManager's piece and panel type lists.
		public int[] pieces = new int[81];
		/// <summary>
		/// An all-zero array selects panel type index 0 in every cell.
		/// </summary>
		public int[] panels = new int[81];
		/// <summary>
		/// Cells sets every entry to the empty string, so unlike a plain new string array this
		/// holds no nulls.
		/// </summary>
		public string[] panelInfos = Cells(string.Empty);
		public string[] conveyorInfos = Cells(string.Empty);
		public int[] colors = new int[81];
		public int[] strengths = new int[81];
		/// <summary>
		/// Filled with -1, unlike the zero-filled int arrays, so each cell starts distinct from
		/// index 0.
		/// </summary>
		public int[] backlayers = Cells(-1);
		public int[] pieceStrengths = new int[81];
		/// <summary>
		/// These arrays have no initializer and stay null unless the level gives them.
		/// </summary>
		public int[] spreader;
		public int[] portalTypes;
		public int[] portalIndices;
		public int[] fallBackTime;
		public int[] puzzleTypes;
		public int[] puzzleGroupNumbers;
		public int[] blockerDirections;
		public bool[] startPieces;
		public int defaultFallBackTime = 9;

		// Limits and score.
		public string author;
		public int allowedMoves;
		public float givenTime;
		public bool isTimerGame;
		public bool isMaxMovesGame;
		/// <summary>
		/// Three score thresholds, all zero until the level gives them.
		/// </summary>
		public int[] scoreToReach = new int[3];
		public bool scoreRequiredWin;
		public bool scoreEndsGame;

		// Colour weights of the six piece colours.
		public int[] easyProbability;
		/// <summary>
		/// Equal weights give each of the six colours 20 of 120, one chance in six. easyProbability
		/// and hardProbability have no default and stay null.
		/// </summary>
		public int[] normalProbability = { 20, 20, 20, 20, 20, 20 };
		public int[] hardProbability;

		// Goals.
		public bool isClearUnderLayerGame;
		public bool isClearIncreaserGame;
		public bool isEffectAbsorberGame;
		public bool isClearCageGame;
		public bool isClearFixedMultiBlocker;
		public bool isClearNormalBlockGame;
		public bool isCollectSinkerGame;
		public bool isCollectBoosterGame;
		public bool isClearClimberGame;
		public bool iscaveBossGame;
		public bool isClearBoosterEffectAbsorberGame;
		public bool isClearBigBlokcerGame;
		public bool isClearColorMatchningBlockerGame;
		public bool isClearBoosterAffectedBlockerGame;
		public bool isClearBoosterEffectAbsorber2Game;
		public bool isClearBigBurstBlockerGame;
		public bool isClearHiddenGame;
		public bool isSpreaderGame;
		public bool isClearPuzzleGame;
		public bool shadesRequiredWin;
		public bool shadesEndsGame;
		public bool chocolateRequiredWin;
		public bool chocolateEndsGame;
		public bool typesRequiredWin;
		public bool typesEndsGame;
		public bool treasureRequiredWin;
		public bool treasureEndsGame;
		/// <summary>
		/// numToGet holds 7 entries and specialPieces 14, all zero by default.
		/// </summary>
		public int[] numToGet = new int[7];
		public int[] specialPieces = new int[14];
		public int effectAbsorberTargetCount;
		public int colorMatchBlockerTargetCount;
		public int boosterAffectedBlockerTargetNumber;
		public int effectAbsorber3TargetNumber;
		public int climberTargetCount;
		public int puzzleTargetNumber;

		// Goal targets shown and checked as they are; a level with these goals gives them.
		public int GoldCount;
		public int backlayersCount;
		public int SnowmanCount;
		public int BlueberryPuddingCount;
		public int CageCount;
		public int SnowCount;
		public int CakeCount;
		public int FruitsPizzaCount;
		public int DefaultBlockerCount;

		// Sinkers: counts per type and goal cells as x,y pairs.
		public bool sinkerEnable;
		public int sinker1;
		public int sinker2;
		public int sinker3;
		public int sinker4;
		public int sinker5;
		public int sinker6;
		public int[] sinkers;
		public int[] sinkerGoal;
		public int sinkerMaxOnScreen;
		public int sinkerGenerateCount;
		public int sinkerGenerateInterval;

		// Spawned blockers.
		public bool effectAbsorberEnable;
		public int effectAbsorberGenerateInterval;
		public int effectAbsorberMinNumber;
		public int effectAbsorberMaxNumber;
		public int effectAbsorberGenerateCount;
		public bool effectAbsorber2Enable;
		public int effectAbsorber2GenerateInterval;
		public int effectAbsorber2MinNumber;
		public int effectAbsorber2MaxNumber;
		public int effectAbsorber2GenerateCount;
		public bool effectAbsorber3Enable;
		public int effectAbsorber3Interval;
		public int effectAbsorber3MinNumber;
		public int effectAbsorber3MaxNumber;
		public int effectAbsorber3GenerateCount;
		public bool moveBombEnable;
		public int moveBombGenerateInterval;
		public int moveBombMinNumber;
		public int moveBombMaxNumber;
		public int moveBombGenerateCount;
		public bool openerEnable;
		public int openerGenerateInterval;
		public int openerMinNumber;
		public int openerMaxNumber;
		public int openerGenerateCount;
		public bool randomchangerEnable;
		public int randomchangerGenerateInterval;
		public int randomchangerMinNumber;
		public int randomchangerMaxNumber;
		public int randomChangerGenerateCount;
		public int[] randomchangerConvertProbability;
		public bool chameleonEnable;
		public int chameleonGenerateInterval;
		public int chameleonMinNumber;
		public int chameleonMaxNumber;
		public int chameleonGenerateCount;
		public int[] chameleonSpawnColumn;
		/// <summary>
		/// Frog.IsReadyToJump compares a frog's eaten count with this value; left at 0, every frog
		/// is ready at once, since 0 &gt;= 0.
		/// </summary>
		public int bombJumperFillingCount;

		// Penguins (climbers): spawn cells as x,y pairs.
		public int[] climberSpawn;
		public int climberspawnInterval;
		public int climberMaxOnScreen;
		public bool[] isSelectedMice;

		// Yeti (cave boss).
		public int cavebossHealth;
		public int cavebossAttackInterval;
		public int cavebossAttackMinNumber;
		public int cavebossAttackMaxNumber;
		public int[] cavebossAttackProbability;
		public int cavebossAttackerDropProbability;
		public int cavebossAttackerMinNumber;
		public int cavebossAttackerMaxNumber;
		public int[] cavebossAttackerSpawnColumn;
		public bool[] bossAttackBlocks;

		// Well and special offer.
		public int blockSpreaderCount;
		public bool isSpecialItemOfferGame;
		public int collectedBlockForSpecialOffer;
		public int howManyTargetBlockForSpecialOffer;
		public int specialOfferBlock;
		public int[] specialOfferReceiveCells;

		// Set by Root.Initialize.
		public int Index;
		public int GlobalIndex;
		public Level Next;
		/// <summary>
		/// Internal, so only this assembly links levels backwards; Opened reads it.
		/// </summary>
		internal Level Prev;
		public LevelRecord record;

		/// <summary>
		/// A level with no Prev is always open; any other opens once the level before it is
		/// cleared, which needs that level's record to be set.
		/// </summary>
		public bool Opened { get { return Prev == null || Prev.record.Cleared; } }

		public LEVEL_TYPE Type
		{
			get
			{
				// Checked in order, so a level flagged as both timer and hidden reports
				// TIME_LIMIT.
				if (isTimerGame)
					return LEVEL_TYPE.TIME_LIMIT;
				if (isClearHiddenGame)
					return LEVEL_TYPE.HIDDEN;
				return LEVEL_TYPE.NORMAL;
			}
		}

		public int StraightFailCount
		{
			get { return record.StraightFailCount; }
			// Saves on every set, so StraightFailCount++ reads once and writes and saves once.
			set
			{
				record.StraightFailCount = value;
				record.SaveContext();
			}
		}

		public void SaveContext()
		{
			record.SaveContext();
		}

		/// <summary>
		/// Returns a fresh 81-entry array with every entry set to value; each field initializer
		/// calls it, so no two levels share these arrays.
		/// </summary>
		static T[] Cells<T>(T value)
		{
			T[] cells = new T[81];
			for (int i = 0; i < cells.Length; i++)
				cells[i] = value;
			return cells;
		}
	}
}
