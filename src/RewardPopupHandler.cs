using PriveLio;
using UnityEngine;

/// <summary>
/// Shows a reward the player got; closing it hands on to the caller.
/// </summary>
public class RewardPopupHandler : MonoBehaviour, IPopupWnd
{
	/// <summary>
	/// Indexed by (int)REWARD_ITEM_TYPE, the same art as BuyPopup's.
	/// </summary>
	static readonly string[] ITEM_SPRITE_NAME = { "item_extra-moves", "bomb_rainbow", "rainbow", "item_magic-hammer", "item_switcher", "item_row-blaster", "item_column-blaster", "item_starfruit-wand" };

	public tk2dSprite itemIcon;
	public tk2dTextMesh title;
	public tk2dTextMesh description;
	public tk2dTextMesh countText;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		RewardItem reward = (RewardItem)param;
		itemIcon.spriteName = ITEM_SPRITE_NAME[(int)reward.Type];
		title.text = reward.Title;
		description.text = reward.Description;
		countText.text = "x" + reward.Count;
		BMSoundHelper.Play("popup", false);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("RewardPopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("RewardPopup");
	}
}
