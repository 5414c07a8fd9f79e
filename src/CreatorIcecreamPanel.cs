/// <summary>
/// A creator panel for treasures.
/// </summary>
public class CreatorIcecreamPanel : CreatorPanel
{
}
