/*
 * Takes PlaySceneHandler's FailInfo, sets the level number and score, and has MissionItem lay out
 * the missed goals; every way out goes through Close, which plays the click and closes with a
 * FAIL_RESULT.
 */
using PriveLio;
using UnityEngine;

/// <summary>
/// The level-failed popup: the score and which goals were missed; retry or leave.
/// </summary>
public class FailPopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh levelText;
	public tk2dTextMesh scoreText;
	public MissionItem missionItem;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		FailInfo info = (FailInfo)param;
		levelText.text = string.Format("Level {0}", info.level.GlobalIndex);
		// Groups thousands, e.g. 12345 shows as 12,345 with a comma separator; 0 still shows as 0.
		scoreText.text = string.Format("{0:#,###0}", info.score);
		missionItem.ArrangeMissionFail();
		BMSoundHelper.Play("popup", false);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickReplay(tk2dUIItem item)
	{
		Close(FAIL_RESULT.REPLAY);
	}

	void OnClickClose(tk2dUIItem item)
	{
		Close(FAIL_RESULT.CLOSE);
	}

	void OnEscape()
	{
		Close(FAIL_RESULT.CLOSE);
	}

	void Close(FAIL_RESULT result)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("FailPopup", result);
	}
}
