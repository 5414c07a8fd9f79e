/*
 * Each button plays a click, then closes this popup by its object name, which ClosePopup must find
 * among the open popups. Send first calls BMCommon.Share.SendFeedback and then saves the flag.
 * Close leaves the flag unset, and escape closes without a sound.
 */
using UnityEngine;
using PriveLio;
using Data;

/// <summary>
/// Offers to mail feedback; sending marks SentFeedbackByRatePopup, so the rate prompt stops.
/// </summary>
public class SendFeedbackPopupHandler : MonoBehaviour, IPopupWnd
{
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		BMSoundHelper.Play("popup", false);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickSend(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		BMCommon.Share.SendFeedback();
		DataContainer<Root>.Data.gameData.record.SentFeedbackByRatePopup = true;
		DataContainer<Root>.Data.gameData.record.SaveContext();
		Scene.ClosePopup("SendFeedbackPopup");
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("SendFeedbackPopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("SendFeedbackPopup");
	}
}
