/*
 * Shows the VIP offer popup, and unlike the other factories here this one does not call Init.
 * Purchase asks for product 11. On success it saves the vip flag and shows one item of id 27, and
 * after that popup it runs OnUpgrade if one was given and closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipPopup : GameCtrlBase
{
	private System.Action OnUpgrade;

	public static void ShowVipPopup(System.Action OnUpgrade)
	{
		GameObject obj = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/VipPopup"));
		obj.name = "VipPopup";
		VipPopup uiCtrl = obj.GetComponent<VipPopup>();
		uiCtrl.OnUpgrade = OnUpgrade;
	}

	public void Purchase()
	{
		PurchaseManager.SharedInstance.Purchase(11, () =>
		{
			UIManager.playerInfo.vip = true;
			LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
			GainRewardPopup.OpenGainRewardPopup(new Dictionary<int, int>() { { 27, 1 }},
			() => {
				if (OnUpgrade != null)
				{
                    OnUpgrade();
				}
				Close();
			});
		}, null);
	}
}
