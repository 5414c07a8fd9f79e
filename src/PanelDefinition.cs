using System.Linq;
using UnityEngine;

/// <summary>
/// Base of every panel type, one component per type on the GameManager's panel definition field.
/// DefaultValueSetter fills the fields; a cell's BoardPanel asks the Is* questions.
/// </summary>
public abstract class PanelDefinition : MonoBehaviour
{
	public bool isFront;
	public bool hasNoSkin;
	public bool hasDefaultPanel;
	public int destroyScore;
	public string[] imageNames = new string[0];

	protected GameManager GM { get { return JMFUtils.GM; } }

	/// <summary>
	/// A fixed obstacle: nothing falls into, through or out of the cell.
	/// </summary>
	public abstract bool IsSolid(BoardPanel bp);
	/// <summary>
	/// Pieces may fall through the cell or out of it.
	/// </summary>
	public abstract bool IsFallable(BoardPanel bp);
	/// <summary>
	/// The cell can hold a piece.
	/// </summary>
	public abstract bool IsFillable(BoardPanel bp);
	/// <summary>
	/// The piece in the cell can take part in a match.
	/// </summary>
	public abstract bool IsMatchable(BoardPanel bp);
	/// <summary>
	/// The piece in the cell may be taken away by a neighbour's refill or collected.
	/// </summary>
	public abstract bool IsStealable(BoardPanel bp);
	/// <summary>
	/// The piece in the cell may be swapped.
	/// </summary>
	public abstract bool IsSwitchable(BoardPanel bp);
	/// <summary>
	/// Hits wear the panel itself down.
	/// </summary>
	public abstract bool IsDestroyable(BoardPanel bp);
	/// <summary>
	/// A match next to the cell hits the panel.
	/// </summary>
	public abstract bool IsSplashHitable(BoardPanel bp);
	/// <summary>
	/// A hit on the cell reaches its piece (not covered by the panel).
	/// </summary>
	public abstract bool IsDestroyablePiece(BoardPanel bp);

	/// <summary>
	/// A hit reaches the panel, before it takes any layer off.
	/// </summary>
	public virtual void OnHit(BoardPanel bp)
	{
	}

	/// <summary>
	/// Turns the level's panel info text for a cell into the object the panel keeps.
	/// </summary>
	public virtual object ConvertToPanelInfo(string info)
	{
		return null;
	}

	/// <summary>
	/// A hit took a layer off bp (destroyed: its last), before the cell turns basic.
	/// </summary>
	public virtual void OnHit(BoardPanel bp, bool destroyed)
	{
	}

	/// <summary>
	/// The cells of the board with a panel of type T.
	/// </summary>
	protected static int CountOnBoard<T>() where T : PanelDefinition
	{
		return JMFUtils.GM == null ? 0 : JMFUtils.GM.Boards.Count(bd => bd.PND is T);
	}
}
