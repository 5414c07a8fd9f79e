/// <summary>
/// A creator panel for treasures and spiral snow.
/// </summary>
public class CreatorIcecreamSpiralPanel : CreatorPanel
{
}
