/// <summary>
/// Coloured bomb whose fuse (Block.MoveBombFallBackTime) ends the game when it reaches 0.
/// </summary>
public class TimeBombPiece : PieceDefinition
{
}
