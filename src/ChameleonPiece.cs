using System;

/// <summary>
/// Coloured piece that takes another colour after each move.
/// </summary>
public class ChameleonPiece : PieceDefinition
{
	public void Change(GamePiece gp, Action<Board> onComplete)
	{
		gp.ColorIndex = GM.GetRandomColorIndex(gp.ColorIndex);
		gp.GO.GetComponent<Block>().ChangeColor(gp.ColorIndex);
		onComplete(gp.Owner);
	}
}
