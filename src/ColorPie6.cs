/// <summary>
/// Held for its place in the panel type list, which level data addresses by index; it has no
/// rules of its own and acts as a plain cell.
/// </summary>
public class ColorPie6 : ColorPie5
{
}
