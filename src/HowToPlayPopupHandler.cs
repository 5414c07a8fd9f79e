/*
 * Shows the fixed rules text each time the popup opens, with popup sounds on open and close. The
 * close button and the escape handler both close the popup by the name HowToPlayPopup.
 */
using PriveLio;
using UnityEngine;

/// <summary>
/// The rules of play, opened from the in-play settings.
/// </summary>
public class HowToPlayPopupHandler : MonoBehaviour, IPopupWnd
{
	const string RULES = "Swap two fruits next to each other to line up 3 or more of a kind.\nLine up 4 or 5, or make an L or T, for a special fruit.\nReach the goals before the moves run out!";

	public tk2dTextMesh rulesText;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		rulesText.text = RULES;
		BMSoundHelper.Play("popup", false);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("HowToPlayPopup");
	}

	void OnEscape()
	{
		// Closes the same way as the button, but without the click sound.
		Scene.ClosePopup("HowToPlayPopup");
	}
}
