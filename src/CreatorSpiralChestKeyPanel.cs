/// <summary>
/// A creator panel for spiral snow and chest keys.
/// </summary>
public class CreatorSpiralChestKeyPanel : CreatorPanel
{
}
