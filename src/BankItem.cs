/*
 * Shows or hides a bank entry from saved game data: IsActive is true only for a LIKE entry whose
 * record is not yet marked liked, every other type gives false, and UpdateItem applies the result
 * to the GameObject.
 */
using UnityEngine;
using Data;


public class BankItem : MonoBehaviour, IBankItem
{
    public BANK_ITEM_TYPE bankItemType;
    public string itemKey;
    public int rewardCount = 0;

    public bool IsActive
    {
        get
        {
            switch (bankItemType)
            {
                case BANK_ITEM_TYPE.LIKE:
                    if (DataContainer<Data.Root>.Data.gameData.record.Liked)
                        return false;
                    return true;
            }
            return false;
        }
    }
    public string ItemKey { get { return itemKey; } }
    public int RewardCount { get { return rewardCount; } }
    public Transform TF { get { return transform; } }

    public void UpdateItem()
    {
        this.gameObject.SetActive(IsActive);
    }
}
