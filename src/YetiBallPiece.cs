/// <summary>
/// Coloured piece of the cave-boss levels.
/// </summary>
public class YetiBallPiece : PieceDefinition
{
}
