using System;

/// <summary>
/// A creator panel for time bombs and chest keys.
/// </summary>
public class CreatorBombChestKeyPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(TimeBombPiece), typeof(ChestKeyPiece) }; } }
}
