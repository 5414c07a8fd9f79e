// Shows and hides the settings panel and sets its sound toggles.
using UnityEngine;

public class SettingButtonAnimation : MonoBehaviour
{
	public GameObject items;
	public tk2dUIToggleButton sfx;
	public tk2dUIToggleButton bgm;

	public void InitButtons()
	{
		items.SetActive(false);
		SetToggles();
	}

	public void ShowSettingItems()
	{
		SetToggles();
		items.SetActive(true);
	}

	public void HideSettingItems()
	{
		items.SetActive(false);
	}

	void SetToggles()
	{
		sfx.IsOn = BMSoundHelper.EnableSFX;
		bgm.IsOn = BMSoundHelper.EnableBGM;
	}
}
