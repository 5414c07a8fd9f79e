using System.Collections.Generic;

/// <summary>
/// One quarter of a 2x2 cake: A top left, B top right, C bottom left, D bottom right. Hits wear
/// each quarter down to 0; when all four are there, CakePump explodes the cake.
/// </summary>
public abstract class CakePanel : PanelDefinition
{
	/// <summary>
	/// How many cakes are left on the board.
	/// </summary>
	public static int TotalCount { get { return CountOnBoard<CakePanelA>(); } }

	/// <summary>
	/// 0 for A, 1 for B, 2 for C, 3 for D.
	/// </summary>
	protected virtual int Corner { get { return 0; } }

	public List<Board> GetOtherCakes(BoardPanel bp)
	{
		List<Board> others = new List<Board>();
		int x = bp.Owner.X - Corner % 2;
		int y = bp.Owner.Y + Corner / 2;
		for (int i = 0; i < 4; i++)
		{
			Board bd = GM[x + i % 2, y - i / 2];
			if (bd != null && bd != bp.Owner && bd.PND is CakePanel)
				others.Add(bd);
		}
		return others;
	}

	public bool IsExplodable(BoardPanel bp)
	{
		List<Board> others = GetOtherCakes(bp);
		if (others.Count < 3 || bp.Durability > 0)
			return false;
		foreach (Board bd in others)
		{
			if (bd.Panel.Durability > 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// The top left quarter shows the whole cake flying to the goal bar.
	/// </summary>
	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed && Corner == 0)
			MissionCollectManager.ins.AnimateCakeCollectMission(bp, bp[BoardPanel.TYPE.DEFAULT]);
	}

	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => bp.Durability > 0;
	public override bool IsSplashHitable(BoardPanel bp) => true;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
