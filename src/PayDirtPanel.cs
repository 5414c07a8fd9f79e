/// <summary>
/// Dirt with gold under it; digging it out collects the gold.
/// </summary>
public class PayDirtPanel : DirtPanel
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static int TotalCount { get; set; }
}
