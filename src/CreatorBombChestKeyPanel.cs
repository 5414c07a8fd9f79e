/// <summary>
/// A creator panel for time bombs and chest keys.
/// </summary>
public class CreatorBombChestKeyPanel : CreatorPanel
{
}
