/// <summary>
/// The bottom right quarter of a burst cake, which acts and counts as a fruits pizza quarter.
/// </summary>
public class BurstCakePanelD : FruitsPizzaPanelD
{
}
