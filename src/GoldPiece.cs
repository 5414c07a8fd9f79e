/// <summary>
/// The gold hidden under a dirt panel; SetupBoard turns its cell into a PayDirtPanel.
/// </summary>
public class GoldPiece : PieceDefinition
{
}
