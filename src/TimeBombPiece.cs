/// <summary>
/// Coloured bomb whose fuse (Block.MoveBombFallBackTime) burns down one a move; at 0 it ends the
/// game (TimebombPump). The moveBomb* settings bring more in with the refill.
/// </summary>
public class TimeBombPiece : IntervalSpawnPiece
{
	protected override bool SpawnEnable { get { return GM.CurrentLevel.moveBombEnable; } }
	protected override int SpawnInterval { get { return GM.CurrentLevel.moveBombGenerateInterval; } }
	protected override int SpawnMin { get { return GM.CurrentLevel.moveBombMinNumber; } }
	protected override int SpawnMax { get { return GM.CurrentLevel.moveBombMaxNumber; } }
	protected override int SpawnCount { get { return GM.CurrentLevel.moveBombGenerateCount; } }

	protected override void OnPlayerMove()
	{
		base.OnPlayerMove();
		foreach (GamePiece gp in GM.GetPieces<TimeBombPiece>())
			gp.GO.GetComponent<Block>().MoveBombFallBackTime--;
	}

	/// <summary>
	/// A bomb brought in without a fuse (by the refill or a change) gets the level's.
	/// </summary>
	protected override void OnPieceCreate(GamePiece gp)
	{
		Block block = gp.GO.GetComponent<Block>();
		if (block.MoveBombFallBackTime <= 0)
			block.MoveBombFallBackTime = GM.CurrentLevel.defaultFallBackTime;
	}
}
