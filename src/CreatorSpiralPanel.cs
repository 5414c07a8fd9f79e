using System;

/// <summary>
/// A creator panel for spiral snow.
/// </summary>
public class CreatorSpiralPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(SpiralSnowPiece) }; } }
}
