/// <summary>
/// The bottom right quarter of a burst cake.
/// </summary>
public class BurstCakePanelD : CakePanel
{
	protected override int Corner { get { return 3; } }
}
