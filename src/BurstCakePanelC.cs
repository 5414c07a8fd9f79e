/// <summary>
/// The bottom left quarter of a burst cake.
/// </summary>
public class BurstCakePanelC : CakePanel
{
	protected override int Corner { get { return 2; } }
}
