/// <summary>
/// The exit of a portal pair; SetupBoard turns the cell into a plain one with a portal out.
/// </summary>
public class PortalB : PanelDefinition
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
