/*
 * Opens a popup that offers a free item in exchange for watching an ad. The index picks the item,
 * offset by 36 into the card sprites and reward names. Tapping the button either grants the item
 * at once for VIP players or plays an interstitial ad.
 */
using System;
using UnityEngine;
using sw.json;

/// <summary>
/// UIFREEITEMPOPUP cat:popup
/// 游戏中看广告获取的物品介绍截面
/// </summary>
public class FreeItemPopup : GameCtrlBase
{
    /// <summary>
    /// 显示框
    /// </summary>
    /// <param name="index">物品序号</param>
    /// <param name="onGain">获得物品回调</param>
    /// <param name="onClose">关闭回调</param>
    public static void OpenFreeItemPopup(int index, Action onGain, Action onClose)
    {
        string prefabPath = "UIPrefabs/MainGame/FreeItemPopup";
        GameObject obj = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>(prefabPath));
        obj.name = "FreeItemPopup";
        FreeItemPopup ctrl = obj.GetComponent<FreeItemPopup>();
        ctrl.index = index;
        ctrl.onGain = onGain;
        ctrl.onClose = onClose;
        ctrl.Init();
    }

    private int index;
    private Action onGain;

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    private void InitUI()
    {
        // Example: index 2 shows sprite "card38" and the name at rewardNames[38].
        this ["icon"].Set("card" + (36 + index));
        this ["info"].Set("看广告 立即获得" + UIManager.rewardNames[36 + index] + "!!");
    }

    public void PlayInterstitialAd()
    {
        if (UIManager.playerInfo.vip)
        {
            if (onGain != null)
            {
                onGain();
                Close();
            }
            return;
        }

        // The first callback grants the item and closes the popup; the second only closes it. If
        // onGain is null, neither the VIP path nor the first callback closes the popup.
        ADManager.PlayInterstitialAd(
            delegate()
            {
                if (onGain != null)
                {
                    onGain();
                    Close();
                }
            },
            delegate()
            {
                Close();
            }
        );
    }
}
