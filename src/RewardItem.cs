// What the RewardPopup shows.
public class RewardItem
{
	public int Count;
	public string Title;
	public string Description;
	public REWARD_ITEM_TYPE Type;
}
