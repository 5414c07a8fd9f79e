/// <summary>
/// The top right quarter of a burst cake.
/// </summary>
public class BurstCakePanelB : CakePanel
{
	protected override int Corner { get { return 1; } }
}
