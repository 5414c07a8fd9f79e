using UnityEngine;
using PriveLio;

/// <summary>
/// Shown once at the end of an episode; param is { Episode, Level, CLEAR_REWARD_TYPE }.
/// </summary>
public class EpisodeClearPopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh message;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		var info = (object[])param;
		var episode = (Data.Episode)info[0];
		var level = (Data.Level)info[1];

		BMSoundHelper.Play("popup", false);
		message.text = string.Format("You cleared level {0}!", level.GlobalIndex);

		// Saved on showing, so the popup never comes back for this episode.
		episode.record.GainedReward = true;
		episode.record.SaveContext();
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("EpisodeClearPopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("EpisodeClearPopup");
	}
}
