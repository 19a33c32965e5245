/*
 * One store entry. ShowStoreItem builds it from a purchase row and fills the icon, the name, the
 * price and the sub-object named by the purchase type. For "diamond" and "coin", Purchase checks
 * and deducts the balance, saves player info, refreshes the common panel and shows the reward. For
 * "rmb" it hands off to PurchaseManager and shows the reward only from the callback passed to it.
 * Any other type does nothing.
 */
using UnityEngine;


public class StoreItem : GameCtrlBase
{
    StPurchase stPurchase;

    public static GameObject ShowStoreItem(GameObject parent, StPurchase _dyPurchase)
    {
        GameObject GO = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Store/StoreItem"));
        GO.name = "StoreItem";
        StoreItem mainGameUIManager = GO.GetComponent<StoreItem>();
        mainGameUIManager.stPurchase = _dyPurchase;
        mainGameUIManager.Init();
        return GO;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }
    
    void InitUI()
    {
        this["icon"].Set("card" + stPurchase.rewardid);
        // A count of 1 shows the bare reward name; otherwise " xN" is appended, for example "name
        // x5".
        this["name"].Set((stPurchase.count==1?UIManager.rewardNames[stPurchase.rewardid]:UIManager.rewardNames[stPurchase.rewardid]+" x" + stPurchase.count));
        // The tip is shown only for reward ids 21 to 28.
        this["tip"].target.gameObject.SetActive(stPurchase.rewardid >= 21 && stPurchase.rewardid <= 28);
        // The type string doubles as an element key and as the "price_" suffix, so each type needs
        // matching elements in the prefab.
        this[stPurchase.type].target.gameObject.SetActive(true);
        this["price_" + stPurchase.type].Set(stPurchase.price);
    }

    public void Purchase()
    {
        switch (stPurchase.type)
        {
            case "diamond":
                // price is stored as a string and parsed where it is used. The balance is checked,
                // deducted and saved before the reward popup opens.
                if(UIManager.playerInfo.diamond < int.Parse(stPurchase.price))
                {
                    MessageBoxCtrl.ShowUp("钻石不足!");
                    return;
                }
                UIManager.playerInfo.diamond -= int.Parse(stPurchase.price);
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                UIManager.currentCommonPanel.UpdateUI();
                System.Collections.Generic.Dictionary<int, int> rewards = new System.Collections.Generic.Dictionary<int, int>();
                rewards.Add(stPurchase.rewardid, stPurchase.count);
                GainRewardPopup.OpenGainRewardPopup(rewards);
                break;
            case "rmb":
                // The product index passed on is 6 plus the row id.
                PurchaseManager.SharedInstance.Purchase(6 + stPurchase.id, () =>
                {
                    System.Collections.Generic.Dictionary<int, int> rewards2 = new System.Collections.Generic.Dictionary<int, int>();
                    rewards2.Add(stPurchase.rewardid, stPurchase.count);
                    GainRewardPopup.OpenGainRewardPopup(rewards2);
                });
                break;
            case "coin":
                if (UIManager.playerInfo.coin < int.Parse(stPurchase.price))
                {
                    MessageBoxCtrl.ShowUp("金币不足!");
                    return;
                }
                UIManager.playerInfo.coin -= int.Parse(stPurchase.price);
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                UIManager.currentCommonPanel.UpdateUI();
                rewards = new System.Collections.Generic.Dictionary<int, int>();
                rewards.Add(stPurchase.rewardid, stPurchase.count);
                GainRewardPopup.OpenGainRewardPopup(rewards);
                break;
        }
    }
}
