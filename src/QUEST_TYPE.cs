/// <summary>
/// The quest kind; NORMAL, its only value, goes to QuestItem.SetData.
/// </summary>
public enum QUEST_TYPE
{
	NORMAL
}
