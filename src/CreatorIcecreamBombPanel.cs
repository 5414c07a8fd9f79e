/// <summary>
/// A creator panel for treasures and time bombs.
/// </summary>
public class CreatorIcecreamBombPanel : CreatorPanel
{
}
