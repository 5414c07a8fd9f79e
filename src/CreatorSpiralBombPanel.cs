/// <summary>
/// A creator panel for spiral snow and time bombs.
/// </summary>
public class CreatorSpiralBombPanel : CreatorPanel
{
}
