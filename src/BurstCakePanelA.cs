/// <summary>
/// The top left quarter of a burst cake, which acts and counts as a fruits pizza quarter.
/// </summary>
public class BurstCakePanelA : FruitsPizzaPanelA
{
}
