/// <summary>
/// Pudding that takes splash hits; it needs as many hits as its durability.
/// </summary>
public class BlueberryPuddingPiece : PieceDefinition
{
	/// <summary>
	/// Puddings left on the board.
	/// </summary>
	public static int TotalCount { get; set; }
}
