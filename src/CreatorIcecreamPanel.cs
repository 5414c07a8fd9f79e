using System;

/// <summary>
/// A creator panel for treasures.
/// </summary>
public class CreatorIcecreamPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(TreasurePiece) }; } }
}
