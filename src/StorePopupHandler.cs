using System;
using Data;
using PriveLio;
using UnityEngine;

/// <summary>
/// The coin store: coin packs bought through the store (coins come only for a paid purchase), and
/// the like entry, which pays its reward once.
/// </summary>
public class StorePopupHandler : MonoBehaviour, IPopupWnd
{
	static readonly string[] PRODUCT_ID = { "coin_100", "coin_550", "coin_1200" };
	static readonly int[] COIN = { 100, 550, 1200 };

	public tk2dTextMesh coinText;
	public tk2dTextMesh packsText;
	public BankItem likeItem;

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		string packs = string.Empty;
		for (int i = 0; i < PRODUCT_ID.Length; i++)
			packs += string.Format("{0}: {1} coins\n", PRODUCT_ID[i], COIN[i]);
		packsText.text = packs.TrimEnd();
		likeItem.UpdateItem();
		UpdateCoin();
		BMSoundHelper.Play("popup", false);
	}

	public void OnLeavePopup()
	{
		BMSoundHelper.Play("popdown", false);
	}

	/// <summary>
	/// A press on the pack button named by its product id.
	/// </summary>
	void OnClickBuy(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		int i = Array.IndexOf(PRODUCT_ID, item.name);
		if (i < 0)
			return;
		Store.Purchase(PRODUCT_ID[i], (bool paid) =>
		{
			if (paid)
			{
				Wallet.Gain("coin", COIN[i], "store");
				Wallet.Save();
			}
			UpdateCoin();
		});
	}

	void OnClickLike(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		if (!likeItem.IsActive)
			return;
		DataContainer<Root>.Data.gameData.record.Liked = true;
		DataContainer<Root>.Data.gameData.SaveContext();
		Wallet.Gain(likeItem.ItemKey, likeItem.RewardCount, "like");
		Wallet.Save();
		likeItem.UpdateItem();
		UpdateCoin();
	}

	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click", false);
		Scene.ClosePopup("StorePopup");
	}

	void OnEscape()
	{
		Scene.ClosePopup("StorePopup");
	}

	void UpdateCoin()
	{
		coinText.text = string.Format("{0:#,###0}", Wallet.GetItemCount("coin"));
	}
}
