/// <summary>
/// A creator panel for time bombs.
/// </summary>
public class CreatorBombPanel : CreatorPanel
{
}
