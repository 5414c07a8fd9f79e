/// <summary>
/// A creator panel for chest keys.
/// </summary>
public class CreatorChestKeyPanel : CreatorPanel
{
}
