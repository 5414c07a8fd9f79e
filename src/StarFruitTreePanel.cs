/// <summary>
/// A star-fruit tree filling its cell; only special pieces' powers hit it, and it stops their
/// lines.
/// </summary>
public class StarFruitTreePanel : PanelDefinition
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static int TotalCount { get { return CountOnBoard<StarFruitTreePanel>(); } }

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed)
			GM.IncreaseStarFruitTree(bp, bp[BoardPanel.TYPE.DEFAULT]);
	}

	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => true;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
