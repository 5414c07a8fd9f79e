/// <summary>
/// Coloured piece that changes into another piece; never the place a special is made.
/// </summary>
public class MysteryPiece : PieceDefinition
{
}
