/// <summary>
/// Fixed boss cell, as Boss1Panel.
/// </summary>
public class BossWitchPanel : Boss1Panel
{
}
