/// <summary>
/// The top right quarter of a burst cake, which acts and counts as a fruits pizza quarter.
/// </summary>
public class BurstCakePanelB : FruitsPizzaPanelB
{
}
