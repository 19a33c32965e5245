using System;
using UnityEngine;

/// <summary>
/// Offers a wooden chest for an empty slot in return for watching a video ad; onGot runs once the
/// ad has played, then the popup closes.
/// </summary>
public class FreeChestPopup : GameCtrlBase
{
    private Action onGot;

    public static GameObject OpenFreeChestPopup(Action onGot)
    {
        GameAudioManager.PlayBGM("ui_click");
        GameObject popup = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/FreeChestPopup"));
        popup.name = "FreeChestPopup";
        FreeChestPopup ctrl = popup.GetComponent<FreeChestPopup>();
        ctrl.onGot = onGot;
        ctrl.Init();
        return popup;
    }

    protected override void Init()
    {
        StChest stChest = LocalDataService.GetStChestById(1);
        this["name"].Set(stChest.name);
        this["icon"].Set("chest" + stChest.id);
        base.Init();
    }

    public void WatchAD()
    {
        GameAudioManager.PlayBGM("ui_click");
        ADManager.PlayVideoAd(() =>
        {
            onGot();
            if (this)
            {
                Close();
            }
        });
    }
}
