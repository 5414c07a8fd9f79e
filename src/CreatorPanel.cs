using System;

/// <summary>
/// A creator at the head of a column: it holds no piece, and new pieces come out of it into the
/// cell below. The plain one is unseen, outside the board's shape; the Creator* kinds are drawn.
/// </summary>
public class CreatorPanel : PanelDefinition
{
	/// <summary>
	/// The piece types that come only out of a creator of their kind (time bombs also come with
	/// the refill where the level's moveBomb settings let them).
	/// </summary>
	static readonly Type[] createdOnly = {
		typeof(SpiralSnowPiece), typeof(TreasurePiece), typeof(ChestKeyPiece), typeof(RaspberryMacaroonPiece)
	};

	/// <summary>
	/// Of those, the types this creator lets out.
	/// </summary>
	protected virtual Type[] Creates { get { return Type.EmptyTypes; } }

	/// <summary>
	/// Whether a refill under creator (the board above the column's top cell, null at the board's
	/// edge) may spawn pd.
	/// </summary>
	public static bool IsSpawnableFrom(Board creator, PieceDefinition pd)
	{
		CreatorPanel cp = creator == null ? null : creator.PND as CreatorPanel;
		if (cp != null && Array.Exists(cp.Creates, t => t.IsInstanceOfType(pd)))
			return true;
		return !Array.Exists(createdOnly, t => t.IsInstanceOfType(pd));
	}

	public override bool IsSolid(BoardPanel bp) => false;
	public override bool IsFallable(BoardPanel bp) => false;
	public override bool IsFillable(BoardPanel bp) => false;
	public override bool IsMatchable(BoardPanel bp) => false;
	public override bool IsStealable(BoardPanel bp) => false;
	public override bool IsSwitchable(BoardPanel bp) => false;
	public override bool IsDestroyable(BoardPanel bp) => false;
	public override bool IsSplashHitable(BoardPanel bp) => false;
	public override bool IsDestroyablePiece(BoardPanel bp) => false;
}
