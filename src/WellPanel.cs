/// <summary>
/// A well: every third match next to it makes it throw water drops onto the board. Its durability
/// is the matches it still takes before the next throw, less one (well_2, well_1, well_0).
/// </summary>
public class WellPanel : PanelDefinition
{
	const int MATCHES_PER_THROW = 3;

	public override void OnHit(BoardPanel bp)
	{
		int left = bp.Durability - 1;
		if (left < 0)
		{
			bp.Owner.IsNeedWaterDropCreateCheck = true;
			left = MATCHES_PER_THROW - 1;
		}
		bp.Reset(this, left, bp.info, bp.ColorIndex);
	}

	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => true;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
