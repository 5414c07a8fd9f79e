/// <summary>
/// Fixed boss cell, as Boss1Panel.
/// </summary>
public class Boss5Panel : Boss1Panel
{
}
