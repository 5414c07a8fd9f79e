using System;

/// <summary>
/// A creator panel for raspberry macaroons and chest keys.
/// </summary>
public class CreatorMacaroonChestKeyPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(RaspberryMacaroonPiece), typeof(ChestKeyPiece) }; } }
}
