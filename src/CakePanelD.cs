/// <summary>
/// The bottom right quarter of a cake.
/// </summary>
public class CakePanelD : CakePanel
{
	protected override int Corner { get { return 3; } }
}
