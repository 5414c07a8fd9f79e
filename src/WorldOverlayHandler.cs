using UnityEngine;
using PriveLio;
using Holoville.HOTween;

/// <summary>
/// The world map's overlay: coin count, the daily spin button with its badge, the quest badge,
/// and the gold seeds that fly to the coin count.
/// </summary>
public class WorldOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase
{
	public Camera cam;
	public tk2dTextMesh coinText;
	public GameObject goldSeed;
	public GameObject dailySpinNoti;
	public GameObject questNoti;

	public void DoDataExchange()
	{
	}

	public void OnEnterUIOveray(object param)
	{
		goldSeed.SetActive(false);
		UpdateCoin();
		SetDailySpinButton();
		SetQuestNotiIcon();
	}

	public void OnLeaveUIOveray()
	{
		HOTween.Kill(goldSeed.transform);
	}

	/// <summary>
	/// Credits the seeds as coins at once, then flies a seed from the screen point to the coin
	/// count, which shows the new total when it lands.
	/// </summary>
	public void AnimateGoldSeed(Vector3 screenPos, int count)
	{
		Wallet.Gain("coin", count, "goldseed");
		Wallet.Save();

		Vector3 from = cam.ScreenToWorldPoint(screenPos);
		from.z = goldSeed.transform.position.z;
		goldSeed.transform.position = from;
		goldSeed.SetActive(true);
		HOTween.To(goldSeed.transform, 1.5f, new TweenParms()
			.Prop("position", coinText.transform.position)
			.Ease(EaseType.EaseInQuad)
			.OnComplete(() => {
				goldSeed.SetActive(false);
				UpdateCoin();
			}));
	}

	public void SetDailySpinButton()
	{
		dailySpinNoti.SetActive(Director.IsAvailableDailySpin());
		UpdateCoin();
	}

	public void SetQuestNotiIcon()
	{
		questNoti.SetActive(PriveLio.Quest.QuestManager.HasUnclaimed);
		UpdateCoin();
	}

	void UpdateCoin()
	{
		coinText.text = string.Format("{0:#,###0}", Wallet.GetItemCount("coin"));
	}

	void OnClickDailySpin(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ShowPopup("DailySpinPopup");
	}

	void OnClickQuest(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ShowPopup("QuestPopup");
	}
}
