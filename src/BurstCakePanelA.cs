/// <summary>
/// The top left quarter of a burst cake.
/// </summary>
public class BurstCakePanelA : CakePanel
{
}
