/// <summary>
/// A plain cell under a blocker that keeps its piece from being swiped.
/// </summary>
public class BlockerPanel : PanelDefinition
{
	public override bool IsSolid(BoardPanel bp) => false;
	public override bool IsFallable(BoardPanel bp) => true;
	public override bool IsFillable(BoardPanel bp) => true;
	public override bool IsMatchable(BoardPanel bp) => true;
	public override bool IsStealable(BoardPanel bp) => true;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => true;
}
