/// <summary>
/// The top right quarter of a cake.
/// </summary>
public class CakePanelB : CakePanel
{
	protected override int Corner { get { return 1; } }
}
