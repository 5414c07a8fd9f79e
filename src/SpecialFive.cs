using System.Collections.Generic;

/// <summary>
/// The rainbow, made by a run of 5. Its power clears one colour. Swapped with a piece it clears
/// that piece's colour; with a line, bomb or X piece it turns that colour into that piece and sets
/// them all off; two of them clear the board.
/// </summary>
public class SpecialFive : PieceDefinition
{
	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		score = 0;
		if (linkX.Count < 4 && linkY.Count < 4)
			return false;
		score = SpawnByMatch(ref bd, linkX, linkY, 0);
		return true;
	}

	public override void PerformPower(GamePiece gp)
	{
		CollectBooster(SJ_COMBINE_TYPE.R, gp);
		HitColor(GM.GetExistColorIndex(), null, gp.Owner.IsHoney);
	}

	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is SpecialFive || other.IsMatchable();
	}

	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		Board fiveBoard = gp.Owner;
		PieceDefinition pd = other.PD;
		int colorIndex = other.ColorIndex;
		bool isHoney = from.IsHoney || to.IsHoney;

		CollectBooster(SJ_COMBINE_TYPE.R, gp);
		GM.IncreaseScore(destroyScore, fiveBoard.PT, colorIndex);
		if (fiveBoard.ShadedDurability >= 0)
			fiveBoard.ShadedDurability--;

		if (pd is SpecialFive)
		{
			CollectBooster(SJ_COMBINE_TYPE.R, other);
			CollectBooster(SJ_COMBINE_TYPE.RR, gp);
			GM.IncreaseScore(destroyScore, other.Owner.PT, colorIndex);
			from.RemovePiece(startDelay);
			to.RemovePiece(startDelay);
			// Every board goes, ring by ring outward from 'to'.
			for (int d = 1; d < Block.BLOCK_COUNT; d++)
			{
				foreach (Board bd in to.GetBoardsFromDistance(d))
				{
					if (bd != from)
						HitBoard(bd, startDelay + sequenceDelay * d, isHoney);
				}
			}
			return startDelay + sequenceDelay * Block.BLOCK_COUNT;
		}

		fiveBoard.RemovePiece(startDelay);
		if (pd is BombPiece)
			CollectBooster(SJ_COMBINE_TYPE.BR, gp);
		else if (pd is HorizontalPiece || pd is VerticalPiece)
			CollectBooster(SJ_COMBINE_TYPE.LR, gp);
		else if (!(pd is XPiece))
			pd = null;

		int count = HitColor(colorIndex, pd, isHoney);
		return startDelay + sequenceDelay * count;
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		return OnSpecialDestroy(gp, PIECES.NONE);
	}

	/// <summary>
	/// Hits every matchable piece of the colour, one after another from startDelay; given a special,
	/// each normal piece of the colour first turns into it, so its power goes off as it is hit.
	/// Returns the count.
	/// </summary>
	int HitColor(int colorIndex, PieceDefinition special, bool isHoney)
	{
		int count = 0;
		foreach (Board bd in GM.Boards)
		{
			if (!bd.IsFilled || !bd.Piece.IsMatchable() || bd.ColorIndex != colorIndex)
				continue;
			if (special != null && bd.PD is NormalPiece)
				bd.ResetPiece(special, colorIndex, -1, 0);
			HitBoard(bd, startDelay + sequenceDelay * count++, isHoney);
		}
		return count;
	}

	void HitBoard(Board bd, float delay, bool isHoney)
	{
		bd.Hit(delay);
		if (isHoney && bd.Panel.IsFillable())
			bd.IsHoney = true;
	}
}
