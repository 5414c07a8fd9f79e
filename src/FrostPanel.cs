/// <summary>
/// Frost over a piece: the piece is stuck until hits next to it break the frost.
/// </summary>
public class FrostPanel : PanelDefinition
{
	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => true;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => true;
	public override bool IsSplashHitable(BoardPanel bp) => true;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
