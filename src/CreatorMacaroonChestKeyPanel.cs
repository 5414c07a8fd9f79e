/// <summary>
/// A creator panel for raspberry macaroons and chest keys.
/// </summary>
public class CreatorMacaroonChestKeyPanel : CreatorPanel
{
}
