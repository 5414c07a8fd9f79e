using System.Collections.Generic;

/// <summary>
/// One quarter of a 2x2 fruits pizza; it acts as a cake quarter and is counted on its own.
/// </summary>
public abstract class FruitsPizzaPanel : CakePanel
{
	/// <summary>
	/// How many are left on the board.
	/// </summary>
	public static new int TotalCount { get; set; }

	public List<Board> GetOtherPizzas(BoardPanel bp)
	{
		return GetOtherCakes(bp);
	}
}
