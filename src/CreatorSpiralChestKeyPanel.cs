using System;

/// <summary>
/// A creator panel for spiral snow and chest keys.
/// </summary>
public class CreatorSpiralChestKeyPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(SpiralSnowPiece), typeof(ChestKeyPiece) }; } }
}
