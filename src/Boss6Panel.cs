/// <summary>
/// Fixed boss cell, as Boss1Panel.
/// </summary>
public class Boss6Panel : Boss1Panel
{
}
