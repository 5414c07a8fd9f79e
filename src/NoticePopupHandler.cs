/*
 * Shows a notice from three strings and closes it on OK or escape, playing sounds when it opens,
 * closes and on the click.
 */
using UnityEngine;
using PriveLio;

/// <summary>
/// A plain notice; param is { title, message, button label }.
/// </summary>
public class NoticePopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh title;
	public tk2dTextMesh message;
	public tk2dTextMesh buttonLabel;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		// A param that is not a string array throws here, and fewer than three entries throw on
		// the reads below.
		var texts = (string[])param;

		BMSoundHelper.Play("popup", false);
		title.text = texts[0];
		message.text = texts[1];
		buttonLabel.text = texts[2];
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickOk(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("NoticePopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("NoticePopup");
	}
}
