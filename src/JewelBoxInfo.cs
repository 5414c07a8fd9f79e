/// <summary>
/// Groups an episode, a level and a level item into one plain object.
/// </summary>
public class JewelBoxInfo
{
    public Data.Episode episode;
    public Data.Level level;
    public LevelItem levelItem;
}
