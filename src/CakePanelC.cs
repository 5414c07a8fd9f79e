/// <summary>
/// The bottom left quarter of a cake.
/// </summary>
public class CakePanelC : CakePanel
{
	protected override int Corner { get { return 2; } }
}
