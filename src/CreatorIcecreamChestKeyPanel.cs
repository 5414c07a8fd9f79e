using System;

/// <summary>
/// A creator panel for treasures and chest keys.
/// </summary>
public class CreatorIcecreamChestKeyPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(TreasurePiece), typeof(ChestKeyPiece) }; } }
}
