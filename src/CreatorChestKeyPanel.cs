using System;

/// <summary>
/// A creator panel for chest keys.
/// </summary>
public class CreatorChestKeyPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(ChestKeyPiece) }; } }
}
