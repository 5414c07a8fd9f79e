using UnityEngine;
using PriveLio;

/// <summary>
/// Asks whether the player likes the game: closes with true to rate it, false to send feedback.
/// </summary>
public class RateSelectionPopupHandler : MonoBehaviour, IPopupWnd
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

	void OnClickRate(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("RateSelectionPopup", true);
	}

	void OnClickFeedback(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("RateSelectionPopup", false);
	}

	void OnEscape()
	{
		Scene.ClosePopup("RateSelectionPopup", false);
	}
}
