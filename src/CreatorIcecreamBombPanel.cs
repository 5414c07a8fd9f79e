using System;

/// <summary>
/// A creator panel for treasures and time bombs.
/// </summary>
public class CreatorIcecreamBombPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(TreasurePiece), typeof(TimeBombPiece) }; } }
}
