// Game events: handlers subscribe to the delegate fields, the game raises them through the Fire methods.
using System;

/// <summary>
/// Every event is a public static delegate field, so any code can add or remove a handler, or
/// replace all handlers with a plain assignment. A handler stays subscribed until it is removed;
/// IntervalSpawnPiece adds its handlers in OnEnable and removes them in OnDisable.
/// </summary>
public static class JMFRelay
{
	public static Action OnGameReady;
	public static Action OnGameStart;
	/// <summary>
	/// A Func, so with several subscribers Invoke runs each of them and yields only the last
	/// handler's int; FireOnGameOver discards even that.
	/// </summary>
	public static Func<bool, int, int, int> OnGameOver;
	public static Action<Data.Level> OnClearedLevel;
	/// <summary>
	/// IntervalSpawnPiece counts a move here toward its spawn interval, but only while fewer than
	/// SpawnMax of its pieces are on the board.
	/// </summary>
	public static Action OnPlayerMove;
	/// <summary>
	/// IntervalSpawnPiece resets its per-turn allowance here, and clears its move count if it
	/// spawned, so a settled board ends a turn for spawn counting.
	/// </summary>
	public static Action OnBoardStable;
	public static Action OnShuffle;
	public static Action OnStartBonus;
	public static Action<int> OnIncreaseCombo;
	public static Action<int> OnFinishCombo;
	public static Action<long> OnChangeScore;
	public static Action<int> OnChangeRemainMove;
	public static Action<float> OnChangeRemainTime;
	public static Action<int, bool> OnChangeYetiHealth;
	public static Action<Point> OnClickPanel;
	public static Action<Point> OnClickPiece;
	/// <summary>
	/// The first int is the colour index and the second the remaining count, as FireOnCollectJewel
	/// names them.
	/// </summary>
	public static Action<int, int> OnCollectJewel;
	public static Action<SJ_COMBINE_TYPE, int> OnCollectSpecialJewel;
	public static Action<SINKER_TYPE, int> OnCollectTreasure;
	/// <summary>
	/// The ForDisplay events are separate delegates with the same arguments and their own raise
	/// methods, so a handler of one never sees the other.
	/// </summary>
	public static Action<SINKER_TYPE, int> OnCollectTreasureForDisplay;
	public static Action<int> OnChangeRemainPenguin;
	public static Action<int> OnChangeRemainPenguinForDisplay;
	public static Action OnChangeRemainShadeForDisplay;
	public static Action OnChangeRemainFairy;
	public static Action OnChangeRemainHoney;
	/// <summary>
	/// These remain-count events have no Fire method; they are raised through the lower camel case
	/// methods at the end of the class.
	/// </summary>
	public static Action<int> OnChangeRemainSnowman;
	public static Action<int> OnChangeRemainCage;
	public static Action<int> OnChangeRemainSnow;
	public static Action<int> OnChangeRemainSpiralSnow;
	public static Action<int> OnChangeRemainBlueberryPudding;
	public static Action<int> OnChangeRemainRaspberryMacaroon;
	public static Action<int> OnChangeRemainCake;
	public static Action<int> OnChangeRemainPizza;
	public static Action<int> OnChangeRemainColorBlock;
	public static Action<int> OnChangeRemainStarFruitTree;
	public static Action<int> OnChangeRemainGold;

	/// <summary>
	/// Each raise uses ?. so an event with no subscribers does nothing. A handler that throws stops
	/// the remaining handlers of that event, and the exception reaches the caller.
	/// </summary>
	public static void FireOnGameReady() { OnGameReady?.Invoke(); }
	public static void FireOnGameStart() { OnGameStart?.Invoke(); }
	public static void FireOnGameOver(bool isWin, int grade, int score) { OnGameOver?.Invoke(isWin, grade, score); }
	public static void FireOnClearedLevel(Data.Level level) { OnClearedLevel?.Invoke(level); }
	public static void FireOnPlayerMove() { OnPlayerMove?.Invoke(); }
	public static void FireOnBoardStable() { OnBoardStable?.Invoke(); }
	public static void FireOnShuffle() { OnShuffle?.Invoke(); }
	public static void FireOnStartBonus() { OnStartBonus?.Invoke(); }
	public static void FireOnIncreaseCombo(int combo) { OnIncreaseCombo?.Invoke(combo); }
	public static void FireOnFinishCombo(int combo) { OnFinishCombo?.Invoke(combo); }
	public static void FireOnChangeScore(long score) { OnChangeScore?.Invoke(score); }
	public static void FireOnChangeRemainMove(int remain) { OnChangeRemainMove?.Invoke(remain); }
	public static void FireOnChangeRemainTime(float remain) { OnChangeRemainTime?.Invoke(remain); }
	public static void FireOnChangeYetiHealth(int health, bool isInit) { OnChangeYetiHealth?.Invoke(health, isInit); }
	public static void FireOnClickPanel(Point pt) { OnClickPanel?.Invoke(pt); }
	public static void FireOnClickPiece(Point pt) { OnClickPiece?.Invoke(pt); }
	public static void FireOnCollectJewel(int colorIndex, int remain) { OnCollectJewel?.Invoke(colorIndex, remain); }
	public static void FireOnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remain) { OnCollectSpecialJewel?.Invoke(type, remain); }
	public static void FireOnCollectTreasure(SINKER_TYPE type, int remain) { OnCollectTreasure?.Invoke(type, remain); }
	public static void FireOnCollectTreasureForDisplay(SINKER_TYPE type, int remain) { OnCollectTreasureForDisplay?.Invoke(type, remain); }
	public static void FireOnChangeRemainPenguin(int remain) { OnChangeRemainPenguin?.Invoke(remain); }
	public static void FireOnChangeRemainPenguinForDisplay(int remain) { OnChangeRemainPenguinForDisplay?.Invoke(remain); }
	public static void FireOnChangeRemainShadeForDisplay() { OnChangeRemainShadeForDisplay?.Invoke(); }
	public static void FireOnChangeRemainFairy() { OnChangeRemainFairy?.Invoke(); }
	public static void FireOnChangeRemainHoney() { OnChangeRemainHoney?.Invoke(); }

	/// <summary>
	/// Raise the blocker and goal remain-count events with the same null check as the Fire methods,
	/// passing remain unchanged.
	/// </summary>
	public static void onChangeRemainCage(int remain) { OnChangeRemainCage?.Invoke(remain); }
	public static void onChangeRemainSnowman(int remain) { OnChangeRemainSnowman?.Invoke(remain); }
	public static void onChangeRemainSnow(int remain) { OnChangeRemainSnow?.Invoke(remain); }
	public static void onChangeRemainSpiralSnow(int remain) { OnChangeRemainSpiralSnow?.Invoke(remain); }
	public static void onChangeRemainBlueberryPudding(int remain) { OnChangeRemainBlueberryPudding?.Invoke(remain); }
	public static void onChangeRemainRaspberryMacaroon(int remain) { OnChangeRemainRaspberryMacaroon?.Invoke(remain); }
	public static void onChangeRemainCake(int remain) { OnChangeRemainCake?.Invoke(remain); }
	public static void onChangeRemainPizza(int remain) { OnChangeRemainPizza?.Invoke(remain); }
	public static void onChangeRemainColorBlock(int remain) { OnChangeRemainColorBlock?.Invoke(remain); }
	public static void onChangeRemainStarFruitTree(int remain) { OnChangeRemainStarFruitTree?.Invoke(remain); }
	public static void onChangeRemainGold(int remain) { OnChangeRemainGold?.Invoke(remain); }
}
