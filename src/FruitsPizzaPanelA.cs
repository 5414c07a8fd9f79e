/// <summary>
/// The top left quarter of a fruits pizza.
/// </summary>
public class FruitsPizzaPanelA : FruitsPizzaPanel
{
}
