/*
 * Drives the quest system through a GameRun and reads back quest states, the notification banner,
 * the world quest list and the wallet. Levels are won in two ways: by playing them in the Play
 * scene, or by writing the clear into the save and firing the cleared-level relay. The helpers
 * take one-based level numbers and pass n - 1 to GetLevelFromIndex. ToWorld has to come after
 * progress is in place, because the quest list is read from the first open popup.
 */
using System.Linq;
using PriveLio;
using PriveLio.Quest;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Shared save and level data that every helper here reads and writes.
	/// </summary>
	static Data.Root Root { get { return Data.DataContainer<Data.Root>.Data; } }
	/// <summary>
	/// Single throws when no quest, or more than one, has the id, so a wrong id fails right here.
	/// </summary>
	static Quest Q(string id) { return QuestManager.Quests.Single(q => q.ID == id); }
	/// <summary>
	/// Reads the title of the first NotificationBanner found, and this text is what the
	/// announcement checks compare.
	/// </summary>
	static string Banner { get { return Object.FindObjectOfType<NotificationBanner>().title.text; } }

	/// <summary>What PlaySceneHandler.OnGameOver does on a first win: record the clear and grade, tell the quests.</summary>
	static void Win(int globalIndex, int grade = 3)
	{
		// Level numbers are one-based and the index is zero-based, so Win(6) touches index 5.
		Data.Level level = Root.GetLevelFromIndex(globalIndex - 1);
		level.record.Cleared = true;
		level.record.Grade = grade;
		// The record is already changed in memory when the relay fires, so listening quests see
		// the clear and the grade.
		JMFRelay.FireOnClearedLevel(level);
		// Saving makes the clear survive a later Restart.
		level.SaveContext();
	}

	/// <summary>From the title, opens level n in the Play scene and, where asked, plays it to its win.</summary>
	static void Play(GameRun run, int n, bool win = true)
	{
		// The level object is handed to the Play scene as its argument.
		Scene.ChangeUnityScene("Play", "PlayScene", Root.GetLevelFromIndex(n - 1), "Loading");
		run.Player.Settle();
		if(!win) return;
		// Plays until a popup appears, then waits so that the win is recorded before the check
		// below.
		run.PlayUntilPopup();
		run.Do("wait 30");
		Assert.True(Root.GetLevelFromIndex(n - 1).record.Cleared);
	}

	static void Stars(int from, int to)
	{
		// The range is inclusive and only sets grades. For example, Stars(1, 16) gives 16 × 3 = 48
		// stars.
		for(int i = from; i <= to; i++) {
			Root.GetLevelFromIndex(i - 1).record.Grade = 3;
			Root.GetLevelFromIndex(i - 1).SaveContext();
		}
	}

	/// <summary>Until the world scenes are registered: a scene with the world overlay and the quest list, the QuestManager kept from the title.</summary>
	static void ToWorld(GameRun run)
	{
		WorldScenes.Enter("World01");
		run.Do("wait 5");
		while(Scene.Popups.Length > 0) run.Do("back");
		run.Do("click OnClickQuest");
	}

	/// <summary>
	/// The quest list is expected to be the first popup after ToWorld.
	/// </summary>
	static QuestItem[] Items { get { return Scene.Popups[0].GetComponentsInChildren<QuestItem>(); } }
	/// <summary>
	/// The overlay's quest mark, shown while some quest waits to be claimed.
	/// </summary>
	static bool QuestIcon { get { return Object.FindObjectOfType<WorldOverlayHandler>().questNoti.activeSelf; } }

	[Fact]
	public void ClearingLevel6AnnouncesItAndListsItReadyToClaim()
	{
		GameRun run = new GameRun("Main");
		Play(run, 6);
		Assert.Equal("I'LL HELP YOU!", Banner);
		ToWorld(run);
		Assert.True(QuestIcon);
		QuestItem item = Items[0];
		Assert.Equal("Complete Level 6", item.desc.text);
		Assert.Equal("1/1", item.progressText.text);
		// A green button and an enabled collider mark an item whose reward can be taken now.
		Assert.Equal("btn_green_m", item.itemBgIcon.spriteName);
		Assert.True(item.item.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void ClaimingGivesTenCoinsOnceStaysRewardedAndTurnsTheIconOff()
	{
		GameRun run = new GameRun("Main");
		Play(run, 6);
		ToWorld(run);
		run.Do("click OnClickGet");
		Assert.Equal(10, Wallet.GetItemCount("coin"));
		Assert.Equal(STATE.REWARDED, Q("Clear6Level").State);
		Assert.False(QuestIcon);
		// Restart reloads from the save, so the REWARDED state and the ten coins must have been
		// stored, and the reward is not paid a second time.
		run.Restart("Main");
		Assert.Equal(STATE.REWARDED, Q("Clear6Level").State);
		Assert.False(QuestManager.HasUnclaimed);
		Assert.Equal(10, Wallet.GetItemCount("coin"));
	}

	[Fact]
	public void WinningWorld7sMoldLevelAchievesNoMoreMold()
	{
		GameRun run = new GameRun("Main");
		Play(run, 151, false);
		// A line blast along the bottom row takes both snowmen.
		JMFUtils.GM[4, 0].ResetPiece(JMFUtils.GM.GetPieceType<HorizontalPiece>(), 0);
		// Hitting the line piece set at the bottom row fires its blast.
		JMFUtils.GM[4, 0].Hit();
		run.Do("wait 30");
		// Index 150 is level 151.
		Assert.True(Root.GetLevelFromIndex(150).record.Cleared);
		Assert.Equal("NO MORE MOLD!", Banner);
		ToWorld(run);
		Assert.Equal("1/1", Items.Single(i => i.desc.text.StartsWith("Complete All Mold")).progressText.text);
	}

	[Fact]
	public void StarFruitAndThemeQuestsAchieveWhenTheirCountsSaySo()
	{
		GameRun run = new GameRun("Main");
		// 48 stars from levels 1 to 16, plus Win(17) at grade 3, gives 51: past 50 but short of
		// 100.
		Stars(1, 16);
		Win(17);
		Assert.Equal(STATE.ACHIEVED, Q("Collect50Stars").State);
		Assert.Equal(STATE.TRACKING, Q("Collect100Stars").State);

		// 299 fruits, plus the three taken by one swipe, makes 302, which crosses the 300 goal.
		Root.gameData.record.CollectedFruitsCount = 299;
		Play(run, 6, false);
		run.Do("swipe 0 0 1 0");
		Assert.Equal(302, Root.gameData.record.CollectedFruitsCount);
		Assert.Equal(STATE.ACHIEVED, Q("Collect300Fruits").State);

		// Level 10 is theme 1's one treasure level.
		Assert.Equal(STATE.TRACKING, Q("CollectAllDessertInEp1").State);
		Win(10);
		Assert.Equal(STATE.ACHIEVED, Q("CollectAllDessertInEp1").State);

		ToWorld(run);
		// Every quest has a row, and each progress reads count/goal.
		Assert.Equal(QuestManager.Quests.Count, Items.Length);
		Assert.All(Items, i => Assert.Matches(@"^\d+/\d+$", i.progressText.text));
		Assert.Equal("51/100", Items.Single(i => i.desc.text == "Collect 100 Stars").progressText.text);
		Assert.Equal("1/1", Items.Single(i => i.desc.text.StartsWith("Complete All Dessert")).progressText.text);
	}

	[Fact]
	public void AQuestAchievedBeforeStartIsFoundAtStartAndNotAnnouncedAgain()
	{
		GameRun run = new GameRun("Main");
		// Level 6 and index 8 (level 9) are cleared and saved before Restart, so the manager finds
		// both quests achieved at start.
		Win(6);
		Root.GetLevelFromIndex(8).record.Cleared = true;
		Root.GetLevelFromIndex(8).SaveContext();
		run.Restart("Main");
		Win(6);
		run.Do("wait 3");
		Assert.Equal(STATE.ACHIEVED, Q("Clear6Level").State);
		Assert.Equal(STATE.ACHIEVED, Q("Clear9Level").State);
		// An empty banner means the repeat win announced nothing.
		Assert.Equal("", Banner);
	}

	[Fact]
	public void StateOnlyStepsForwardAndTheRewardIsGivenOnce()
	{
		GameRun run = new GameRun("Main");
		Quest quest = Q("Clear6Level");
		// Jumping from TRACKING straight to REWARDED is refused.
		quest.State = STATE.REWARDED;
		Assert.Equal(STATE.TRACKING, quest.State);
		Win(6);
		// After the win, none of these settings lowers the state, and REWARDED pays only once: ten
		// coins.
		quest.State = STATE.REWARDED;
		quest.State = STATE.ACHIEVED;
		quest.State = STATE.REWARDED;
		quest.State = STATE.TRACKING;
		Win(6);
		Assert.Equal(STATE.REWARDED, quest.State);
		Assert.Equal(10, Wallet.GetItemCount("coin"));
	}

	[Fact]
	public void AchievementsAtOnceAreAnnouncedOneAfterTheOther()
	{
		GameRun run = new GameRun("Main");
		// Levels 7 to 22 give 48 stars, and Win(6) at grade 3 adds 3 to make 51, so Clear6Level
		// and the 50-star quest complete together.
		Stars(7, 22);
		Win(6);
		Assert.Equal("I'LL HELP YOU!", Banner);
		// After three seconds the second banner takes the first one's place.
		EngineHost.Advance(3f);
		Assert.Equal("TWINKLE TWINKLE", Banner);
	}

	[Fact]
	public void ProgressIsCountOverGoalCappedAtTheGoal()
	{
		GameRun run = new GameRun("Main");
		Assert.Equal("0/1", new Clear6Level().GetProgress());
		// Levels 1 to 20 at three stars give 60: 50/50 is capped and 60/100 is not. The 450 fruits
		// show as 300/300.
		Stars(1, 20);
		Root.gameData.record.CollectedFruitsCount = 450;
		Assert.Equal("50/50", new Collect50Stars().GetProgress());
		Assert.Equal("60/100", new Collect100Stars().GetProgress());
		Assert.Equal("300/300", new Collect300Fruits().GetProgress());
		Assert.Equal("0/1", new FillAllHoneyInEp2().GetProgress());
		// Only Ep3's waterdrop levels count, as for the quest's completion.
		Win(Root.themes[2].levels[0].GlobalIndex);
		Assert.Equal("0/1", new CollectAllWaterDropInEp3().GetProgress());
	}
}
