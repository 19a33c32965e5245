/*
 * Offers a fixed item bundle as purchase 5. On success it shows ChestReward in GainRewardPopup and
 * forwards onPurchase from that popup's callback, then closes itself without running onClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPackagePopup : GameCtrlBase
{
	private System.Action onPurchase;

	private Dictionary<int, int> ChestReward = new Dictionary<int, int>()
    {
        { 37, 9},
        { 38, 9},
        { 39, 9},
        { 40, 5000},
        { 41, 99},
        { 42, 300}
    };

	public static GameObject OpenItemPackagePopup (string warning, System.Action onPurchase, System.Action onClose)
	{
		GameObject popup = NGUITools.AddChild (UIManager.popupRoot, Resources.Load<GameObject> ("UIPrefabs/MainMenu/ItemPackagePopup"));
		popup.name = "ItemPackagePopup";
		ItemPackagePopup popupScript = popup.GetComponent<ItemPackagePopup> ();
		popupScript ["warning"].Set (warning);
		popupScript.onPurchase = onPurchase;
        popupScript.onClose = onClose;
        return popup;
	}

	public void Purchase ()
	{
		PurchaseManager.SharedInstance.Purchase (5, () => {
			GainRewardPopup.OpenGainRewardPopup (ChestReward, () => {
                // The callback is optional; a null value skips it.
                if ((object)onPurchase != null)
                {
                    onPurchase ();
                }
            });
            // Cleared before Close so that a completed purchase leaves no close callback on this
            // popup.
            onClose = null;
            Close();
		}, null);
	}
}
