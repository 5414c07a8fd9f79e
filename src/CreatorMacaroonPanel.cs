/// <summary>
/// A creator panel for raspberry macaroons.
/// </summary>
public class CreatorMacaroonPanel : CreatorPanel
{
}
