using System;

/// <summary>
/// A creator panel for spiral snow and time bombs.
/// </summary>
public class CreatorSpiralBombPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(SpiralSnowPiece), typeof(TimeBombPiece) }; } }
}
