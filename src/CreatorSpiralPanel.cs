/// <summary>
/// A creator panel for spiral snow.
/// </summary>
public class CreatorSpiralPanel : CreatorPanel
{
}
