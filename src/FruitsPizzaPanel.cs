using System.Collections.Generic;

/// <summary>
/// One quarter of a 2x2 fruits pizza; it acts as a cake quarter and is counted on its own.
/// </summary>
public abstract class FruitsPizzaPanel : CakePanel
{
	/// <summary>
	/// How many pizzas are left on the board.
	/// </summary>
	public static new int TotalCount { get { return CountOnBoard<FruitsPizzaPanelA>(); } }

	public override void OnHit(BoardPanel bp, bool destroyed)
	{
		if (destroyed && Corner == 0)
			MissionCollectManager.ins.AnimateFruitsPizzaCollectMission(bp, bp[BoardPanel.TYPE.DEFAULT]);
	}

	public List<Board> GetOtherPizzas(BoardPanel bp)
	{
		return GetOtherCakes(bp);
	}
}
