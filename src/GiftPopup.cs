/*
 * Shows a gift offer for a given purchase id. After a successful purchase it chooses a fixed
 * reward set and opens GainRewardPopup, and that popup's callback runs OnPurchase and then closes
 * this popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftPopup : GameCtrlBase
{
	private int purchaseId;

	private System.Action OnPurchase;

	public static GameObject ShowGiftPopup (string text, int purchaseId, System.Action OnPurchase)
	{
		GameObject popup = NGUITools.AddChild (UIManager.popupRoot, Resources.Load<GameObject> ("UIPrefabs/MainMenu/GiftPopup"));
		popup.name = "GiftPopup";
		GiftPopup popupScript = popup.GetComponent<GiftPopup> ();
		popupScript ["info"].Set (text);
		popupScript.purchaseId = purchaseId;
		popupScript.OnPurchase = OnPurchase;
		popupScript.Init ();
		return popup;
	}

	public void Purchase ()
	{
		PurchaseManager.SharedInstance.Purchase (purchaseId, () => {
            Dictionary<int, int> reward = new Dictionary<int, int>();
            // Id 12 grants one each of items 22 and 24; any other id grants 150 of item 42.
            if (purchaseId == 12)
            {
                reward = new Dictionary<int, int>()
                {
                    { 22, 1},
                    { 24, 1}
                };
            } else
            {
                reward = new Dictionary<int, int>()
                {
                    { 42, 150}
                };
            }
            // Closing waits for the reward popup's callback, so this popup stays open behind it.
            GainRewardPopup.OpenGainRewardPopup (reward, () => {
                OnPurchase.Invoke();
                Close();
            });
		}, null);
	}
}
