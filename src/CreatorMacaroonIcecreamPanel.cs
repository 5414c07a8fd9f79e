/// <summary>
/// A creator panel for raspberry macaroons and treasures.
/// </summary>
public class CreatorMacaroonIcecreamPanel : CreatorPanel
{
}
