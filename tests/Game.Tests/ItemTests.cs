/*
 * Tests of boosters, items, coins, the store, continues, pause and unlocks, all driven through
 * GameRun text commands. Most tests go through Start, which cuts the level at index 8 to one move
 * before the game starts and then fills the wallet. Piece destruction is checked through
 * GameManager.blockMatchCounts, the number of pieces destroyed per colour. Expect records a target
 * before an action and AssertBroken checks it afterwards. Several tests call Restart on the same
 * run so that saved wallet and unlock state carry over into a new start.
 */
using System.Collections.Generic;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: boosters before play, items in play, coins, buying, continues, pause and quit, unlocks.
/// Level 9 is given one move here (out of moves at once), level 3 is timed, level 1 is easy and has a tutorial;
/// coins come from the test, as the world map's gold seeds would give them.
/// </summary>
public class ItemTests
{
	/// <summary>
	/// Looked up on each use, so after a Restart it gives the new run's GameManager.
	/// </summary>
	static GameManager GM { get { return JMFUtils.GM; } }
	static Data.GameDataRecord Record { get { return Data.DataContainer<Data.Root>.Data.gameData.record; } }
	static string[] Popups { get { return Scene.Popups.Select(p => p.name).ToArray(); } }
	/// <summary>
	/// Moves still left: for example 20 allowed and 0 made gives 20, and an extra-moves item that
	/// raises the allowance by five gives 25.
	/// </summary>
	static int Left { get { return GM.AllowedMoves - GM.Moves; } }

	static GameRun Start(string start, params (string key, int n)[] wallet)
	{
		// The before hook runs on the fresh data ahead of the start, so the level at index 8
		// (played as "Play 9") has one move when it loads.
		GameRun run = new GameRun(start, before: () => Data.DataContainer<Data.Root>.Data.GetLevelFromIndex(8).allowedMoves = 1);
		// Coins and items are added after the game has started, on top of whatever saved state the
		// start left.
		foreach(var w in wallet) Wallet.Gain(w.key, w.n);
		run.Do("show");
		return run;
	}

	/// <summary>
	/// notX excludes one column; the default of -1 matches no column, so nothing is excluded.
	/// </summary>
	static Board CellOfColor(int color, int notX = -1)
	{
		// Only filled cells with a NormalPiece count, so the result always has a colour to
		// compare.
		return GM.Boards.First(b => b.IsFilled && b.PD is NormalPiece && b.ColorIndex == color && b.X != notX);
	}

	/// <summary>The pieces destroyed so far by colour, less the colours of the pieces on cells now.</summary>
	static int[] Expect(IEnumerable<Board> cells)
	{
		// The counts are cloned so the baseline does not change while pieces are destroyed.
		int[] expect = (int[])GM.blockMatchCounts.Clone();
		// The colours are read before the action, so Expect must be called while the target pieces
		// are still on their cells. For example, a count of 5 for colour 2 plus two listed cells
		// of colour 2 expects 7.
		foreach(Board b in cells) expect[b.ColorIndex]++;
		return expect;
	}

	/// <summary>At least the pieces expected are destroyed.</summary>
	static void AssertBroken(int[] expect)
	{
		// At least, not exactly: cascades after the action may destroy more pieces.
		for(int c = 0; c < expect.Length; c++) Assert.True(GM.blockMatchCounts[c] >= expect[c], "colour " + c);
	}

	[Fact]
	public void ReadyPopupStartsWithChosenBoostersAndEmptySlotOffersThem()
	{
		// Reaching level 24 unlocks the bomb, rainbow and move boosters; a replay opens the ready popup.
		GameRun run = new GameRun("Play 24").Restart("Play 1");
		// One bomb and one rainbow are given now; the move booster is left empty so that its slot
		// offers a purchase.
		Wallet.Gain("bomb", 1);
		Wallet.Gain("rainbow", 1);
		run.PlayUntilPopup();
		// Thirty seconds lets the end-of-level popup finish before Replay opens the ready popup.
		run.Do("wait 30", "click OnClickReplay");
		Assert.Equal(new[] { "PlayReadyPopup" }, Popups);

		Wallet.Gain("coin", 50);
		// With no move boosters owned, choosing that slot opens BuyPopup instead of selecting it.
		run.Do("click OnClickBooster move");
		Assert.Equal("BuyPopup", Popups[0]);
		// Buying spends the 50 coins on three move boosters; the bomb and rainbow are then
		// selected and play begins.
		run.Do("click OnClickBuy", "click OnClickBooster bomb", "click OnClickBooster rainbow", "click OnClickPlay");
		Assert.Empty(Popups);
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);
		// Each chosen booster places exactly one piece: a bomb, and a SpecialFive for the rainbow.
		Assert.Single(GM.Boards.Where(b => b.PD is BombPiece));
		Assert.Single(GM.Boards.Where(b => b.PD is SpecialFive));
		Assert.Equal(0, Wallet.GetItemCount("bomb"));
		Assert.Equal(0, Wallet.GetItemCount("rainbow"));
		// Three bought, one used at the start.
		Assert.Equal(2, Wallet.GetItemCount("move"));
		// The move booster's five extra moves are already added when play begins.
		Assert.Equal(25, Left);
	}

	[Fact]
	public void BuyPopupBuysThreeForThePriceOrSendsToAnUnpaidStore()
	{
		GameRun run = Start("Play 8", ("coin", 100));
		// With no hammers owned, turning the hammer on opens BuyPopup and pauses the game.
		run.Do("click OnClickHammer on");
		Assert.Equal(JMF_GAMESTATE.PAUSE, GM.State);
		run.Do("click OnClickBuy");
		Assert.Empty(Popups);
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);
		Assert.Equal(3, Wallet.GetItemCount("hammer"));
		// 100 coins less the hammer's price of 80 leaves 20; one purchase gives three hammers.
		Assert.Equal(20, Wallet.GetItemCount("coin"));

		object result = null;
		// The callback records how the popup ends; SWAP costs 180, more than the 20 coins left.
		Scene.ShowPopup("BuyPopup", BUY_ITEM_TYPE.SWAP, r => result = r);
		run.Do("click OnClickBuy");
		// With too few coins, the store opens on top of the buy popup, which stays open under it.
		Assert.Equal(new[] { "StorePopup", "BuyPopup" }, Popups);
		run.Do("click OnClickBuy coin_550");
		// The purchase is logged as unpaid and adds no coins.
		Assert.Contains("Store.Purchase coin_550: unpaid", run.Log.ToString());
		Assert.Equal(20, Wallet.GetItemCount("coin"));
		run.Do("click OnClickClose", "click OnClickClose");
		// Closing the store and then the buy popup reports CANCLE and gives no swap item.
		Assert.Equal(BUY_RESULT.CANCLE, result);
		Assert.Equal(0, Wallet.GetItemCount("swap"));
	}

	[Fact]
	public void TheStoresLikeEntryPaysCoinsOnceAndStaysHiddenAfterARestart()
	{
		GameRun run = Start("Play 8", ("coin", 10));
		// The 10 coins cannot pay for a hammer, so Buy opens the store, where Like is pressed.
		run.Do("click OnClickHammer on", "click OnClickBuy", "click OnClickLike");
		StorePopupHandler store = Object.FindObjectOfType<StorePopupHandler>();
		// The Like entry pays 50 coins: 10 + 50 = 60, shown at once in the store's coin text.
		Assert.Equal(60, Wallet.GetItemCount("coin"));
		Assert.Equal("60", store.coinText.text);
		Assert.False(store.likeItem.gameObject.activeSelf);

		// The restart keeps the saved state, so the Like reward stays claimed.
		run.Restart("Play 8");
		run.Do("click OnClickHammer on", "click OnClickBuy", "click OnClickLike");
		// 60 coins still cannot pay for a hammer at 80, so the store opens again over the buy
		// popup.
		Assert.Equal(new[] { "StorePopup", "BuyPopup" }, Popups);
		Assert.False(Object.FindObjectOfType<StorePopupHandler>().likeItem.gameObject.activeSelf);
		// The hidden Like entry pays nothing the second time.
		Assert.Equal(60, Wallet.GetItemCount("coin"));
	}

	[Fact]
	public void HammerBreaksTheTappedPieceAndWithNoneLeftOpensBuyPopupWhilePaused()
	{
		GameRun run = Start("Play 8", ("hammer", 1));
		// The baseline adds the piece now at (4, 0), the cell about to be hammered.
		int[] expect = Expect(new[] { GM[4, 0] });
		run.Do("click OnClickHammer on", "tap 4 0");
		AssertBroken(expect);
		Assert.Equal(0, Wallet.GetItemCount("hammer"));
		// Using an item costs no move; 20 moves are still left.
		Assert.Equal(20, Left);

		run.Do("click OnClickHammer on");
		Assert.Equal(new[] { "BuyPopup" }, Popups);
		Assert.Equal(JMF_GAMESTATE.PAUSE, GM.State);
		// A swipe made while the game is paused under the popup is ignored, so no move is spent.
		run.Do(GameRun.AnySwipe());
		Assert.Equal(20, Left);
		run.Do("click OnClickClose");
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);
	}

	[Fact]
	public void ExtraMovesAddFiveMovesOrFifteenSecondsAndOtherwiseOfferThem()
	{
		GameRun run = Start("Play 8", ("move", 1));
		run.Do("click OnClickMove");
		// One extra-moves item adds five moves: 20 + 5 = 25.
		Assert.Equal(25, Left);
		Assert.Equal(0, Wallet.GetItemCount("move"));
		run.Do("click OnClickMove");
		// With none left, the button opens BuyPopup and pauses the game.
		Assert.Equal(new[] { "BuyPopup" }, Popups);
		Assert.Equal(JMF_GAMESTATE.PAUSE, GM.State);

		// Level 3 is timed, so the same item adds 15 seconds to GivenTime instead of moves.
		run = Start("Play 3", ("move", 1));
		float given = GM.GivenTime;
		run.Do("click OnClickMove");
		Assert.Equal(given + 15f, GM.GivenTime);
		Assert.Equal(0, Wallet.GetItemCount("move"));
	}

	[Fact]
	public void ContinueForCoinsGivesFiveMovesTooFewOpensStoreAndVideoContinuesFree()
	{
		GameRun run = Start("Play 9", ("coin", 80));
		// The level at index 8 has one move, so a single matching swipe uses it up and brings the
		// continue offer.
		run.Do(GameRun.AnySwipe());
		Assert.Equal(new[] { "ContinuePopup" }, Popups);
		Assert.Contains("requireCoin: 50", run.Do("show"));
		run.Do("click OnClickContinue");
		Assert.Empty(Popups);
		// The first continue costs 50 of the 80 coins, leaving 30, and gives five moves.
		Assert.Equal(30, Wallet.GetItemCount("coin"));
		Assert.Equal(5, Left);
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);

		run.PlayUntilPopup();
		// The next continue costs more than the 30 coins left, so the store opens over the
		// continue popup.
		run.Do("click OnClickContinue");
		Assert.Equal(new[] { "StorePopup", "ContinuePopup" }, Popups);
		Assert.True(UnityEngine.Object.FindObjectOfType<ContinuePopupHandler>().VisibleRewardBtn.activeSelf);
		// The store is closed first; the video continue is then logged as shown and continues
		// without spending coins.
		run.Do("click OnClickClose", "click OnClickRewardContinue");
		Assert.Contains("RewardAd.ShowVideoAds ContinuePopup", run.Log.ToString());
		Assert.Empty(Popups);
		Assert.Equal(30, Wallet.GetItemCount("coin"));
		Assert.Equal(5, Left);
	}

	[Fact]
	public void VideoInBuyPopupGivesOneItemAndShowsRewardPopup()
	{
		// Once level 12 has unlocked the row blaster, the hammer is the item offered for a video.
		GameRun run = new GameRun("Play 12").Restart("Play 12");
		// Item button 0 (the hammer) shows its video marker.
		Assert.True(UnityEngine.Object.FindObjectOfType<PlayOverlayHandler>().itemButtons[0].reward.activeSelf);
		run.Do("click OnClickHammer on");
		Assert.True(UnityEngine.Object.FindObjectOfType<BuyPopupHandler>().BuyBtn_Reward.activeSelf);
		// Watching the video gives exactly one hammer and shows RewardPopup, whose text includes
		// x1.
		run.Do("click OnClickReward");
		Assert.Equal(new[] { "RewardPopup" }, Popups);
		Assert.Equal(1, Wallet.GetItemCount("hammer"));
		Assert.Contains("x1", run.Do("show"));
		run.Do("click OnClickClose");
		Assert.Empty(Popups);
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);
		// Closing RewardPopup resumes play and adds no second hammer.
		Assert.Equal(1, Wallet.GetItemCount("hammer"));
	}

	[Fact]
	public void PauseResumesByCurtainAndQuitFromSettingsOrBackKeyEndsTheLevel()
	{
		GameRun run = Start("Play 8");
		run.Do("click OnClickPause");
		Assert.Equal(JMF_GAMESTATE.PAUSE, GM.State);
		// The tutorial button opens HowToPlayPopup from the paused settings.
		run.Do("click OnClickTutorial");
		Assert.Equal(new[] { "HowToPlayPopup" }, Popups);
		// Pressing the settings curtain closes the settings and resumes play.
		run.Do("click OnClickClose", "click OnClickSettingCurtain");
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);
		run.Do("click OnClickSettingExit");
		Assert.Equal(new[] { "QuitPopup" }, Popups);
		run.Do("click OnClickCancel");
		// After the quit popup is cancelled, the back key pauses the game again, and cancelling
		// resumes it.
		run.Do("back");
		Assert.Equal(JMF_GAMESTATE.PAUSE, GM.State);
		run.Do("click OnClickCancel");
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);

		// Back and then Quit ends the level with GAMEOVER_REASON.QUIT.
		run.Do("back", "click OnClickQuit");
		Assert.Equal(GAMEOVER_REASON.QUIT, GM.GameoverReason);
		Assert.Contains("QUIT", run.Log.ToString());
		// The test passes if World01 appears in either the current scene name or the log.
		Assert.Contains("World01", EngineHost.CurrentSceneName + run.Log);
		// Quitting a level must not ask the application itself to quit.
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void ReachingLevelSevenUnlocksTheHammerForGoodAndLevelOneShowsItsTutorial()
	{
		GameRun run = new GameRun("Play 7");
		// Reaching level 7 unlocks the hammer but not the move booster, and the hammer's button
		// shows no lock.
		Assert.True(Record.HammerUnlocked);
		Assert.False(Record.MoveUnlocked);
		Assert.False(UnityEngine.Object.FindObjectOfType<PlayOverlayHandler>().itemButtons[0].locked.activeSelf);
		// The restart on level 2 keeps the unlock, since it is read from the saved record.
		run.Restart("Play 2");
		Assert.True(Record.HammerUnlocked);

		run.Restart("Play 1");
		Assert.True(TutorialOverlayHandler.IsActive());
		Assert.Contains("Swap two fruits", run.Do("show"));
		// A single swipe ends level 1's tutorial.
		run.Do(GameRun.AnySwipe());
		Assert.False(TutorialOverlayHandler.IsActive());
	}

	[Fact]
	public void WalletCountsSurviveARestartAndUpdateTheItemButtons()
	{
		GameRun run = Start("Play 8", ("coin", 300));
		run.Do("click OnClickMagicWand on", "click OnClickBuy");
		// 300 coins less the wand's price of 200 buys three wands, shown as "3" on item button 3.
		Assert.Equal("3", UnityEngine.Object.FindObjectOfType<PlayOverlayHandler>().itemButtons[3].countText.text);
		run.Restart("Play 8");
		// After the restart the saved wallet still holds 100 coins and three wands, and no hammer.
		Assert.Equal(100, Wallet.GetItemCount("coin"));
		Assert.Equal(3, Wallet.GetItemCount("magicwand"));
		Assert.Equal(0, Wallet.GetItemCount("hammer"));
	}

	[Fact]
	public void EachItemHasItsPriceAndWalletKey()
	{
		// keys and prices are index-aligned with BUY_ITEM_TYPE, which is cast from i below.
		string[] keys = { "move", "bomb", "rainbow", "hammer", "swap", "hmissile", "vmissile", "magicwand" };
		int[] prices = { 50, 70, 100, 80, 180, 160, 120, 200 };
		// The eight prices add up to 960, so 2000 coins cover every purchase and 1040 remain at
		// the end.
		GameRun run = Start("Play 8", ("coin", 2000));
		int coins = 2000;
		for(int i = 0; i < keys.Length; i++) {
			Scene.ShowPopup("BuyPopup", (BUY_ITEM_TYPE)i);
			Assert.Contains("price: " + prices[i], run.Do("show"));
			run.Do("click OnClickBuy");
			coins -= prices[i];
			Assert.Equal(coins, Wallet.GetItemCount("coin"));
			// Every purchase gives three of its item.
			Assert.Equal(3, Wallet.GetItemCount(keys[i]));
		}
	}

	[Fact]
	public void ContinuesCostFiftySixtySeventyFiveThenTheLevelFails()
	{
		// 185 is exactly 50 + 60 + 75, so the three continues spend every coin.
		GameRun run = Start("Play 9", ("coin", 185));
		foreach(int cost in new[] { 50, 60, 75 }) {
			run.PlayUntilPopup();
			Assert.Contains("requireCoin: " + cost, run.Do("show"));
			run.Do("click OnClickContinue");
		}
		Assert.Equal(0, Wallet.GetItemCount("coin"));
		run.PlayUntilPopup();
		// The fourth time the moves run out, the level fails instead of offering a continue.
		Assert.Equal(new[] { "FailPopup" }, Popups);
	}

	[Fact]
	public void MissilesClearTheirLineWandItsColourAndSwapExchangesFree()
	{
		GameRun run = Start("Play 8", ("hmissile", 1), ("vmissile", 1), ("magicwand", 1), ("swap", 1));
		// The horizontal missile is expected to clear the whole of row 0 wherever it is tapped;
		// the vertical missile clears column 0 the same way.
		int[] expect = Expect(Enumerable.Range(0, 9).Select(x => GM[x, 0]));
		run.Do("click OnClickHorizontalMissile on", "tap 3 0");
		AssertBroken(expect);

		expect = Expect(Enumerable.Range(0, 9).Select(y => GM[0, y]));
		run.Do("click OnClickVerticalMissile on", "tap 0 5");
		AssertBroken(expect);

		// Both cells are colour 2 and in different columns. Because the colours match, the swap
		// leaves the colour layout unchanged, so the pieces can be checked in their new places.
		Board a = CellOfColor(2), b = CellOfColor(2, a.X);
		GamePiece pa = a.Piece, pb = b.Piece;
		run.Do("click OnClickSwapFruit on", "tap " + a.X + " " + a.Y, "tap " + b.X + " " + b.Y);
		Assert.Same(pb, a.Piece);
		Assert.Same(pa, b.Piece);
		// The swap item moves no move: 20 are still left.
		Assert.Equal(20, Left);

		int color = GM[4, 4].ColorIndex;
		// The baseline holds every matchable filled cell of the colour at (4, 4), the cell the
		// wand will touch.
		expect = Expect(GM.Boards.Where(x => x.IsFilled && x.Piece.IsMatchable() && x.ColorIndex == color));
		run.Do("click OnClickMagicWand on", "tap 4 4");
		AssertBroken(expect);
		// Each of the four items given at the start was used once.
		foreach(string key in new[] { "hmissile", "vmissile", "magicwand", "swap" })
			Assert.Equal(0, Wallet.GetItemCount(key));
	}

	[Fact]
	public void ItemsAreFreeWhileTheTutorialIsActive()
	{
		GameRun run = Start("Play 1");
		Assert.True(TutorialOverlayHandler.IsActive());
		int[] expect = Expect(new[] { GM[4, 0] });
		run.Do("click OnClickHammer on");
		// While the tutorial is active, a hammer opens no buy popup even though none is owned.
		Assert.Empty(Popups);
		run.Do("tap 4 0");
		AssertBroken(expect);
		// The hammer breaks the piece and the count stays at 0: nothing is spent.
		Assert.Equal(0, Wallet.GetItemCount("hammer"));
	}
}
