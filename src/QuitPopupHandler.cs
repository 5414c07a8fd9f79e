// The quit popup: confirm quits (the program, unless a caller takes the answer), cancel stays.
using UnityEngine;
using PriveLio;

public class QuitPopupHandler : MonoBehaviour, IPopupWnd
{
	public void DoDataExchange() {}
	public void OnEnterPopup(object param) {}
	public void OnLeavePopup() {}

	void OnClickQuit(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		if( !Scene.ClosePopup("QuitPopup", QUIT_RESULT.QUIT) ) {
			Application.Quit();
		}
	}

	void OnClickCancel(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("QuitPopup", QUIT_RESULT.CANCEL);
	}

	void OnEscape()
	{
		OnClickCancel(null);
	}
}
