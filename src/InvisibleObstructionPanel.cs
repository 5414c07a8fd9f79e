/// <summary>
/// An unseen wall outside the board's shape: nothing passes it.
/// </summary>
public class InvisibleObstructionPanel : PanelDefinition
{
	/// <summary>
	/// Every query answers false except IsSolid, so this cell is a wall that takes no piece, match,
	/// swap or fill.
	/// </summary>
	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	/// <summary>
	/// It is not destroyable or splash hitable either, unlike FrostPanel, which breaks under hits
	/// beside it.
	/// </summary>
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
