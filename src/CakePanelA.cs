/// <summary>
/// The top left quarter of a cake.
/// </summary>
public class CakePanelA : CakePanel
{
}
