using UnityEngine;
using PriveLio;
using Data;

/// <summary>
/// Asks for a store rating; rating marks the game data as Rated, so the prompt stops.
/// </summary>
public class RatePopupHandler : MonoBehaviour, IPopupWnd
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
		DataContainer<Root>.Data.gameData.record.Rated = true;
		DataContainer<Root>.Data.gameData.record.SaveContext();
		Scene.ClosePopup("RatePopup");
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("RatePopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("RatePopup");
	}
}
