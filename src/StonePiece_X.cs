/// <summary>
/// Held for its place in the piece type list, which level data addresses by index; it has no
/// rules of its own.
/// </summary>
public class StonePiece_X : PieceDefinition
{
}
