using System;
using System.Collections.Generic;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static GameManager GM { get { return JMFUtils.GM; } }
	static Data.Root Root { get { return Data.DataContainer<Data.Root>.Data; } }

	// The jobs of the Play scene, run as the user runs them.

	[Fact]
	public void PlayShowsTheGoalsRibbonThenAFullBoardWithNoRunStanding()
	{
		GameRun run = new GameRun("Play 1");
		Assert.Contains("RibbonPopup came and went: text0: 6; levelText: Level 1", run.Started);
		string screen = run.Do("show");
		Assert.Contains("popups: -", screen);
		Assert.Contains("level: 1  state: PLAY  score: 0  moves: 20", screen);
		Assert.All(GM.Boards, bd => Assert.True(bd.IsFilled));
		int[,] c = Colours();
		Assert.All(GM.Boards, bd => Assert.Equal(0, Worth(c, bd.X, bd.Y, (colour, length, y) => 1)));
	}

	[Fact]
	public void SwipeClearsARunOfThreeDropsTheColumnAndCostsAMoveOtherSwipesDoNothing()
	{
		GameRun run = new GameRun("Play 2");
		GameObject[,] before = Objects();
		// Column 0 holds 1,0,3,2,2,1,2,3,3 from the top: (0,2) up to (0,3) makes 2,2,2.
		Assert.Contains("score: 60  moves: 24", run.Do("swipe 0 2 0 3", "show"));
		Assert.Same(before[0, 3], GM[0, 2].Piece.GO);
		for(int y = 3; y < 6; y++) Assert.Same(before[0, y + 3], GM[0, y].Piece.GO);
		Assert.All(GM.Boards, bd => Assert.True(bd.IsFilled));
		for(int x = 1; x < 9; x++)
			for(int y = 0; y < 9; y++) Assert.Same(before[x, y], GM[x, y].Piece.GO);

		before = Objects();
		string board = GM.ToString();
		run.Do("swipe 0 0 1 0", "swipe 0 0 1 1");
		GM[4, 8].ResetPanel(GM.GetPanelType<EmptyPanel>(), 0);
		GM[4, 8].RemovePiece();
		run.Do("swipe 4 7 4 8");
		Assert.Contains("score: 60  moves: 24", run.Do("show"));
		Assert.Equal(board.Remove(4, 1).Insert(4, "9"), GM.ToString());
		Assert.Same(before[0, 0], GM[0, 0].Piece.GO);
	}

	[Fact]
	public void RunsOfFourAndFiveMakeSpecialsAndTheRainbowClearsTheColourItIsSwappedWith()
	{
		GameRun run = new GameRun("Play 2");
		Assert.Contains("cell 7 4: HorizontalPiece", run.Do("swipe 7 4 7 5", "show"));
		Assert.Contains("cell 4 1: SpecialFive", run.Do("swipe 3 3 4 3", "show"));
		int colour = GM[4, 0].ColorIndex;
		int count = GM.Boards.Count(bd => bd.IsMatchable && bd.ColorIndex == colour);
		int[] counts = (int[])GM.blockMatchCounts.Clone();
		Assert.DoesNotContain("SpecialFive", run.Do("swipe 4 1 4 0", "show"));
		Assert.True(GM.blockMatchCounts[colour] - counts[colour] >= count);
	}

	[Fact]
	public void WithNoMoveTheBoardShufflesAndAnIdleWaitShowsAHint()
	{
		GameRun run = new GameRun("Play 17");
		Lay("", 0, 1, 2, 5);
		Assert.Null(FindSwipe((colour, length, y) => 1, 0));
		run.Do("wait 2");
		Assert.Contains("STATE CHANGED : PLAY => SHUFFLE", run.Log.ToString());
		Assert.Equal(JMF_GAMESTATE.PLAY, GM.State);
		Assert.NotNull(FindSwipe((colour, length, y) => 1, 0));

		run.Do(FindSwipe((colour, length, y) => 1, 0));
		Assert.DoesNotContain("hint:", run.Do("show"));
		Assert.Contains("hint:", run.Do("wait 6", "show"));
	}

	[Fact]
	public void WinningRunsTheBonusShowsTheClearPopupSavesTheRecordAndItsButtonsLead()
	{
		GameRun run = new GameRun("Play 1");
		Assert.Equal(JMF_GAMESTATE.BONUS, Win(run, 0));
		Assert.True(GM.AllowedMoves > GM.Moves);
		long bonusStart = GM.Score;
		string screen = run.Do("wait 30", "show");
		Assert.Contains("popups: ClearPopup", screen);
		Assert.Equal(GM.AllowedMoves, GM.Moves);
		Assert.True(GM.Score >= bonusStart + GM.bonusScore);
		Assert.Contains("scoreText: " + GM.Score.ToString("#,###0"), screen);
		Data.Level level = Root.GetLevelFromIndex(0);
		Assert.True(level.record.Cleared);
		Assert.Equal(GM.Score, level.record.Score);
		Assert.Equal(level.scoreToReach.Count(s => GM.Score >= s), level.record.Grade);
		Assert.Contains("plays " + level.record.Grade + "star", screen);
		run.Do("click OnClickLevel");
		AssertAskedForWorld(run, "MOVE, 0");

		// Kept over a restart; a replayed clear goes on to the next level in place.
		run.Restart("Play 1");
		Assert.True(Root.GetLevelFromIndex(0).record.Cleared);
		Win(run, 0);
		run.Do("wait 30", "click OnClickReplay", "click OnClickPlay");
		Assert.Contains("level: 1  state: PLAY  score: 0  moves: 20", run.Do("show"));
		Win(run, 0);
		run.Do("wait 30", "click OnClickNext", "click OnClickPlay");
		Assert.Contains("level: 2  state: PLAY  score: 0  moves: 25", run.Do("show"));

		// A first clear goes on through the world map.
		Win(run, 1, 3);
		run.Do("wait 30", "click OnClickNext");
		AssertAskedForWorld(run, "READY, 0");
	}

	[Fact]
	public void OutOfMovesShowsContinueThenFailAndRetryPlaysAgainATimerLevelEndsWithItsTime()
	{
		GameRun run = new GameRun("Play 4");
		Lose(run);
		Assert.Contains("popups: ContinuePopup", run.Do("show"));
		Assert.Contains("title: Out of moves!", run.Do("show"));
		Assert.Contains("popups: FailPopup", run.Do("click OnClickQuit", "show"));
		Assert.False(Root.GetLevelFromIndex(3).record.Cleared);
		string screen = run.Do("click OnClickReplay", "show");
		Assert.Contains("popups: -", screen);
		Assert.Contains("level: 4  state: PLAY  score: 0  moves: 20", screen);

		// The fail popup lists the goals in the ready popup's order: the pudding before the cage.
		run.Restart("Play 32", () => {
			Data.Level level = Root.GetLevelFromIndex(31);
			level.allowedMoves = 1;
			level.isClearCageGame = true;
		});
		run.Do(GameRun.AnySwipe(), "click OnClickQuit");
		tk2dSprite[] icons = UnityEngine.Object.FindObjectOfType<FailPopupHandler>().missionItem.missionIcons;
		Assert.Equal(new[] { "mission_chestunut", "mission_cage" }, icons.Take(2).Select(i => i.spriteName));

		run.Restart("Play 3");
		Assert.Contains("time: 60", run.Do("show"));
		Assert.Contains("time: 30", run.Do("wait 30", "show"));
		screen = run.Do("wait 31", "show");
		Assert.Contains("popups: ContinuePopup", screen);
		Assert.Contains("Add 15 seconds to continue!", screen);
		Assert.Equal(GAMEOVER_REASON.TIMER, GM.GameoverReason);
	}

	[Fact]
	public void TitleStartOnANewSavePlaysLevelOne()
	{
		GameRun run = new GameRun("Main");
		string answer = run.Do("click OnClickStart");
		Assert.Contains("RibbonPopup came and went", answer);
		Assert.Contains("level: 1  state: PLAY  score: 0  moves: 20", run.Do("show"));
		Assert.Equal("PlayScene", Scene.CurrentScene().name);
	}

	// The rules the jobs rest on. Boards are laid on level 17 (goals: colours 3 and 4), on a
	// background of colours (x + y) % 4, which holds no run and no move; shapes use colour 5.

	[Theory]
	[InlineData("24:5 34:5 45:5", "swipe 4 5 4 4", null, 4)]
	[InlineData("24:5 34:5 54:5 45:5", "swipe 4 5 4 4", "HorizontalPiece", 4)]
	[InlineData("42:5 43:5 45:5 34:5", "swipe 3 4 4 4", "VerticalPiece", 2)]
	[InlineData("24:5 34:5 43:5 42:5 54:5", "swipe 5 4 4 4", "BombPiece", 2)]
	[InlineData("34:5 54:5 43:5 42:5 45:5", "swipe 4 5 4 4", "XPiece", 2)]
	[InlineData("24:5 34:5 54:5 64:5 45:5", "swipe 4 5 4 4", "SpecialFive", 4)]
	public void MatchShapesMakeTheirPiece(string cells, string swipe, string made, int at)
	{
		GameRun run = new GameRun("Play 17");
		Lay(cells);
		run.Do("wait 0.1");
		string[] w = swipe.Split(' ');
		string[] shape = cells.Split(' ').Select(c => c.Substring(0, 2)).Where(c => c != w[1] + w[2]).Append(w[3] + w[4]).OrderBy(c => c).ToArray();
		Assert.Equal(shape, Emptied(run, swipe));
		Assert.Contains("moves: 24", run.Do("show"));
		// The special is made where the swiped piece landed, and falls into the gap below it.
		Board[] specials = GM.Boards.Where(bd => !(bd.PD is NormalPiece)).ToArray();
		if(made == null) {
			Assert.Equal(60, GM.Score);
			Assert.Empty(specials);
		} else {
			Assert.Equal(GM[4, at], Assert.Single(specials));
			Assert.Equal(made, GM[4, at].PD.GetType().Name);
			Assert.Equal(made == "SpecialFive" ? 0 : 5, GM[4, at].ColorIndex);
		}
	}

	[Theory]
	[InlineData("44:H1 54:V2", "row 4, column 5")]
	[InlineData("44:V1 54:V2", "row 4, column 5")]
	[InlineData("44:B1 54:B2", "square 2 at 5 4")]
	[InlineData("44:B1 54:H2", "rows 3-5, columns 4-6")]
	[InlineData("44:H1 54:X2", "row 4, column 5, diagonals")]
	[InlineData("44:X1 54:X2", "row 4, column 5, diagonals")]
	[InlineData("44:B1 54:X2", "row 4, column 5, diagonals")]
	[InlineData("44:R0 54:2", "colour 2")]
	[InlineData("44:2 54:R0", "colour 2")]
	[InlineData("44:R0 54:V2", "all")]
	[InlineData("44:R0 54:R0", "all")]
	public void TwoSwappedPiecesDoTheirCombination(string cells, string shape)
	{
		GameRun run = new GameRun("Play 17");
		Lay(cells);
		run.Do("wait 0.1");
		int[,] colours = Colours();
		Func<int, int, bool> hit = shape switch {
			"row 4, column 5" => (x, y) => y == 4 || x == 5,
			"square 2 at 5 4" => (x, y) => Math.Abs(x - 5) <= 2 && Math.Abs(y - 4) <= 2,
			"rows 3-5, columns 4-6" => (x, y) => Math.Abs(x - 5) <= 1 || Math.Abs(y - 4) <= 1,
			"row 4, column 5, diagonals" => (x, y) => y == 4 || x == 5 || Math.Abs(x - 5) == Math.Abs(y - 4),
			"colour 2" => (x, y) => colours[x, y] == 2 || GM[x, y].PD is SpecialFive,
			_ => (x, y) => true,
		};
		string[] want = GM.Boards.Where(bd => hit(bd.X, bd.Y)).Select(bd => bd.X + "" + bd.Y).OrderBy(c => c).ToArray();
		Assert.Equal(want, Emptied(run, "swipe 4 4 5 4"));
		Assert.Contains("moves: 24", run.Do("show"));
		// The board comes back to rest and takes the next swipe.
		Assert.Contains("moves: 23", run.Do(FindSwipe((colour, length, y) => 1, 0), "show"));
	}

	[Fact]
	public void PiecesFallAcrossAHoleAndACascadeScoresAtTheNextCombo()
	{
		GameRun run = new GameRun("Play 17");
		Lay("34:5 54:5 43:5 44:4 45:4 47:4");
		GM[4, 6].ResetPanel(GM.GetPanelType<EmptyPanel>(), 0);
		GM[4, 6].RemovePiece();
		run.Do("wait 0.1");
		GameObject[,] before = Objects();
		List<long> scores = new List<long> { GM.Score };
		JMFRelay.OnChangeScore += s => scores.Add(s);
		run.Do("swipe 4 3 4 4");
		// Row 4 goes; the 4s at (4,5) and (4,7) fall, the second across the hole, onto the 4 left
		// at (4,3): a second run, at combo 2. The 0 from (4,8) crosses the hole too.
		Assert.Equal(new long[] { 0, 60, 180 }, scores.Take(3));
		Assert.False(GM[4, 6].IsFilled);
		Assert.Same(before[4, 8], GM[4, 3].Piece.GO);
		Assert.Same(before[3, 5], GM[3, 4].Piece.GO);
		Assert.All(GM.Boards.Where(bd => bd != GM[4, 6]), bd => Assert.True(bd.IsFilled));
	}

	[Fact]
	public void ALevelMayStartWithALinePieceThatAMatchSetsOff()
	{
		GameRun run = new GameRun("Play 17");
		// Data cells count from (0,8) row by row: 40 is (4,4). A line piece there, of colour 2
		// with the 2s at (3,4) and (5,5).
		Data.Level level = GM.CurrentLevel;
		level.pieces[40] = 1;
		foreach(int i in new[] { 39, 40, 32 }) level.colors[i] = 3;
		run.Player.Start("Play 17");
		Assert.Contains("cell 4 4: HorizontalPiece", run.Do("show"));
		Assert.Equal("h_green", GM[4, 4].Piece.GO.GetComponent<Block>().image.spriteName);
		string[] emptied = Emptied(run, "swipe 5 5 5 4");
		for(int x = 0; x < 9; x++) Assert.Contains(x + "4", emptied);
	}

	[Fact]
	public void StarGradeCountsTheTargetsReachedAndTheRecordOnlyRises()
	{
		GameRun run = new GameRun("Play 1");
		Data.Level level = Root.GetLevelFromIndex(0);
		level.scoreToReach = new[] { 1, 1 << 30, 1 << 30 };
		Win(run, 0);
		run.Do("wait 30");
		Assert.Equal(1, level.record.Grade);
		long first = level.record.Score;

		level.scoreToReach = new[] { 1, 2, 3 };
		run.Do("click OnClickReplay", "click OnClickPlay");
		Win(run, 0);
		run.Do("wait 30");
		Assert.Equal(3, level.record.Grade);
		Assert.Equal(Math.Max(first, GM.Score), level.record.Score);

		level.scoreToReach = new[] { 1 << 30, 1 << 30, 1 << 30 };
		int grade = -1;
		JMFRelay.OnGameOver += (isWin, g, score) => grade = g;
		run.Do("click OnClickReplay", "click OnClickPlay");
		Win(run, 0);
		run.Do("wait 30");
		Assert.Equal(0, grade);
		Assert.Equal(3, level.record.Grade);
		Assert.True(level.record.Cleared);
	}

	[Fact]
	public void TheLastMoveEndsTheGameOnceItsCascadeSettlesAndAContinueAddsFiveMovesOrFifteenSeconds()
	{
		GameRun run = new GameRun("Play 4");
		bool settled = false;
		JMFRelay.OnGameOver += (isWin, grade, score) => { settled = GM.IsFinishDropAndMatch && score == GM.Score; return 0; };
		Lose(run);
		Assert.Equal(GAMEOVER_REASON.MOVE, GM.GameoverReason);
		Assert.True(settled);
		run.Do("click OnClickRewardContinue");
		Assert.Contains("state: PLAY", run.Do("show"));
		Assert.Contains("moves: 5", run.Do("show"));

		run.Restart("Play 3");
		run.Do("wait 61", "click OnClickRewardContinue");
		Assert.Contains("state: PLAY", run.Do("show"));
		Assert.Contains("time: 15", run.Do("show"));
		run.Do("wait 16");
		Assert.Equal(GAMEOVER_REASON.TIMER, GM.GameoverReason);
	}

	// Helpers

	/// <summary>
	/// Lays the background, then each "xy:c" cell: a plain piece of colour c, or with a letter
	/// before c, a line (H, V), bomb (B), X or rainbow (R) piece.
	/// </summary>
	static void Lay(string cells, params int[] palette)
	{
		if(palette.Length == 0) palette = new[] { 0, 1, 2, 3 };
		foreach(Board bd in GM.Boards) bd.ResetPiece(GM.GetPieceType<NormalPiece>(), palette[(bd.X + bd.Y) % 4]);
		foreach(string cell in cells.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			string kind = cell.Substring(3, cell.Length - 4);
			PieceDefinition pd = kind == "H" ? GM.GetPieceType<HorizontalPiece>() : kind == "V" ? GM.GetPieceType<VerticalPiece>()
				: kind == "B" ? GM.GetPieceType<BombPiece>() : kind == "X" ? GM.GetPieceType<XPiece>()
				: kind == "R" ? GM.GetPieceType<SpecialFive>() : GM.GetPieceType<NormalPiece>();
			GM[cell[0] - '0', cell[1] - '0'].ResetPiece(pd, cell[cell.Length - 1] - '0');
		}
	}

	/// <summary>The colour of each plain piece, -1 elsewhere.</summary>
	static int[,] Colours()
	{
		int[,] c = new int[9, 9];
		foreach(Board bd in GM.Boards) c[bd.X, bd.Y] = bd.IsMatchable && bd.PD is NormalPiece ? bd.ColorIndex : -1;
		return c;
	}

	/// <summary>The cells the command empties before the board is next full again (so no cascade).</summary>
	static string[] Emptied(GameRun run, string command)
	{
		EmptyCells probe = new GameObject("probe").AddComponent<EmptyCells>();
		run.Do(command);
		return probe.cells.ToArray();
	}

	class EmptyCells : MonoBehaviour
	{
		public readonly SortedSet<string> cells = new SortedSet<string>();
		bool full;

		void Update()
		{
			int before = cells.Count;
			bool any = false;
			foreach(Board bd in GM.Boards)
				if(!full && !bd.IsFilled && !(bd.PND is EmptyPanel)) {
					any = true;
					cells.Add(bd.X + "" + bd.Y);
				}
			full |= !any && before > 0;
		}
	}

	static GameObject[,] Objects()
	{
		GameObject[,] objects = new GameObject[9, 9];
		foreach(Board bd in GM.Boards) objects[bd.X, bd.Y] = bd.IsFilled ? bd.Piece.GO : null;
		return objects;
	}

	/// <summary>
	/// The swipe of two plain pieces making the run worth most by value(colour, length), or null
	/// where none is worth more than floor.
	/// </summary>
	public static string FindSwipe(Func<int, int, int, int> value, int floor)
	{
		int[,] c = Colours();
		string best = null;
		for(int x = 0; x < 9; x++)
			for(int y = 0; y < 9; y++)
				for(int d = 0; d < 2; d++) {
					int x2 = x + 1 - d, y2 = y + d;
					if(x2 > 8 || y2 > 8 || c[x, y] < 0 || c[x2, y2] < 0) continue;
					(c[x, y], c[x2, y2]) = (c[x2, y2], c[x, y]);
					int worth = Math.Max(Worth(c, x, y, value), Worth(c, x2, y2, value));
					(c[x, y], c[x2, y2]) = (c[x2, y2], c[x, y]);
					if(worth > floor) {
						floor = worth;
						best = "swipe " + x + " " + y + " " + x2 + " " + y2;
					}
				}
		return best;
	}

	static int Worth(int[,] c, int x, int y, Func<int, int, int, int> value)
	{
		int across = 1, up = 1;
		for(int i = x - 1; i >= 0 && c[i, y] == c[x, y]; i--) across++;
		for(int i = x + 1; i < 9 && c[i, y] == c[x, y]; i++) across++;
		for(int i = y - 1; i >= 0 && c[x, i] == c[x, y]; i--) up++;
		for(int i = y + 1; i < 9 && c[x, i] == c[x, y]; i++) up++;
		int length = Math.Max(across >= 3 ? across : 0, up >= 3 ? up : 0);
		return length > 0 ? value(c[x, y], length, y) : 0;
	}

	/// <summary>Plays swipes that collect the goal colours first until the game leaves PLAY.</summary>
	static JMF_GAMESTATE Win(GameRun run, params int[] goals)
	{
		for(int i = 0; i < 40 && GM.State == JMF_GAMESTATE.PLAY; i++)
			run.Do(FindSwipe((colour, length, y) => length + (goals.Contains(colour) ? 10 : 0), 0));
		return GM.State;
	}

	/// <summary>Raises the first goal out of reach, then plays until the moves run out.</summary>
	static void Lose(GameRun run)
	{
		GM.CurrentLevel.numToGet[0] = 999;
		for(int i = 0; i < 40 && GM.State == JMF_GAMESTATE.PLAY; i++)
			run.Do(FindSwipe((colour, length, y) => 1, 0));
	}

	static void AssertAskedForWorld(GameRun run, string param)
	{
		if(EngineHost.CurrentSceneName != "World01")
			Assert.Contains("Scene: World01 is not in this build (asked for WorldScene with " + param + ")", run.Log.ToString());
	}
}
