using System;
using UnityEngine;

/// <summary>
/// A cell of a conveyor belt; after each move the belt carries its pieces one cell along. Its
/// panel info is "TYPE,DIRECTION", e.g. "MINE,RIGHT": the cell's place on the belt and the side
/// its piece leaves by. A piece leaving an END cell comes back in at the belt's MINE cell.
/// </summary>
public class ConveyorPanel : PanelDefinition
{
	public enum TYPE
	{
		NORMAL,
		MINE,
		END,
	}

	public class Info
	{
		public TYPE Type;
		public JMF_DIRECTION Direction;
	}

	public override object ConvertToPanelInfo(string info)
	{
		if (string.IsNullOrEmpty(info))
			return null;
		string[] parts = info.Split(',');
		return new Info
		{
			Type = (TYPE)Enum.Parse(typeof(TYPE), parts[0].Trim(), true),
			Direction = (JMF_DIRECTION)Enum.Parse(typeof(JMF_DIRECTION), parts[1].Trim(), true),
		};
	}

	public TYPE GetType(BoardPanel bp)
	{
		return (bp.info as Info).Type;
	}

	/// <summary>
	/// The next cell along the belt, or null at its end.
	/// </summary>
	public Board GetNext(Board bd)
	{
		Info info = bd.Panel.info as Info;
		Board next = info.Type == TYPE.END ? null : bd[info.Direction];
		if (next == null || !(next.PND is ConveyorPanel) || GetType(next.Panel) == TYPE.MINE)
			return null;
		return next;
	}

	public Board GetPrev(Board bd)
	{
		foreach (Board nb in bd.Neighbours)
		{
			if (nb.PND is ConveyorPanel && GetNext(nb) == bd)
				return nb;
		}
		return null;
	}

	/// <summary>
	/// Where a piece comes onto the belt: one cell before bd.
	/// </summary>
	public Vector3 GetInPosition(Board bd)
	{
		Board next = GetNext(bd);
		return next == null ? bd.Position : bd.Position * 2f - next.Position;
	}

	/// <summary>
	/// Where a piece leaves the belt: one cell after bd.
	/// </summary>
	public Vector3 GetOutPosition(Board bd)
	{
		Board prev = GetPrev(bd);
		return prev == null ? bd.Position : bd.Position * 2f - prev.Position;
	}

	public override bool IsSolid(BoardPanel bp) => false;
	public override bool IsFallable(BoardPanel bp) => true;
	public override bool IsFillable(BoardPanel bp) => true;
	public override bool IsMatchable(BoardPanel bp) => true;
	public override bool IsStealable(BoardPanel bp) => true;
	public override bool IsSwitchable(BoardPanel bp) => true;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => true;
}
