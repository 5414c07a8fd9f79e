using System;

/// <summary>
/// A creator panel for raspberry macaroons.
/// </summary>
public class CreatorMacaroonPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(RaspberryMacaroonPiece) }; } }
}
