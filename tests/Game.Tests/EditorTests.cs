/*
 * Tests of the level editor and of the JPM board, each driven through a GameRun. The editor is
 * reached by playing a level and pressing its CallEditScene button. The tests then check that the
 * editor works on the live level object rather than a copy, and that EditWinningConditions copies
 * values between its fields and the level. They also check that it resizes the level's arrays and
 * clears special-offer cells that lie off the board. The JPM tests wait a few seconds of game
 * time, then check that the column has settled.
 */
using System.Linq;
using System.Reflection;
using PriveLio;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Nine rows of nine '#', each after a newline: the text "show" prints for a 9x9 JPM board with
	/// every cell filled.
	/// </summary>
	static readonly string Full = string.Concat(Enumerable.Repeat("\n#########", 9));

	/// <summary>A level played, then its CallEditScene pressed; the editor as the Play scene holds it.</summary>
	static LevelEditorSceneHandler EnterEditor(GameRun run)
	{
		// The command must be answered as a click on PlaySceneHandler.CallEditScene; IsType then
		// fails the test unless the current scene became the editor.
		Assert.Equal("clicked PlaySceneHandler.CallEditScene", run.Do("click CallEditScene"));
		return Assert.IsType<LevelEditorSceneHandler>(Scene.CurrentScene());
	}

	/// <summary>
	/// Looked up anew on each use, so it gives whatever JPMBoard the scene holds at that moment.
	/// </summary>
	static JPMBoard Board { get { return Object.FindObjectOfType<JPMBoard>(); } }

	[Fact]
	public void CallEditSceneEntersTheEditorWithTheLevelAndMarksTheListedCells()
	{
		GameRun run = new GameRun("Play 84");
		Data.Level level = JMFUtils.GM.CurrentLevel;
		LevelEditorSceneHandler editor = EnterEditor(run);
		// The editor's private "level" field is read by reflection and must be the very object
		// GameManager plays, so edits in the editor act on that level.
		Assert.Same(level, typeof(LevelEditorSceneHandler).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor));
		Assert.Same(editor, LevelEditorSceneHandler.Instance);
		LECell[] cells = editor.cellContainer.GetComponentsInChildren<LECell>();
		// 81 cells, one for each square of the 9x9 grid.
		Assert.Equal(81, cells.Length);

		LevelEditorSceneHandler.ShowSpecialOfferTargetCells(true, level.specialOfferReceiveCells.ToList());
		Assert.True(LevelEditorSceneHandler.isShowSelectedCellMap);
		// Level 84's receive cells mark only the cell at (4, 4).
		Assert.Equal(new[] { new Point(4, 4) }, cells.Where(c => c.isSelectedForSpecialOfferPosition).Select(c => c.PT));
		editor.winningConditions.SetConditionsInspector(level);
		// Set then Get hands back the same level object, not a new one.
		Assert.Same(level, editor.winningConditions.GetConditionsInspector(level));
	}

	[Fact]
	public void WinningConditionsLoadTheirSettingsAndCopyGoalsBothWays()
	{
		EditWinningConditions wc = EnterEditor(new GameRun("Play 1")).winningConditions;
		// Only the settings object is checked here; its typeProbabilities list starts empty.
		Assert.Empty(wc.wcEditorSettings.typeProbabilities);
		Data.Level level = Data.DataContainer<Data.Root>.Data.GetLevelFromIndex(0);
		wc.SetConditionsInspector(level);
		Assert.Equal(level.allowedMoves, wc.allowedMoves);
		Assert.Equal(level.scoreToReach[0], wc.scoreToReach);
		// numToGet is shared by reference, so writes through the editor's array land in the level
		// at once.
		Assert.Same(level.numToGet, wc.numToGet);
		wc.allowedMoves = 7;
		// scoreMilestone3 is the third score goal, stored back into scoreToReach[2] by Get.
		wc.scoreMilestone3 = 12345;
		Assert.Same(level, wc.GetConditionsInspector(level));
		Assert.Equal(7, level.allowedMoves);
		Assert.Equal(12345, level.scoreToReach[2]);
	}

	[Fact]
	public void JpmGeneratorsFillTheBoardFromTheBottomUntilStable()
	{
		GameRun run = new GameRun("JPM");
		Assert.Equal("started JPM", run.Started);
		// Three seconds of game time is enough here for the generators to fill and settle all 81
		// cells.
		run.Do("wait 3");
		Assert.EndsWith("jpm board:" + Full, run.Do("show"));
	}

	[Fact]
	public void SetRepairsTheLevelsArraysToTheirSizes()
	{
		// A bare component is used here, with no GameRun, so Set works only on the hand-made level
		// below.
		EditWinningConditions wc = new GameObject("wc").AddComponent<EditWinningConditions>();
		Data.Level level = new Data.Level {
			numToGet = new[] { 5, 5 }, sinkers = new[] { 1, 2, 3, 4, 5 }, specialPieces = new[] { 9 },
			randomchangerConvertProbability = Enumerable.Range(1, 18).ToArray(), cavebossAttackProbability = Enumerable.Repeat(4, 12).ToArray(),
			normalProbability = new[] { 1, 2, 3, 4, 5, 6 }, bossAttackBlocks = new[] { true },
		};
		wc.SetConditionsInspector(level);
		// A missing scoreToReach becomes three zeros.
		Assert.Equal(new int[3], level.scoreToReach);
		// Short arrays are padded with zeros to their sizes. numToGet goes from 2 to 7 entries,
		// and sinkers from 5 to 6.
		Assert.Equal(new[] { 5, 5, 0, 0, 0, 0, 0 }, level.numToGet);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 0 }, level.sinkers);
		Assert.Equal(14, level.specialPieces.Length);
		// The eighteen given entries stay and a nineteenth is added with the value 30; the cave
		// boss array instead gains a 0.
		Assert.Equal(Enumerable.Range(1, 18).Append(30), level.randomchangerConvertProbability);
		Assert.Equal(Enumerable.Repeat(4, 12).Append(0), level.cavebossAttackProbability);
		// The padded array is also what the editor's own normalProbability field holds afterwards.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 0 }, wc.normalProbability);
		Assert.Equal(14, level.bossAttackBlocks.Length);
		// A missing chameleonSpawnColumn becomes nine columns of -1.
		Assert.Equal(Enumerable.Repeat(-1, 9), level.chameleonSpawnColumn);
		Assert.Equal(6, level.isSelectedMice.Length);
	}

	[Fact]
	public void GetResetsOffBoardSpecialOfferCells()
	{
		EditWinningConditions wc = new GameObject("wc").AddComponent<EditWinningConditions>();
		Data.Level level = new Data.Level { isSpecialItemOfferGame = true };
		// The values are (x, y) pairs: (3,9), (3,8), (-2,0), (0,0), (9,1), then eight -1 entries.
		level.specialOfferReceiveCells = new[] { 3, 9, 3, 8, -2, 0, 0, 0, 9, 1 }.Concat(Enumerable.Repeat(-1, 8)).ToArray();
		wc.SetConditionsInspector(level);
		wc.GetConditionsInspector(level);
		// A pair is reset to (-1,-1) as a whole when either coordinate falls outside 0..8. So
		// (3,9), (-2,0) and (9,1) are cleared, while (3,8) and (0,0) stay.
		Assert.Equal(new[] { -1, -1, 3, 8, -1, -1, 0, 0, -1, -1 }.Concat(Enumerable.Repeat(-1, 8)), level.specialOfferReceiveCells);
	}

	[Fact]
	public void ABlockFallsIntoAnEmptyCellAndStopsOnAFilledOne()
	{
		GameRun run = new GameRun("JPM");
		// The cell is taken from the block now at [4, 7], so the test follows the cell that block
		// is bound to; "top" is the column's highest cell.
		JPMCell top = Board[4, 8], falling = Board[4, 7].Block.Cell;
		// A positive local y means the block still sits above its cell, partway through a fall.
		Assert.True(falling.Block.transform.localPosition.y > 0);
		Assert.True(falling.CanDrop());
		run.Do("wait 3");
		Assert.False(Board[4, 0].CanDrop());
		Assert.False(top.CanDrop());
		// After three seconds every block in column 4 must have landed: stable, with no offset and
		// no speed left.
		Assert.All(Enumerable.Range(0, 9).Select(y => Board[4, y].Block), b => {
			Assert.Equal(JPM_BLOCK_STATE.STABLE, b.State);
			Assert.Equal(0f, b.transform.localPosition.y);
			Assert.Equal(0f, b.speed);
		});
	}
}
