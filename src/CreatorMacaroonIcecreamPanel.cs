using System;

/// <summary>
/// A creator panel for raspberry macaroons and treasures.
/// </summary>
public class CreatorMacaroonIcecreamPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(RaspberryMacaroonPiece), typeof(TreasurePiece) }; } }
}
