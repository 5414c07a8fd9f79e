/// <summary>
/// A creator panel for treasures and chest keys.
/// </summary>
public class CreatorIcecreamChestKeyPanel : CreatorPanel
{
}
