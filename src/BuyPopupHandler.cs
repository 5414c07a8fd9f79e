/*
 * Runs the popup that sells one booster for coins or, in some cases, for watching a video ad.
 * OnEnterPopup stores the item type and fills title, description, icon and price from parallel
 * static arrays indexed by the type's integer value. A coin purchase grants three items and closes
 * with BUY. The reward path grants one item and shows a reward popup, then closes with BUY and
 * tells the play overlay which item was bought. Cancel and escape close with CANCLE.
 */
using UnityEngine;
using Holoville.HOTween;
using PriveLio.Diagnostics;
using BM420.UI;
using TMPro;
using PriveLio.RefactorItems;
using PriveLio;


public class BuyPopupHandler : MonoBehaviour, IPopupWnd
{
    public tk2dSprite itemIcon;
    public TextMeshPro description;
    public TextMeshPro title;
    public tk2dTextMesh price;
    public tk2dTextMesh coinText;

    private BUY_ITEM_TYPE type;

    /// <summary>
    /// The four arrays are parallel and indexed by (int)BUY_ITEM_TYPE, so each needs an entry for
    /// every type used, in the same order. Index 0 pairs item_extra-moves, Extra Moves, its
    /// description and a price of 50.
    /// </summary>
    private static readonly string[] ITEM_SPRITE_NAME = { "item_extra-moves", "bomb_rainbow", "rainbow", "item_magic-hammer", "item_switcher", "item_row-blaster", "item_column-blaster"  , "item_starfruit-wand" };
    private static readonly string[] TITLE = { "Extra Moves", "Fruit Jelly", "Starfruit", "Magic Hammer", "Switcher", "Row Blaster", "Column Blaster", "Starfruit Wand" };
    private static readonly string[] DESCRIPTION = { "Add extra 5 moves.", "It clears the surrounding\n3x3.", "It removes all of that\nsame fruits.", "It removes a fruit or\na blocker.", "This item can switch\nany two fruits!", "It clears all in the same line\nhorizontally.", "It clears all in the same line\nvertically.", "It clears all in the same colors." };
    private static readonly int[] ITEM_PRICE = { 50, 70, 100, 80, 180, 160, 120, 200  };
    public static bool IsSceduled = false;

    public GameObject BuyBtn_Only;
    public GameObject BuyBtn_Reward;

    void Awake ()
    {
        Director.InspectPublicField(this);
    }

    public void DoDataExchange()
    {
        
    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param is BUY_ITEM_TYPE, "BuyPopupHandler.OnEnterPopup : Param is wrong.");
        type = (BUY_ITEM_TYPE)param;

        // The reward-ad button appears only when the ad check passes and the type is none of BOMB,
        // RAINBOW or MOVE but matches RewardAd.playItemType and is not NONE; every other case
        // shows the plain buy button.
        if (RewardAd.IsAdInterstitialReward("BuyPopup", VIDEO_REWARD_TYPE.PLAY))
        {
            if (type == BUY_ITEM_TYPE.BOMB || type == BUY_ITEM_TYPE.RAINBOW || type == BUY_ITEM_TYPE.MOVE)
            {
                BuyBtn_Only.SetActive(true);
                BuyBtn_Reward.SetActive(false);
            }
            else if (type != BUY_ITEM_TYPE.NONE && type == RewardAd.playItemType)
            {
                BuyBtn_Only.SetActive(false);
                BuyBtn_Reward.SetActive(true);
            }
            else
            {
                BuyBtn_Only.SetActive(true);
                BuyBtn_Reward.SetActive(false);
            }
        }
        else
        {
            BuyBtn_Only.SetActive(true);
            BuyBtn_Reward.SetActive(false);
        }

        title.text = TITLE[(int)type];

        description.text = DESCRIPTION[(int)type];
        itemIcon.spriteName = ITEM_SPRITE_NAME[(int)type];
        price.text = ITEM_PRICE[(int)type].ToString();

        int itemCount = PriveLio.Wallet.GetItemCount("coin");
        // The format adds thousands separators and keeps a single zero: 12345 shows as 12,345 and
        // 0 as 0.
        coinText.text = string.Format("{0:#,###0}", itemCount);

        BMSoundHelper.Play("popup",false);
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popdown", false);
    }

    private void OnClickClose(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("BuyPopup", BUY_RESULT.CANCLE);

    }

    private void OnClickBuy(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        // Coins equal to the price are enough, and only a shortfall opens the store. Example: 100
        // coins against a price of 100 buys, while 99 opens the store.
        if (PriveLio.Wallet.GetItemCount("coin") < ITEM_PRICE[(int)type])
        {
            ShowStorePopup();
        }
        else
        {
            BuyItem(3, ITEM_PRICE[(int)type]);
        }
    }

    private void OnClickStoreButton(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        ShowStorePopup();
    }

    /// <summary>
    /// Grants itemCount of the item under the lowercased type name and spends the coins. It then
    /// saves the wallet before closing, so the purchase persists. The BUY result drives the
    /// caller's refresh, and the overlay message lets the play screen react to the bought type.
    /// </summary>
    private void BuyItem(int itemCount, int price)
    {
        if (type == BUY_ITEM_TYPE.MOVE)
        {
            PriveLio.Wallet.Gain("move", itemCount, "buy");
        }
        else
        {
            PriveLio.Wallet.Gain(type.ToString().ToLower(), itemCount, "buy");
        }

        PriveLio.Wallet.Use("coin", price);
        PriveLio.Wallet.Save();

        coinText.text = string.Format("{0:#,###0}", PriveLio.Wallet.GetItemCount("coin"));
        Scene.ClosePopup("BuyPopup", BUY_RESULT.BUY);
        Scene.SendMessage<PlayOverlayHandler>("MessageBuyAndSelectChk", type);
    }

    private void ShowStorePopup()
    {
        // On return from the store the coin label is refreshed, since a store purchase may have
        // changed the balance.
        Scene.ShowPopup("StorePopup", null, (object param) =>
        {
            coinText.text = string.Format("{0:#,###0}", PriveLio.Wallet.GetItemCount("coin"));
        });
    }

    private void OnEscape()
    {
        Scene.ClosePopup("BuyPopup", BUY_RESULT.CANCLE);
    }

    private void OnClickReward(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        // Only a successful video grants anything: one item, a saved timestamp for this reward,
        // and playItemType reset to NONE, so the reward button no longer matches until that field
        // is set again.
        RewardAd.ShowVideoAds("BuyPopup", (bool isSuccess) =>
        {
            if (isSuccess == true)
            {
                Scene.ClosePopup("BuyPopup", BUY_RESULT.BUY);

                if (type == BUY_ITEM_TYPE.MOVE)
                {
                    PriveLio.Wallet.Gain("move", 1);
                }
                else
                {
                    PriveLio.Wallet.Gain(type.ToString().ToLower(), 1);
                }                

                PlayerPrefs.SetString("PLAYREWARD_TIME",System.DateTime.Now.ToString());
                PlayerPrefs.Save();

                RewardAd.playItemType = BUY_ITEM_TYPE.NONE;

                RewardItem RI;
                RI = new RewardItem();

                RI.Count = 1;
                RI.Title = "Thank you!";
                RI.Description = "Congrats! Use this booster\nto complete the level!";
                RI.Type = GetItemRewardTypeIdx(type);

                // Closing the reward popup runs NextProcessCallback, which closes this popup with
                // BUY and notifies the overlay just as a coin purchase does.
                Scene.ShowPopup("RewardPopup", RI, NextProcessCallback);                
            }
            else
            {

            }
        });
    }

    void NextProcessCallback(object param)
    {
        Scene.ClosePopup("BuyPopup", BUY_RESULT.BUY);
        Scene.SendMessage<PlayOverlayHandler>("MessageBuyAndSelectChk", type);
    }

    /// <summary>
    /// Translates the purchase type into the reward popup's item type; any type not listed falls
    /// back to MOVE.
    /// </summary>
    REWARD_ITEM_TYPE GetItemRewardTypeIdx(BUY_ITEM_TYPE BuyItem)
    {
        switch (BuyItem)
        {
            case BUY_ITEM_TYPE.MOVE:
                return REWARD_ITEM_TYPE.MOVE;

            case BUY_ITEM_TYPE.BOMB:
                return REWARD_ITEM_TYPE.BOMB;

            case BUY_ITEM_TYPE.RAINBOW:
                return REWARD_ITEM_TYPE.RAINBOW;

            case BUY_ITEM_TYPE.HAMMER:
                return REWARD_ITEM_TYPE.HAMMER;

            case BUY_ITEM_TYPE.SWAP:
                return REWARD_ITEM_TYPE.SWAP;

            case BUY_ITEM_TYPE.HMISSILE:
                return REWARD_ITEM_TYPE.H_MISSILE;

            case BUY_ITEM_TYPE.VMISSILE:
                return REWARD_ITEM_TYPE.V_MISSILE;

            case BUY_ITEM_TYPE.MAGICWAND:
                return REWARD_ITEM_TYPE.MAGIC_WAND;

            default:
                return REWARD_ITEM_TYPE.MOVE;
        }
    }
}
