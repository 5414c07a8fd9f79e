/*
 * Drives one booster slot, reading its unlock flag from the saved record and its stock from the
 * wallet. UpdateBooster runs on enable and after a purchase. With stock, it shows the count and
 * lets the toggle work. With none, it shows the empty badge and sends taps to OnClickButton, which
 * opens the buy popup. FixedUpdateBooster is a public variant that, when stock exists, forces the
 * toggle on and blocks further taps, and OnDisable drops the tap handler.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Analytics;
using Holoville.HOTween;
using PriveLio.RefactorItems;
using Data;


public class BoosterItem : MonoBehaviour
{
    public BOOSTER_ITEM_TYPE type;

    public GameObject locked;
    public GameObject button;
    public tk2dTextMesh countText;
    public GameObject empty;
    public GameObject number;

    void OnEnable()
    {
        UpdateBooster();
    }

    void OnDisable()
    {
        button.GetComponent<tk2dUIItem>().OnDownUIItem -= OnClickButton;
    }

    /// <summary>
    /// This handler is only subscribed while stock is zero. It maps the slot type to the matching
    /// purchase type; buyType starts as MOVE, so any unlisted type buys moves. On a BUY result the
    /// slot refreshes and the toggle is switched on, selecting the newly bought booster.
    /// </summary>
    private void OnClickButton(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);

        BUY_ITEM_TYPE buyType = BUY_ITEM_TYPE.MOVE;

        switch (type)
        {
            case BOOSTER_ITEM_TYPE.BOMB:
                buyType = BUY_ITEM_TYPE.BOMB;
                break;

            case BOOSTER_ITEM_TYPE.RAINBOW:
                buyType = BUY_ITEM_TYPE.RAINBOW;
                break;

            case BOOSTER_ITEM_TYPE.MOVE:
                buyType = BUY_ITEM_TYPE.MOVE;
                break;
        }

        Scene.ShowPopup("BuyPopup", buyType, (object param) =>
        {
            BUY_RESULT buyResult = (BUY_RESULT)param;
            if (buyResult == BUY_RESULT.BUY)
            {
                UpdateBooster();
                button.GetComponent<tk2dUIToggleButton>().IsOn = true;
            }
        });
    }

    private void UpdateBooster()
    {
        bool isOpened = false;
        int itemCount = 0;

        // Re-enables taps, since FixedUpdateBooster may have turned this collider off.
        button.GetComponent<BoxCollider>().enabled = true;

        switch (type)
        {
            case BOOSTER_ITEM_TYPE.BOMB:
                isOpened = DataContainer<Data.Root>.Data.gameData.record.BombUnlocked;
                itemCount = Wallet.GetItemCount("bomb");
                break;

            case BOOSTER_ITEM_TYPE.RAINBOW:
                isOpened = DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked;
                itemCount = Wallet.GetItemCount("rainbow");
                break;

            case BOOSTER_ITEM_TYPE.MOVE:
                isOpened = DataContainer<Data.Root>.Data.gameData.record.MoveUnlocked;
                itemCount = Wallet.GetItemCount("move");
                break;
        }

        // With stock, the toggle is live and the buy handler is removed. At zero, the toggle is
        // disabled and a tap opens the buy popup instead. Example: a wallet holding 2 bombs shows
        // the number "2" with the empty badge hidden.
        if (itemCount > 0)
        {
            button.GetComponent<tk2dUIToggleButton>().enabled = true;
            button.GetComponent<tk2dUIItem>().OnDownUIItem -= OnClickButton;
            number.SetActive(true);
            empty.SetActive(false);
            countText.text = itemCount.ToString();

            
        }
        else
        {
            button.GetComponent<tk2dUIToggleButton>().enabled = false;
            button.GetComponent<tk2dUIItem>().OnDownUIItem += OnClickButton;

            number.SetActive(false);
            empty.SetActive(true);
        }

        // A locked slot hides the button entirely and shows the lock, whatever the stock.
        button.SetActive(isOpened);
        locked.SetActive(!isOpened);
    }

    public void FixedUpdateBooster()
    {
        bool isOpened = false;
        int itemCount = 0;

        switch (type)
        {
            case BOOSTER_ITEM_TYPE.BOMB:
                isOpened = DataContainer<Data.Root>.Data.gameData.record.BombUnlocked;
                itemCount = Wallet.GetItemCount("bomb");
                break;

            case BOOSTER_ITEM_TYPE.RAINBOW:
                isOpened = DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked;
                itemCount = Wallet.GetItemCount("rainbow");
                break;

            case BOOSTER_ITEM_TYPE.MOVE:
                isOpened = DataContainer<Data.Root>.Data.gameData.record.MoveUnlocked;
                itemCount = Wallet.GetItemCount("move");
                break;
        }

        if (itemCount > 0)
        {
            button.GetComponent<tk2dUIToggleButton>().enabled = true;
           
            // Turning the collider off and forcing the toggle on keeps the booster selected and
            // stops the player from toggling it off; only UpdateBooster turns the collider back
            // on. When stock is zero, this method changes nothing.
            button.GetComponent<BoxCollider>().enabled = false;
            button.GetComponent<tk2dUIItem>().OnDownUIItem -= OnClickButton;
            button.GetComponent<tk2dUIToggleButton>().IsOn = true;
            
            number.SetActive(true);
            empty.SetActive(false);

            countText.text = itemCount.ToString();
        }
    }
}
