/// <summary>
/// Snow filling its cell in layers; hits next to it clear them one by one.
/// </summary>
public class SnowPanel : PanelDefinition
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static int TotalCount { get { return CountOnBoard<SnowPanel>(); } }

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed)
			MissionCollectManager.ins.AnimateSnowCollectMission(bp, bp[BoardPanel.TYPE.DEFAULT]);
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
