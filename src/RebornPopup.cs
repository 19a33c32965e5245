/*
 * A revive prompt that calls OnReborn either by spending one revive item (item3) or after an ad,
 * which VIP players skip. Close runs tempOnClose as a fallback. Each revive path nulls it before
 * closing, so it fires only when the popup is dismissed without reviving.
 */
using UnityEngine;
using System;

public class RebornPopup : GameCtrlBase
{
    private Action OnReborn;
    private Action tempOnClose;

    public static GameObject ShowRebornPopup(Action _OnReborn, Action _tempOnClose)
    {
        GameObject instance = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainGame/RebornPopup"));
        instance.name = "RebornPopup";
        RebornPopup pp = instance.GetComponent<RebornPopup>();
        pp.OnReborn = _OnReborn;
        pp.tempOnClose = _tempOnClose;
        pp.Init();
        return instance;
    }
    /// <summary>
    /// The count label is set before base.Init runs.
    /// </summary>
    protected override void Init()
    {
        InitUI();
        base.Init();
    }
    private void InitUI()
    {
        // Shows how many revive items remain.
        this["count"].Set("x " + UIManager.playerInfo.item3.ToString());
    }
    public void Reborn()
    {
        if (UIManager.playerInfo.item3 <= 0)
        {
            MessageBoxCtrl.ShowUp("复活道具不足!", null);
            return;
        }
        UIManager.playerInfo.item3--;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        OnReborn();
        tempOnClose = null;
        Close();
    }
    public void RebornByAD()
    {
        if (UIManager.playerInfo.vip)
        {
            OnReborn();
            tempOnClose = null;
            Close();
        }
        else
        {
            ADManager.PlayInterstitialAd(() =>
            {
                OnReborn();
                tempOnClose = null;
                Close();
            }, null);
        }
    }
    public override void Close()
    {
        if (tempOnClose != null)
            tempOnClose();
        base.Close();
    }
}
