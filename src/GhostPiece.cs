/// <summary>
/// Piece that neither falls nor matches, but can be destroyed.
/// </summary>
public class GhostPiece : PieceDefinition
{
}
