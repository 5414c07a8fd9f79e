/// <summary>
/// A coloured block filling its cell; matches of its colour next to it wear it down.
/// </summary>
public class ColorBlockPanel : PanelDefinition
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static int TotalCount { get { return CountOnBoard<ColorBlockPanel>(); } }

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		EffectManager.EM.PlayColorPanelCrash(bp.ColorIndex, bp.Owner.Position);
		if (destroyed)
			GM.IncreaseColorBlock(bp, bp[BoardPanel.TYPE.DEFAULT]);
	}

	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => true;
	public override bool IsSplashHitable(BoardPanel bp) => true;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
