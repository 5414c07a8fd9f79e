/// <summary>
/// The top right quarter of a fruits pizza.
/// </summary>
public class FruitsPizzaPanelB : FruitsPizzaPanel
{
	protected override int Corner { get { return 1; } }
}
