/*
 * Checks the world map scenes: level buttons, stars, locks and the marker, the popups opened on
 * entry (daily spin, seven-day reward, update), and the popups shown on the way back from a level.
 * Saved builds each save first: it starts a Menu run, writes data and PlayerPrefs, flushes them
 * and restarts at the wanted scene, so the entry logic reads that save. Return copies the way back
 * from a level by setting the Director's cleared indices and the current theme before loading the
 * world scene with a move type. Screen dumps from "show" are picked apart with Line.
 */
using System;
using System.Linq;
using System.Reflection;
using PriveLio;
using UnityEngine;
using Xunit;

public class WorldTests
{
	static Data.Root Root { get { return Data.DataContainer<Data.Root>.Data; } }

	/// <summary>
	/// Local time shifted by whole days, in the default string form used for REWARD_START,
	/// REWARD_TIME and lastPlayed.
	/// </summary>
	static string Day(int days) { return DateTime.Now.AddDays(days).ToString(); }

	/// <summary>
	/// Names of the open popups, in Scene.Popups order.
	/// </summary>
	static string[] PopupNames { get { return Scene.Popups.Select(p => p.name).ToArray(); } }

	/// <summary>A run started on start from a save that setup writes first.</summary>
	static GameRun Saved(string start, Action setup)
	{
		// setup writes into this Menu run's data. PlayerPrefs.Save flushes it, and Restart starts
		// the returned run at start from that save.
		GameRun run = new GameRun("Menu");
		setup();
		PlayerPrefs.Save();
		return run.Restart(start);
	}

	/// <summary>The day-7 popup was seen today, so entering the map shows no popup.</summary>
	static void SeenDay7Today()
	{
		PlayerPrefs.SetString("REWARD_START", Day(0));
		PlayerPrefs.SetString("REWARD_TIME", Day(0));
	}

	/// <summary>Levels 1.. cleared with these grades, as a win saves them.</summary>
	static void Clear(params int[] grades)
	{
		// grades[i] goes to zero-based index i, so Clear(3, 2, 1) gives levels 1 to 3 three, two
		// and one stars. A grade of 0 still counts as cleared.
		for(int i = 0; i < grades.Length; i++) {
			Data.Level level = Root.GetLevelFromIndex(i);
			level.record.Cleared = true;
			level.record.Grade = grades[i];
			level.SaveContext();
		}
	}

	/// <summary>
	/// Grades(25, 1) is 25 ones.
	/// </summary>
	static int[] Grades(int n, int grade) { return Enumerable.Repeat(grade, n).ToArray(); }

	static void OpenTheme(int index)
	{
		Root.themes[index].record.IsOpened = true;
		Root.themes[index].SaveContext();
	}

	/// <summary>Back on the map after a level, as PlaySceneHandler.ChangeScene sends the player.</summary>
	static string Return(GameRun run, int globalIndex, string moveType)
	{
		// The level is looked up by globalIndex - 1 but the theme by globalIndex itself:
		// GetThemeFromIndex(25) is theme 0 and GetThemeFromIndex(26) is theme 1.
		Data.Level level = Root.GetLevelFromIndex(globalIndex - 1);
		Data.Theme theme = Root.GetThemeFromIndex(globalIndex);
		Director.currentClearedLevelIndex = level.Index;
		Director.currentClearedThemeIndex = theme.Index;
		Root.currentTheme = theme;
		// The move type and the theme index are passed as the world scene's arguments.
		Scene.ChangeUnityScene(Director.GetWorldSceneName(theme.Index), "WorldScene", new object[] { moveType, theme.Index }, "Loading");
		return run.Do("wait 5", "show");
	}

	/// <summary>
	/// The trailing space lets an expected prefix end in a space even when its last entry is the
	/// last one on the line.
	/// </summary>
	static string Line(string screen, string head) { return screen.Split('\n').First(l => l.StartsWith(head)).Trim() + " "; }

	[Fact]
	public void MapShowsNumbersStarsLocksAndTheMarkerAtTheLastOpenedLevel()
	{
		GameRun run = Saved("World01", () => { SeenDay7Today(); Clear(3, 2, 1); });
		string screen = run.Do("show");
		Assert.Contains("text number: 25", screen);
		// With levels 1 to 3 cleared, level 4 is open with no stars and the levels after it are
		// locked.
		Assert.StartsWith("map: 1:*** 2:** 3:* 4: 5:locked 6:locked ", Line(screen, "map:"));
		Assert.Contains("marker: at level 4", screen);
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void LevelTapOpensTheReadyPopupAndPlayStartsThatLevelWhileALockedLevelDoesNothing()
	{
		GameRun run = Saved("World01", () => { SeenDay7Today(); Clear(3, 3, 3); });
		Assert.Equal("level 5 is locked", run.Do("level 5"));
		Assert.Empty(Scene.Popups);
		Assert.Equal("level 40 is not on this map", run.Do("level 40"));
		run.Do("level 4");
		Assert.Equal(new[] { "PlayReadyPopup" }, PopupNames);
		Assert.Contains("levelText: Level 4", run.Do("show"));
		run.Do("click OnClickPlay");
		Assert.Equal("Play", EngineHost.CurrentSceneName);
		Assert.Equal(4, JMFUtils.GM.CurrentLevel.GlobalIndex);
	}

	[Fact]
	public void AnEpisodeShortOfStarsOffersThePurchaseWhichAnswersUnpaidAndStaysLocked()
	{
		// Level 26 begins a new episode. Twenty-five levels at 0 stars leave it closed, so tapping
		// it offers the purchase.
		GameRun run = Saved("World02", () => { SeenDay7Today(); Clear(Grades(25, 0)); OpenTheme(1); });
		run.Do("level 26");
		Assert.Equal(new[] { "EpisodePurchasePopup" }, PopupNames);
		run.Do("click OnClickBuy");
		// The purchase answers unpaid, so the episode stays closed and the next tap offers it
		// again.
		Assert.Contains("Store.Purchase episode: unpaid", run.Log.ToString());
		Assert.Empty(Scene.Popups);
		Assert.False(Root.themes[1].episodes[0].record.IsOpened);
		run.Do("level 26");
		Assert.Equal(new[] { "EpisodePurchasePopup" }, PopupNames);
	}

	[Fact]
	public void ClearingLevelOneFromTheMapWalksTheMarkerShowsTheStarsAndReadiesLevelTwo()
	{
		GameRun run = new GameRun("World01");
		// On a fresh save the entry popup is closed and level 1 is started from the map.
		run.Do("click OnClickClose", "level 1", "click OnClickPlay", "wait 20");
		// Up to 300 swipes while play lasts, each one cell to the right. For example, i = 10 gives
		// "swipe 2 1 3 1".
		for(int i = 0; i < 300 && JMFUtils.GM.State == JMF_GAMESTATE.PLAY; i++)
			run.Do("swipe " + i % 8 + " " + i / 8 % 9 + " " + (i % 8 + 1) + " " + i / 8 % 9);
		run.Do("wait 30", "click OnClickNext", "wait 5");
		string screen = run.Do("show");
		int grade = Root.themes[0].levels[0].record.Grade;
		Assert.InRange(grade, 1, 3);
		// Level 1 shows as many stars as it earned, level 2 is open, and level 3 is still locked.
		Assert.StartsWith("map: 1:" + new string('*', grade) + " 2: 3:locked ", Line(screen, "map:"));
		Assert.Contains("marker: at level 2", screen);
		Assert.Contains("levelText: Level 2", screen);
	}

	[Fact]
	public void ReturningFromABoosterUnlockLevelGivesTheItemShowsTheRewardThenWalksOn()
	{
		GameRun run = Saved("Menu", () => { SeenDay7Today(); Clear(Grades(6, 2)); });
		Return(run, 6, "READY");
		Assert.Equal(new[] { "RewardPopup" }, PopupNames);
		// Returning from level 6 pays three hammers, unlocks the hammer and marks index 5 as
		// having given its reward.
		Assert.Equal(3, Wallet.GetItemCount("hammer"));
		Assert.True(Root.gameData.record.HammerUnlocked);
		Assert.True(Root.themes[0].levels[5].record.GainedReward);
		string screen = run.Do("click OnClickClose", "wait 5", "show");
		Assert.StartsWith("map: 1:** 2:** 3:** 4:** 5:** 6:** 7: 8:locked ", Line(screen, "map:"));
		Assert.Contains("marker: at level 7", screen);
		Assert.Equal(new[] { "PlayReadyPopup" }, PopupNames);
		run.Do("click OnClickClose");
		// A second return from level 6 pays nothing more, so the count stays at 3.
		Return(run, 6, "MOVE");
		Assert.Equal(3, Wallet.GetItemCount("hammer"));
	}

	[Fact]
	public void AnEpisodesEndShowsTheEpisodeClearPopupThenTheRatePromptAndTheWarpToTheNextTheme()
	{
		GameRun run = Saved("Menu", () => { SeenDay7Today(); Clear(Grades(25, 1)); OpenTheme(1); });
		// The WARP return after level 25, the end of the episode, opens the episode clear popup
		// and marks the episode rewarded.
		string screen = Return(run, 25, "WARP");
		Assert.Equal(new[] { "EpisodeClearPopup" }, PopupNames);
		Assert.Contains("You cleared level 25!", screen);
		Assert.True(Root.themes[0].episodes[0].record.GainedReward);
		run.Do("click OnClickClose");
		Assert.Equal(new[] { "RateSelectionPopup" }, PopupNames);
		// Sending feedback from the rate popup is recorded, and the player lands in World02 at
		// level 26.
		run.Do("click OnClickFeedback", "click OnClickSend", "wait 5");
		Assert.True(Root.gameData.record.SentFeedbackByRatePopup);
		Assert.Equal("World02", EngineHost.CurrentSceneName);
		Assert.Contains("marker: at level 26", run.Do("show"));
		Assert.Equal(new[] { "PlayReadyPopup" }, PopupNames);

		// Won again, the theme's last level has no next one to walk to: the map stays free.
		run.Do("click OnClickClose");
		Return(run, 25, "READY");
		Assert.Empty(Scene.Popups);
		run.Do("level 25");
		Assert.Equal(new[] { "PlayReadyPopup" }, PopupNames);
		// No exception may be logged along the way.
		Assert.DoesNotContain("Exception", run.Log.ToString());
	}

	[Fact]
	public void GatesLeadToOpenedThemesOnlyAndTheBackKeyGoesToTheTitle()
	{
		GameRun run = Saved("World01", SeenDay7Today);
		// The gate's "On" child stays inactive, and the gate does nothing, while theme 1 is
		// closed.
		Transform on = Scene.CurrentScene().transform.Find("Map/scroll/Contents/Gate/Go02/On");
		Assert.False(on.gameObject.activeSelf);
		run.Do("click OnClickGate Go02");
		Assert.Equal("World01", EngineHost.CurrentSceneName);
		OpenTheme(1);
		run.Do("click OnClickGate Go02");
		Assert.Equal("World02", EngineHost.CurrentSceneName);
		Assert.True(Scene.CurrentScene().transform.Find("Map/scroll/Contents/Gate/Go01/On").gameObject.activeSelf);
		Assert.Contains("text number: 26", run.Do("show"));
		run.Do("back");
		Assert.Equal("MainScene", Scene.CurrentScene().name);
	}

	/// <summary>
	/// Slot order on the wheel: slot i pays SpinItems[i].
	/// </summary>
	static readonly string[] SpinItems = { "hammer", "rainbow", "jackpot", "vmissile", "hmissile", "bomb", "move", "coin" };

	/// <summary>Spins and checks that the slot the wheel stops on was paid into the wallet.</summary>
	static void SpinAndCheck(GameRun run)
	{
		// Counts before the spin, so that only the gain is compared.
		int[] before = SpinItems.Select(Wallet.GetItemCount).ToArray();
		run.Do("click OnClickSpin", "wait 6");
		float z = UnityEngine.Object.FindObjectOfType<DailySpinPopupHandler>()._Wheel.rotation.eulerAngles.z;
		// The wheel angle is turned into a slot. For example, z = 115 gives 90 / 45 + 8 = 10,
		// which is slot 2, and z = 10 gives 7.67, rounded to 8, which is slot 0. The +8 keeps the
		// value positive below 25.
		int slot = (int)Math.Round((z - 25f) / 45f + 8) % 8;
		int[] gain = SpinItems.Select((id, i) => Wallet.GetItemCount(id) - before[i]).ToArray();
		int[] expected = new int[8];
		// Slot 2 pays one hammer, one vmissile and one hmissile. Slot 7 pays 15 coins. Any other
		// slot pays one of its own item.
		if(slot == 2) expected[0] = expected[3] = expected[4] = 1;
		else expected[slot] = slot == 7 ? 15 : 1;
		Assert.Equal(expected, gain);
	}

	[Fact]
	public void DailySpinShowsOnEntryPaysTheWheelsItemOncePerDayAndTheVideoGivesAnother()
	{
		// With REWARD_START eight days back the seven-day reward is over, so entry offers the
		// daily spin.
		GameRun run = Saved("World01", () => PlayerPrefs.SetString("REWARD_START", Day(-8)));
		Assert.Equal(new[] { "DailySpinPopup" }, PopupNames);
		SpinAndCheck(run);
		// The spin day is stored as today's date with a zero time.
		Assert.Equal(DateTime.Today.ToString("yyyyMMdd000000"), PlayerPrefs.GetString("DAILY_SPIN_TIME"));
		Assert.False(Director.IsAvailableDailySpin());
		int[] after = SpinItems.Select(Wallet.GetItemCount).ToArray();
		// A second spin on the same day, and a spin after reopening, both leave the wallet
		// unchanged.
		run.Do("click OnClickSpin", "wait 6", "click OnClickGet", "click OnClickDailySpin", "click OnClickSpin", "wait 6");
		Assert.Equal(after, SpinItems.Select(Wallet.GetItemCount).ToArray());
		// The reward video grants one more paid spin.
		run.Do("click OnClickRewardVideoButton");
		Assert.Contains("AdManager.ShowVideo DailySpinPopup", run.Log.ToString());
		SpinAndCheck(run);
		run.Do("click OnClickGet");
		Assert.Empty(Scene.Popups);
		Assert.Contains("marker: at level 1", run.Do("show"));
	}

	[Fact]
	public void ASpinThatLandsOnCoinsShowsTheNewTotalOnTheOverlayAtOnce()
	{
		GameRun run = Saved("World01", () => PlayerPrefs.SetString("REWARD_START", Day(-8)));
		DailySpinPopupHandler spin = UnityEngine.Object.FindObjectOfType<DailySpinPopupHandler>();
		// The private field forces slot 7, so exactly 15 coins are paid and the overlay shows them
		// at once.
		typeof(DailySpinPopupHandler).GetField("mForceReward", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spin, 7);
		run.Do("click OnClickSpin", "wait 6");
		Assert.Equal(15, Wallet.GetItemCount("coin"));
		Assert.Equal("15", UnityEngine.Object.FindObjectOfType<WorldOverlayHandler>().coinText.text);
	}

	[Fact]
	public void TheUpdatePopupShowsOnceForAReturningPlayerAndDaySevenRewardOncePerDay()
	{
		// A lastPlayed three days back shows the update popup first, then the seven-day reward,
		// which writes both reward keys.
		GameRun run = Saved("World01", () => PlayerPrefs.SetString("lastPlayed", Day(-3)));
		Assert.Equal(new[] { "UpdatePopup" }, PopupNames);
		run.Do("click OnClickOk");
		Assert.Equal(new[] { "Day7RewardPopup" }, PopupNames);
		Assert.NotEqual("NONE", PlayerPrefs.GetString("REWARD_START", "NONE"));
		Assert.NotEqual("NONE", PlayerPrefs.GetString("REWARD_TIME", "NONE"));
		run.Do("click OnClickClose", "quit");
		run.Restart("World01");
		Assert.Empty(Scene.Popups);
		// Moving REWARD_TIME back one day makes the seven-day popup due again.
		PlayerPrefs.SetString("REWARD_TIME", Day(-1));
		PlayerPrefs.Save();
		run.Restart("World01");
		Assert.Equal(new[] { "Day7RewardPopup" }, PopupNames);
		Assert.Contains("dayText: Day 1", run.Do("show"));
	}

	[Fact]
	public void StarTotalsDecideTheEpisodeRequirementAndOpenTheEpisodeForGood()
	{
		// Twenty-four levels at one star and a 25th at zero give 24 stars, one short of the 25 the
		// episode needs.
		GameRun run = Saved("World02", () => { SeenDay7Today(); Clear(Grades(24, 1).Append(0).ToArray()); OpenTheme(1); });
		Assert.Equal(24, Root.TotalStarCount);
		Assert.False(Root.themes[1].episodes[0].record.IsOpened);
		run.Do("level 26");
		Assert.Equal(new[] { "EpisodePurchasePopup" }, PopupNames);
		Assert.Contains("Collect 25 stars to open the next episode.\nYou have 24.", run.Do("show"));
		run.Do("click OnClickClose");
		// Raising the 25th level to one star makes 25 stars. The next tap then opens the episode,
		// and the opening is saved.
		Clear(Grades(25, 1));
		Assert.Equal(25, Root.TotalStarCount);
		run.Do("level 26");
		Assert.Equal(new[] { "PlayReadyPopup" }, PopupNames);
		Assert.True(Root.themes[1].episodes[0].record.IsOpened);
		run.Do("click OnClickClose", "quit");
		run.Restart("World02");
		Assert.True(Root.themes[1].episodes[0].record.IsOpened);
	}

	[Fact]
	public void LevelsOpenOneAfterAnotherAcrossThemesAndIndicesCountAsTheMapNeeds()
	{
		GameRun run = new GameRun("Menu");
		// GetLevelFromIndex is zero-based, so 25 is level 26, while GetThemeFromIndex counts level
		// numbers.
		Assert.Equal(26, Root.GetLevelFromIndex(25).GlobalIndex);
		Assert.Equal(0, Root.GetThemeFromIndex(25).Index);
		Assert.Equal(1, Root.GetThemeFromIndex(26).Index);
		Assert.Equal(200, Root.TotalLevelCount);
		Assert.True(Root.GetLevelFromIndex(0).Opened);
		Assert.False(Root.GetLevelFromIndex(25).Opened);
		Clear(Grades(25, 1));
		Assert.True(Root.GetLevelFromIndex(25).Opened);
		Assert.False(Root.GetLevelFromIndex(26).Opened);
		// With the cheat flag, a locked level can still be tapped.
		run = new GameRun("World01", cheat: "1");
		run.Do("click OnClickClose");
		Assert.Equal("tapped level 9", run.Do("level 9"));
		Assert.Equal(new[] { "PlayReadyPopup" }, PopupNames);
	}

	[Fact]
	public void DailySpinIsAvailableOncePerCalendarDayAndOnlyAfterTheSevenRewardDays()
	{
		GameRun run = new GameRun("Menu");
		Assert.True(Director.IsAvailableDailySpin());
		// A stored spin day of today blocks the spin. Yesterday, thirty days back or "NONE" allow
		// it.
		foreach((int days, bool free) in new[] { (0, false), (-1, true), (-30, true) }) {
			PlayerPrefs.SetString("DAILY_SPIN_TIME", DateTime.Today.AddDays(days).ToString("yyyyMMdd000000"));
			Assert.Equal(free, Director.IsAvailableDailySpin());
		}
		PlayerPrefs.SetString("DAILY_SPIN_TIME", "NONE");
		Assert.True(Director.IsAvailableDailySpin());

		// Inside the seven days (a start six days back and a reward yesterday), entry shows the
		// seven-day popup rather than the spin.
		run = Saved("World01", () => { PlayerPrefs.SetString("REWARD_START", Day(-6)); PlayerPrefs.SetString("REWARD_TIME", Day(-1)); });
		Assert.Equal(new[] { "Day7RewardPopup" }, PopupNames);
		run = Saved("World01", () => { PlayerPrefs.SetString("REWARD_START", Day(-8)); PlayerPrefs.SetString("DAILY_SPIN_TIME", DateTime.Today.ToString("yyyyMMdd000000")); });
		Assert.Empty(Scene.Popups);
	}

	[Fact]
	public void TheWheelPicksSlotsByTheirWeights()
	{
		new GameRun("World01");
		DailySpinPopupHandler spin = EngineHost.AllObjects().Select(o => o.GetComponent<DailySpinPopupHandler>()).First(h => h != null);
		MethodInfo pick = typeof(DailySpinPopupHandler).GetMethod("GetRandomElement", BindingFlags.Instance | BindingFlags.NonPublic);
		int[] hits = new int[8];
		// The weights sum to 7, so 14000 draws make one unit of weight 2000 hits. For example,
		// slot 2 expects 200 and slot 7 expects 1800, each within 15 percent.
		for(int n = 0; n < 14000; n++) {
			// The arguments are filled in by reference: the slot and its angle. A slot of -1 lets
			// the method draw one, while a slot number is kept.
			object[] args = { -1, 0f };
			pick.Invoke(spin, args);
			hits[(int)args[0]]++;
			// Each slot's angle is 45 degrees times its number.
			Assert.Equal(45f * (int)args[0], (float)args[1], 3);
		}
		float[] weights = { 1f, 1f, 0.1f, 1f, 1f, 1f, 1f, 0.9f };
		for(int i = 0; i < 8; i++)
			Assert.InRange(hits[i], weights[i] * 2000 * 0.85f, weights[i] * 2000 * 1.15f);
		object[] forced = { 5, 0f };
		pick.Invoke(spin, forced);
		Assert.Equal(5, forced[0]);
		// Forced slot 5 gives 5 × 45 = 225 degrees.
		Assert.Equal(225f, (float)forced[1], 3);
	}
}
