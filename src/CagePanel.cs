/// <summary>
/// A cage over a piece: the piece can match but not move; hits break the cage layer by layer.
/// </summary>
public class CagePanel : PanelDefinition
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static int TotalCount { get { return CountOnBoard<CagePanel>(); } }

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed)
			MissionCollectManager.ins.AnimatePanelCollectMission(bp, bp[BoardPanel.TYPE.DEFAULT], "Cage", () => JMFRelay.onChangeRemainCage(TotalCount));
	}

	public override bool IsSolid(BoardPanel bp) => true;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => true;
	public override bool IsMatchable(BoardPanel bp) => true;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => true;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
