/// <summary>
/// The bottom right quarter of a fruits pizza.
/// </summary>
public class FruitsPizzaPanelD : FruitsPizzaPanel
{
	protected override int Corner { get { return 3; } }
}
