using System;

/// <summary>
/// A creator panel for treasures and spiral snow.
/// </summary>
public class CreatorIcecreamSpiralPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(TreasurePiece), typeof(SpiralSnowPiece) }; } }
}
