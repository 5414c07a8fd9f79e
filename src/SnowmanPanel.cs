/// <summary>
/// A snowman filling its cell. After a move that destroyed none, snowmen spread to a
/// neighbouring cell.
/// </summary>
public class SnowmanPanel : PanelDefinition
{
	/// <summary>
	/// Hits on snowmen since the last spread turn.
	/// </summary>
	public static int DestroyedCount { get; set; }

	public static void ResetDestroyedCount()
	{
		DestroyedCount = 0;
	}

	public override void OnHit(BoardPanel bp)
	{
		DestroyedCount++;
	}

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed)
			MissionCollectManager.ins.AnimatePanelCollectMission(bp, bp[BoardPanel.TYPE.DEFAULT], "Snowman", () => JMFRelay.onChangeRemainSnowman(Panel.TotalCount_Increaser));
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
