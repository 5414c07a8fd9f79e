using System;

/// <summary>
/// A creator panel for raspberry macaroons and time bombs.
/// </summary>
public class CreatorMacaroonBombPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(RaspberryMacaroonPiece), typeof(TimeBombPiece) }; } }
}
