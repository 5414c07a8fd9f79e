/// <summary>
/// Held for its place in the panel type list, which level data addresses by index; it has no
/// rules of its own and acts as a plain cell.
/// </summary>
public class ColorChangerPanel : PanelDefinition
{
	public override bool IsSolid(BoardPanel bp) => false;
	public override bool IsFallable(BoardPanel bp) => true;
	public override bool IsFillable(BoardPanel bp) => true;
	public override bool IsMatchable(BoardPanel bp) => true;
	public override bool IsStealable(BoardPanel bp) => true;
	public override bool IsSwitchable(BoardPanel bp) => true;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => true;
}
