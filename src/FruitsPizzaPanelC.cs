/// <summary>
/// The bottom left quarter of a fruits pizza.
/// </summary>
public class FruitsPizzaPanelC : FruitsPizzaPanel
{
	protected override int Corner { get { return 2; } }
}
