using System.Linq;
using Xunit;

/// <summary>
/// Issue 4: the goals of GameManager.IsClearedLevel, each through a level of the data file, then
/// the rules the obstacles rest on.
/// </summary>
public class ObstacleTests
{
	static GameManager GM { get { return JMFUtils.GM; } }

	/// <summary>
	/// Starts level n with a board of no runs, colours 0-3 by (x + 2y) % 4, and one move left
	/// open in the top left corner, so the board is not shuffled.
	/// </summary>
	static GameRun Play(int n)
	{
		GameRun run = last = new GameRun("Play " + n);
		foreach(Board bd in GM.Boards)
			if(bd.PD is NormalPiece) Paint(bd.X, bd.Y, (bd.X + 2 * bd.Y) % 4);
		Paint(0, 8, 5);
		Paint(1, 8, 5);
		Paint(2, 7, 5);
		return run;
	}

	static void Paint(int x, int y, int color)
	{
		GM[x, y].ResetPiece(GM.GetPieceType<NormalPiece>(), color);
	}

	/// <summary>A run over (x..x+2, y), made by swiping the last piece down from y+1.</summary>
	static void MatchRow(GameRun run, int x, int y, int color = 4)
	{
		Paint(x, y, color);
		Paint(x + 1, y, color);
		Paint(x + 2, y + 1, color);
		run.Do("swipe " + (x + 2) + " " + (y + 1) + " " + (x + 2) + " " + y);
	}

	static void Hit(GameRun run, params int[] xy)
	{
		for(int i = 0; i < xy.Length; i += 2)
			GM[xy[i], xy[i + 1]].Hit();
		run.Do("wait 1");
	}

	static GameRun last;

	/// <summary>The level's goals are met and play has moved on to the bonus, with nothing thrown.</summary>
	static bool Won
	{
		get
		{
			Assert.DoesNotContain("Exception", last.Log.ToString());
			return GM.IsClearedLevel(GM.CurrentLevel) && GM.State != JMF_GAMESTATE.PLAY;
		}
	}

	[Fact]
	public void MatchesOverTheUnderlayClearItAndWin()
	{
		GameRun run = Play(11);
		Assert.Equal(3, GM.ShadedCount);
		MatchRow(run, 3, 0);
		Assert.Equal(0, GM.ShadedCount);
		Assert.True(Won);
	}

	[Fact]
	public void SnowFrostCageWireAndColourBlocksTakeTheirHitsAndCount()
	{
		GameRun run = Play(12);
		Hit(run, 3, 0, 4, 0, 5, 0, 0, 0);
		Assert.Equal(3, SnowPanel.TotalCount);
		Assert.True(GM[0, 0].PND is FrostPanel);
		Hit(run, 3, 0, 4, 0, 5, 0, 0, 0);
		Assert.True(GM[0, 0].PND is BasicPanel && GM[0, 0].PD is NormalPiece);
		Assert.True(Won);

		run = Play(13);
		Paint(3, 0, 4);
		Paint(3, 1, 4);
		Paint(2, 2, 4);
		run.Do("swipe 2 2 3 2");
		Assert.Equal(2, CagePanel.TotalCount);
		Hit(run, 0, 0);
		Assert.True(GM[0, 0].PND is BasicPanel && GM[0, 0].PD is NormalPiece);
		Hit(run, 4, 0, 5, 0);
		Assert.True(Won);

		run = Play(14);
		MatchRow(run, 3, 1, 5);
		Assert.Equal(0, GM.ColorBlockCollectCount);
		MatchRow(run, 3, 1, 0);
		Assert.Equal(3, GM.ColorBlockCollectCount);
		Assert.True(Won);
	}

	[Fact]
	public void CakesAndPizzasExplodeOnceAllFourQuartersAreWorn()
	{
		foreach(int level in new[] { 15, 16 }) {
			GameRun run = Play(level);
			MatchRow(run, 0, 1);
			MatchRow(run, 0, 0);
			MatchRow(run, 5, 1);
			Assert.True(GM[3, 1].PND is CakePanel);
			MatchRow(run, 5, 0);
			Assert.True(GM[3, 1].PND is BasicPanel && GM[4, 0].PND is BasicPanel);
			Assert.True(Won);
		}
	}

	[Fact]
	public void TreasuresSpawnUpToTheGoalFallAndAreCollectedOnTheGoalCell()
	{
		GameRun run = Play(10);
		Hit(run, 4, 0);
		Assert.Equal(1, GM.IcePopCollectCount);
		Assert.Single(GM.GetPieces<IcePopPiece>());
		for(int i = 0; i < 9 && GM.IcePopCollectCount < 2; i++)
			Hit(run, 4, 0);
		Assert.Equal(2, GM.IcePopCollectCount);
		Assert.Empty(GM.GetPieces<IcePopPiece>());
		Assert.True(Won);
	}

	[Fact]
	public void UsingTheSpecialsTheLevelAsksForWins()
	{
		GameRun run = Play(130);
		Paint(0, 0, 4);
		Paint(1, 0, 4);
		Paint(3, 0, 4);
		Paint(2, 1, 4);
		run.Do("swipe 2 1 2 0");
		Board line = GM.Boards.Single(bd => bd.PD is HorizontalPiece || bd.PD is VerticalPiece);
		Assert.False(Won);
		Hit(run, line.X, line.Y);
		Assert.Equal(1, GM.specialMatchCounts[(int)SJ_COMBINE_TYPE.L]);
		Assert.True(Won);
	}

	[Fact]
	public void HoneySpreadsThroughMatchesUntilTheBoardIsFull()
	{
		GameRun run = Play(30);
		Assert.Equal(1, GM.HoneyCount);
		foreach(Board bd in GM.Boards)
			bd.IsHoney = bd.Y > 0 || bd.X > 1;
		Assert.False(GM.IsClearedLevel(GM.CurrentLevel));
		MatchRow(run, 0, 0);
		Assert.Equal(GM.FillableHoneyCount, GM.HoneyCount);
		Assert.True(Won);

		// With no honey at the start, the goal still shows "0/fillable".
		new GameRun("Play 30", before: () => Data.DataContainer<Data.Root>.Data.GetLevelFromIndex(29).spreader[76] = -1);
		tk2dTextMesh count = GM.playOverlayHandler.multiMission.multiTargets[0].transform.Find("Count").GetComponent<tk2dTextMesh>();
		Assert.True(count.gameObject.activeSelf);
		Assert.Equal("0/" + GM.FillableHoneyCount, count.text);
	}

	[Fact]
	public void HitsDigOutTheGoldAndAKeyOpensTheChests()
	{
		GameRun run = Play(105);
		Assert.Equal(2, PayDirtPanel.TotalCount);
		MatchRow(run, 3, 1);
		Assert.Equal(2, GM.GoldCollectCount);
		Assert.True(GM[4, 0].PND is BasicPanel);
		Assert.True(Won);

		run = Play(106);
		Assert.True(GM[4, 0].PND is LockedChestPanel);
		Hit(run, 4, 0);
		Assert.True(GM[4, 0].PND is LockedChestPanel);
		Hit(run, 4, 2);
		Assert.True(GM[4, 0].PND is BasicPanel && GM[4, 0].IsFilled);

		// With a key creator over column 4 and the maximum left at 0, which counts as 1, the move
		// counts toward the interval and the refill brings a key.
		run = new GameRun("Play 106", before: () => {
			Data.Level level = Data.DataContainer<Data.Root>.Data.GetLevelFromIndex(105);
			level.panels[4] = 46;
			level.openerEnable = true;
			level.openerGenerateInterval = 1;
		});
		Assert.True(GM[4, 8].PND is CreatorChestKeyPanel);
		Hit(run, 4, 2);
		MatchRow(run, 3, 4);
		Assert.Equal(1, Block.TotalCount_Opener);
	}

	[Fact]
	public void AbsorbersCountTowardTheirGoalsAndTreesFallToSpecials()
	{
		foreach(int level in new[] { 31, 32, 33 }) {
			GameRun run = Play(level);
			MatchRow(run, 3, 1);
			if(level == 32) {
				Assert.Equal(2, BlueberryPuddingPiece.TotalCount);
				MatchRow(run, 3, 1);
			}
			Assert.True(Won, "level " + level);
		}
		Assert.Equal(0, BlueberryPuddingPiece.TotalCount);

		GameRun trees = Play(34);
		MatchRow(trees, 0, 1);
		Assert.Equal(2, StarFruitTreePanel.TotalCount);
		GM[4, 0].ResetPiece(GM.GetPieceType<HorizontalPiece>(), 0);
		Hit(trees, 4, 0);
		Assert.Equal(2, GM.StarFruitTreeCollectCount);
		Assert.True(Won);
	}

	[Fact]
	public void PortalsCarryPiecesBlockersStopSwapsCreatorsSpawnAndFairiesAreFreed()
	{
		GameRun run = Play(36);
		Assert.Empty(GM.GetPieces<SpiralSnowPiece>());
		Hit(run, 8, 7);
		Assert.True(GM[8, 7].PD is SpiralSnowPiece);
		Assert.Equal(1, SpiralSnow.TotalCount);

		GamePiece above = GM[4, 5].Piece;
		Hit(run, 4, 3);
		Assert.Same(above, GM[4, 3].Piece);
		Assert.False(GM[4, 4].IsFilled);

		// The wall on the right of (0,0) stops a swap that would match.
		Paint(0, 0, 5);
		Paint(1, 0, 0);
		Paint(2, 0, 5);
		Paint(3, 0, 5);
		run.Do("swipe 0 0 1 0");
		Assert.Equal(0, GM.Moves);

		run = Play(35);
		MatchRow(run, 3, 0);
		Assert.Equal(1, GM.FairyRescueCount);
		Assert.True(Won);
	}

	[Fact]
	public void TheGoalBarCountsDown()
	{
		GameRun run = Play(13);
		tk2dTextMesh count = GM.playOverlayHandler.multiMission.multiTargets[0].transform.Find("Count").GetComponent<tk2dTextMesh>();
		Assert.Equal("3", count.text);
		Hit(run, 3, 0);
		Assert.Equal("2", count.text);
		Assert.Matches(@"text Count: 2\r?\n", run.Do("show"));
	}

	[Fact]
	public void EachHitTakesOneLayerAndOnlyTheLastClearsTheCell()
	{
		GameRun run = Play(12);
		Hit(run, 3, 0);
		Assert.True(GM[3, 0].PND is SnowPanel);
		Assert.Equal(0, GM[3, 0].Panel.Durability);
		Hit(run, 3, 0);
		Assert.True(GM[3, 0].PND is BasicPanel && GM[3, 0].IsFilled);
		Assert.Equal(2, SnowPanel.TotalCount);

		run = Play(32);
		Hit(run, 3, 0);
		Assert.Equal(1, GM[3, 0].Piece.Durability);
		Assert.Equal(2, BlueberryPuddingPiece.TotalCount);
		Hit(run, 3, 0);
		Assert.Equal(1, BlueberryPuddingPiece.TotalCount);
		Assert.Equal(1, GM.BlueberryPuddingCollectCount);

		// A piece with layers left keeps its own colour when it is built and rebuilt.
		GM[4, 4].ResetPiece(GM.GetPieceType<NormalPiece>(), 0, 2);
		Hit(run, 4, 4);
		Assert.Equal(1, GM[4, 4].Piece.Durability);
		Assert.Equal("NORMAL_" + (COLOR_TYPE)0, GM[4, 4].Piece.GO.name);
	}

	[Fact]
	public void ACakeExplodesOnlyWhenAllFourQuartersAreWornAndTheBlastHitsTheBoard()
	{
		GameRun run = Play(15);
		Hit(run, 3, 1, 4, 1, 3, 0);
		Hit(run, 3, 1);
		Assert.All(new[] { GM[3, 1], GM[4, 1], GM[3, 0] }, bd => Assert.True(bd.PND is CakePanel && bd.Panel.Durability == 0));
		Assert.Equal(1, CakePanel.TotalCount);
		var record = Data.DataContainer<Data.Root>.Data.gameData.record;
		int fruits = record.CollectedFruitsCount;
		MatchRow(run, 5, 0);
		Assert.Equal(0, CakePanel.TotalCount);
		Assert.True(GM[4, 0].PND is BasicPanel && GM[3, 1].PND is BasicPanel);
		Assert.True(record.CollectedFruitsCount - fruits > 40);
	}

	[Fact]
	public void CreatorsLetOutTheirKindsUpToTheQuotaAndOtherColumnsOnlyPlainPieces()
	{
		GameRun run = Play(10);
		Hit(run, 0, 8);
		Assert.True(GM[0, 8].PD is NormalPiece);
		Hit(run, 4, 7);
		Assert.True(GM[4, 7].PD is IcePopPiece);
		Hit(run, 4, 6);
		Assert.True(GM[4, 6].PD is IcePopPiece && GM[4, 7].PD is NormalPiece);
		Assert.Equal(2, Block.TotalCount_Sinker1);
	}

	[Fact]
	public void GoalsCountWhatIsLeftOrCollectedOnTheBoard()
	{
		GameRun run = Play(105);
		Hit(run, 4, 0);
		Assert.Equal(0, GM.GoldCollectCount);
		Hit(run, 3, 0);
		Assert.Equal(1, PayDirtPanel.TotalCount);
		Assert.False(GM.IsClearedLevel(GM.CurrentLevel));
		Hit(run, 5, 0);
		Assert.True(Won);

		Play(16);
		Assert.Equal(1, FruitsPizzaPanel.TotalCount);
		Assert.Equal(0, CakePanel.TotalCount);
		Assert.False(GM.IsClearedLevel(GM.CurrentLevel));
	}
}
