/// <summary>
/// Pudding that takes splash hits; it needs as many hits as its durability.
/// </summary>
public class BlueberryPuddingPiece : PieceDefinition
{
	/// <summary>
	/// Puddings left on the board.
	/// </summary>
	public static int TotalCount { get { return JMFUtils.GM == null ? 0 : JMFUtils.GM.GetPieces<BlueberryPuddingPiece>().Count; } }

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		GM.IncreaseBlueberryPudding(gp);
		return destroyScore;
	}
}
