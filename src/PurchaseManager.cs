using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands real-money purchases to the billing SDK. A product is 6 + StPurchase.id for the store's
/// "rmb" items, priced by that row, or one of the popups' products in Prices. On a paid answer the
/// price is added to PlayerInfo.chargemoney and saved, then onPaid runs; otherwise onFailed.
/// </summary>
public class PurchaseManager : Singleton<PurchaseManager>
{
    /// <summary>
    /// The popups' products and their prices in yuan: 4 GiftPackagePopup, 5 ItemPackagePopup,
    /// 6 CharacterUnlockPopup, 7 LevelMaxPopup, 8 GiftPopup's sp offer, 11 VipPopup, 12 GiftPopup's
    /// hero offer. 10 to 12 are also 6 + the store's diamond items 4 to 6, which never come here.
    /// </summary>
    public static readonly Dictionary<int, int> Prices = new Dictionary<int, int>
    {
        { 4, 30 }, { 5, 12 }, { 6, 30 }, { 7, 6 }, { 8, 6 }, { 11, 30 }, { 12, 12 }
    };

    public static PurchaseManager SharedInstance
    {
        get { return ShareInstance; }
    }

    public void Purchase(int product, Action onPaid, Action onFailed = null)
    {
        int price = PriceOf(product);
        if (price <= 0)
        {
            Debug.LogError("No price for product " + product);
            if (onFailed != null)
            {
                onFailed();
            }
            return;
        }
        BillingSDK.Pay(product, paid =>
        {
            if (!paid)
            {
                if (onFailed != null)
                {
                    onFailed();
                }
                return;
            }
            UIManager.playerInfo.chargemoney += price;
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
            if (onPaid != null)
            {
                onPaid();
            }
        });
    }

    /// <summary>
    /// The price in yuan; 0 for a product that is not sold for money.
    /// </summary>
    public static int PriceOf(int product)
    {
        int price;
        if (Prices.TryGetValue(product, out price))
        {
            return price;
        }
        StPurchase stPurchase = LocalDataService.GetDyPurchaseById(product - 6);
        if (stPurchase != null && stPurchase.type == "rmb" && int.TryParse(stPurchase.price, out price))
        {
            return price;
        }
        return 0;
    }
}
