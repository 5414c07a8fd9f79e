using System;

/// <summary>
/// A creator panel for time bombs.
/// </summary>
public class CreatorBombPanel : CreatorPanel
{
	protected override Type[] Creates { get { return new[] { typeof(TimeBombPiece) }; } }
}
