/// <summary>
/// A creator panel for raspberry macaroons and time bombs.
/// </summary>
public class CreatorMacaroonBombPanel : CreatorPanel
{
}
