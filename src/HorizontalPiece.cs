using System.Collections.Generic;

/// <summary>
/// Line piece made by a horizontal run of 4; its power clears its row.
/// </summary>
public class HorizontalPiece : PieceDefinition
{
	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		score = 0;
		if (linkX.Count < 3)
			return false;
		score = SpawnByMatch(ref bd, linkX, linkY, -1);
		return true;
	}

	public override void PerformPower(GamePiece gp)
	{
		PerformLinePower(gp.Owner, true, gp.ColorIndex, gp.Owner.IsHoney);
		CollectBooster(SJ_COMBINE_TYPE.L, gp);
	}

	/// <summary>
	/// Only with another line piece; bomb, X and rainbow handle their own pairs.
	/// </summary>
	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is HorizontalPiece || other.PD is VerticalPiece;
	}

	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		return PerformCrossPower(from, to, gp, other);
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		return OnSpecialDestroy(gp, PIECES.HORIZONTAL);
	}
}
