// The piece's input, as PanelTracker is the panel's: a drag to the next cell swaps, a tap clicks.
using UnityEngine;

public class PieceTracker : MonoBehaviour
{
	public Point PT = new Point();

	/// <summary>
	/// A drag from this piece ending on cell to; only a side neighbour is a swap.
	/// </summary>
	public void DragTo(Point to)
	{
		if (Mathf.Abs(to.X - PT.X) + Mathf.Abs(to.Y - PT.Y) == 1) {
			JMFUtils.GM.DragFromHere(PT, to);
		}
	}

	void OnMouseUpAsButton()
	{
		JMFRelay.FireOnClickPiece(PT);
		Board bd = JMFUtils.GM[PT];
		if (bd.IsFilled) {
			bd.PD.FireOnPieceClick(bd.Piece);
		}
	}
}
