using BMCommon;

/// <summary>
/// Coloured piece of the cave-boss levels: destroyed, it throws a ball at the yeti. The refill
/// brings one in, in the cavebossAttackerSpawnColumn columns, at cavebossAttackerDropProbability
/// percent, always below cavebossAttackerMinNumber on the board and never at the maximum.
/// </summary>
public class YetiBallPiece : PieceDefinition
{
	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		if (GM.CurrentLevel.iscaveBossGame && Yeti.Current != null)
		{
			YetiAttackBall ball = BMPool.GetItem<YetiAttackBall>("YetiAttackBall", GM.transform);
			ball.SetSprite(PIECES.BOSS_ATTACKER, PANELS.NONE, gp.ColorIndex);
			ball.transform.position = gp.Owner.Position;
			ball.Play(gp.GO.transform.localScale);
		}
		return destroyScore;
	}

	public override PieceDefinition GetSpawnableDefinition(Point pt)
	{
		Data.Level level = GM.CurrentLevel;
		if (!level.iscaveBossGame || Yeti.Current == null || !IntervalSpawnPiece.IsListedColumn(level.cavebossAttackerSpawnColumn, pt.X))
			return null;
		int count = GM.GetPieces<YetiBallPiece>().Count;
		if (count >= level.cavebossAttackerMaxNumber)
			return null;
		return count < level.cavebossAttackerMinNumber || BMTool.Rand(0, 100) < level.cavebossAttackerDropProbability ? this : null;
	}
}
