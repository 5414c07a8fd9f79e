using System;

/// <summary>
/// Coloured piece that takes another colour after each move. The chameleon* settings bring more in
/// with the refill, in the chameleonSpawnColumn columns.
/// </summary>
public class ChameleonPiece : IntervalSpawnPiece
{
	protected override bool SpawnEnable { get { return GM.CurrentLevel.chameleonEnable; } }
	protected override int SpawnInterval { get { return GM.CurrentLevel.chameleonGenerateInterval; } }
	protected override int SpawnMin { get { return GM.CurrentLevel.chameleonMinNumber; } }
	protected override int SpawnMax { get { return GM.CurrentLevel.chameleonMaxNumber; } }
	protected override int SpawnCount { get { return GM.CurrentLevel.chameleonGenerateCount; } }

	protected override bool IsSpawnColumn(int x)
	{
		return IsListedColumn(GM.CurrentLevel.chameleonSpawnColumn, x);
	}

	public void Change(GamePiece gp, Action<Board> onComplete)
	{
		gp.ColorIndex = GM.GetRandomColorIndex(gp.ColorIndex);
		gp.GO.GetComponent<Block>().ChangeColor(gp.ColorIndex);
		onComplete(gp.Owner);
	}
}
