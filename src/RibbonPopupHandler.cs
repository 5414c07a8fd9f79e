using Holoville.HOTween;
using PriveLio;
using UnityEngine;

/// <summary>
/// The ribbon before play: the level and its goals, shown for a moment. Its closing starts the game.
/// </summary>
public class RibbonPopupHandler : MonoBehaviour, IPopupWnd
{
	const float SHOW_TIME = 2f;

	public tk2dTextMesh levelText;
	public MissionItem missionItem;

	Sequence seq;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		RibbonInfo info = (RibbonInfo)param;
		levelText.text = string.Format("Level {0}", info.level.GlobalIndex);
		missionItem.ArrangeMission(info.level, false);

		seq = new Sequence(new SequenceParms().OnComplete(() => Scene.ClosePopup("RibbonPopup")));
		seq.AppendInterval(SHOW_TIME);
		seq.Play();
	}

	public void OnLeavePopup()
	{
		seq.Kill();
	}
}
