using PriveLio;
using UnityEngine;

/// <summary>
/// The popup before a level: its goals and the start boosters (bomb, rainbow, +5 moves). Play
/// spends the chosen boosters and hands them to the GameManager.
/// </summary>
public class PlayReadyPopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh levelText;
	public MissionItem missionItem;
	public BoosterItem[] boosters;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		Data.Level level = (Data.Level)param;
		levelText.text = string.Format("Level {0}", level.GlobalIndex);
		missionItem.ArrangeMission(level, true);
		foreach (BoosterItem slot in boosters)
			slot.button.GetComponent<tk2dUIToggleButton>().IsOn = false;
		BMSoundHelper.Play("popup", false);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	/// <summary>
	/// A press on the booster slot named by its type ("bomb", "rainbow", "move"): a stocked slot
	/// toggles, an empty one offers the booster for sale, a locked one does nothing.
	/// </summary>
	void OnClickBooster(tk2dUIItem item)
	{
		foreach (BoosterItem slot in boosters)
		{
			if (slot.type.ToString().ToLower() != item.name || !slot.button.activeSelf)
				continue;
			tk2dUIToggleButton toggle = slot.button.GetComponent<tk2dUIToggleButton>();
			if (toggle.enabled)
				toggle.IsOn = !toggle.IsOn;
			else
				slot.button.GetComponent<tk2dUIItem>().SimulateClick();
		}
	}

	void OnClickPlay(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		bool[] chosen = new bool[3];
		foreach (BoosterItem slot in boosters)
		{
			string key = slot.type.ToString().ToLower();
			if (slot.button.activeSelf && slot.button.GetComponent<tk2dUIToggleButton>().IsOn && Wallet.GetItemCount(key) > 0)
			{
				Wallet.Use(key);
				chosen[(int)slot.type] = true;
			}
		}
		Wallet.Save();
		GameManager.EquipItems(chosen[(int)BOOSTER_ITEM_TYPE.MOVE], chosen[(int)BOOSTER_ITEM_TYPE.RAINBOW], chosen[(int)BOOSTER_ITEM_TYPE.BOMB]);
		Scene.ClosePopup("PlayReadyPopup", READY_RESULT.PLAY);
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("PlayReadyPopup", READY_RESULT.CLOSE);
	}

	void OnEscape()
	{
		Scene.ClosePopup("PlayReadyPopup", READY_RESULT.CLOSE);
	}
}
