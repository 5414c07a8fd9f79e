/// <summary>
/// A cell of the yeti's cave. Its panel info is the cell's index in the cave picture; the cell
/// with index 0 carries the yeti.
/// </summary>
public class CavePanel : PanelDefinition
{
	public class Info
	{
		public int Index;
	}

	public override object ConvertToPanelInfo(string info)
	{
		int index;
		return int.TryParse(info, out index) ? new Info { Index = index } : null;
	}

	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
