/// <summary>
/// A creator panel for pieces.
/// </summary>
public class CreatorPieceGlassPanel : CreatorPanel
{
}
