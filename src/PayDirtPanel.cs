/// <summary>
/// Dirt with gold under it; digging it out collects the gold.
/// </summary>
public class PayDirtPanel : DirtPanel
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static int TotalCount { get { return CountOnBoard<PayDirtPanel>(); } }

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed)
			GM.IncreaseGold(bp, bp[BoardPanel.TYPE.DEFAULT]);
	}
}
