/// <summary>
/// A creator at the head of a column: it holds no piece, and new pieces come out of it into the
/// cell below. The plain one is unseen, outside the board's shape; the Creator* kinds are drawn.
/// </summary>
public class CreatorPanel : PanelDefinition
{
	public override bool IsSolid(BoardPanel bp) => false;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
