using Data;
using PriveLio;
using UnityEngine;

/// <summary>
/// An in-play item button: locked until its item is unlocked, then the player's count, an empty
/// mark to buy more, or the video-reward mark.
/// </summary>
public class ItemButton : MonoBehaviour
{
	public BUY_ITEM_TYPE type;
	public GameObject locked;
	public GameObject number;
	public tk2dTextMesh countText;
	public GameObject empty;
	public GameObject reward;

	public void Reset()
	{
		GameDataRecord record = DataContainer<Root>.Data.gameData.record;
		bool isOpened = false;
		switch (type)
		{
			case BUY_ITEM_TYPE.HAMMER: isOpened = record.HammerUnlocked; break;
			case BUY_ITEM_TYPE.HMISSILE: isOpened = record.HMissileUnlocked; break;
			case BUY_ITEM_TYPE.VMISSILE: isOpened = record.VMissileUnlocked; break;
			case BUY_ITEM_TYPE.MAGICWAND: isOpened = record.MagicWandUnlocked; break;
			case BUY_ITEM_TYPE.SWAP: isOpened = record.SwapUnlocked; break;
		}
		locked.SetActive(!isOpened);
	}

	/// <summary>
	/// rewardIdx is -1, or this button's index when its item is offered for a video.
	/// </summary>
	public void UpdateItem(int rewardIdx)
	{
		int count = Wallet.GetItemCount(type.ToString().ToLower());
		countText.text = count.ToString();
		number.SetActive(count > 0);
		reward.SetActive(rewardIdx != -1);
		empty.SetActive(count <= 0 && rewardIdx == -1);
	}
}
