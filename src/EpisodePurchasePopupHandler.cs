/*
 * Opened with the episode as its param, it sets the episode's star requirement beside the player's
 * star total; the buy button passes the store's paid flag straight to ClosePopup as the result,
 * while close and escape both close with false.
 */
using UnityEngine;
using PriveLio;
using Data;

/// <summary>
/// Offers an episode whose star requirement is not met; closes with true only when it was bought.
/// </summary>
public class EpisodePurchasePopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh message;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		var episode = (Episode)param;

		BMSoundHelper.Play("popup", false);
		message.text = string.Format("Collect {0} stars to open the next episode.\nYou have {1}.",
			episode.requireStarCount, DataContainer<Root>.Data.TotalStarCount);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickBuy(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		// The popup stays open until the store calls back with the outcome.
		Store.Purchase("episode", (bool paid) => Scene.ClosePopup("EpisodePurchasePopup", paid));
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("EpisodePurchasePopup", false);
	}

	void OnEscape()
	{
		Scene.ClosePopup("EpisodePurchasePopup", false);
	}
}
