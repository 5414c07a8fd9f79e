using UnityEngine;
using PriveLio;

/// <summary>
/// Tells a returning player about the new version.
/// </summary>
public class UpdatePopupHandler : MonoBehaviour, IPopupWnd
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

	void OnClickOk(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("UpdatePopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("UpdatePopup");
	}
}
