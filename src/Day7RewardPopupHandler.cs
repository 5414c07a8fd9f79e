using System;
using UnityEngine;
using PriveLio;

/// <summary>
/// The daily visit popup of the first seven days. Showing it saves REWARD_TIME, which
/// WorldSceneHandler reads to show it again no sooner than a day later.
/// </summary>
public class Day7RewardPopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh dayText;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup", false);

		DateTime start = DateTime.Parse(PlayerPrefs.GetString("REWARD_START", DateTime.Now.ToString()));
		dayText.text = string.Format("Day {0}", (DateTime.Now - start).Days + 1);

		PlayerPrefs.SetString("REWARD_TIME", DateTime.Now.ToString());
		PlayerPrefs.Save();
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("Day7RewardPopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("Day7RewardPopup");
	}
}
