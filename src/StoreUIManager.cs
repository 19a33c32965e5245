/*
 * Store panel with three tabs (money, material, weapon), each a grid of StoreItems for purchase
 * ids 4-9, 10-17 and 18-26. Init builds all three grids, then selects a tab. Switching moves the
 * old panel off screen to y 5000, puts the new one at y 176 and enlarges its title. At guide step
 * 29 the guide panel for step 30 opens.
 */
using UnityEngine;

public class StoreUIManager : GameCtrlBase
{
    /// <summary>
    /// Empty until the first switch, so nothing is moved off screen the first time.
    /// </summary>
    string curPanel = string.Empty;
    string[] subPanels = new string[] { "money", "material", "weapon" };
    int curPanelIndex;
    /// <summary>
    /// When true, Init opens tab 2 (material) instead of tab 1.
    /// </summary>
    bool openMaterial = false;

    public static GameObject OpenStoreUI(GameObject parent, System.Action _onClose)
    {
        GameObject GO = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Store/StorePanel"));
        GO.name = "StorePanel";
        StoreUIManager storeUIManager = GO.GetComponent<StoreUIManager>();
        storeUIManager.onClose = _onClose;
        storeUIManager.Init();
        return GO;
    }


    protected override void Init()
    {
        ShowMoneyPanel();
        ShowMaterialPanel();
        ShowWeaponPanel();
        if (openMaterial)
        {
            SelectSubPanel("2");
        }
        else
        {
            SelectSubPanel("1");
        }
        if(UIManager.playerInfo.uiguidestep == 29)
        {
            UIGuideManager.OpenGuidePanel(UIManager.uiRoot, 30, null, null);
        }
        base.Init();
    }

    public void SelectSubPanel(string index)
    {
        // Shrinks the previous tab's title back to 45 before the index changes. curPanelIndex
        // starts at 0, so the first call resets tab 1.
        this["titlelabel" + (curPanelIndex + 1)].Set(45);
        // index is the one-based tab number from the button.
        curPanelIndex = int.Parse(index) - 1;
        SwitchSubPanel();
    }

    void SwitchSubPanel()
    {
        GameAudioManager.PlayBGM("ui_click");
        if (!string.IsNullOrEmpty(curPanel))
        {
            this[curPanel].Set(new Vector3(-473, 5000, 0));
        }
        curPanel = subPanels[curPanelIndex];
        this["titlelabel" + (curPanelIndex + 1)].Set(55);
        this["titlelabelcolor" + (curPanelIndex + 1)].Set(Color.white);
        this[curPanel].Set(new Vector3(-473, 176, 0));
        // The highlight y is 300 - 150 * index: 300, 150 and 0 for the three tabs.
        this["selectbg"].Set(new Vector3(-740, 300 - curPanelIndex * 150, 0));
        // Init has already built every grid, so these calls return at the child-count check.
        switch (curPanel)
        {
            case "money":
                ShowMoneyPanel();
                break;
            case "material":
                ShowMaterialPanel();
                break;
            case "weapon":
                ShowWeaponPanel();
                break;
        }
    }

    void ShowMoneyPanel()
    {
        // A grid that already has children is left alone, so repeated calls do not add duplicate
        // items.
        if (this["moneyGrid"].target.transform.childCount != 0) return;
        for (int i = 4; i <= 9; i++)
        {
            StoreItem.ShowStoreItem(this["moneyGrid"].target.gameObject, LocalDataService.GetDyPurchaseById(i));
        }
        this["moneyGrid"].Set(true);
    }

    void ShowMaterialPanel()
    {
        if (this["materialGrid"].target.transform.childCount != 0) return;
        for (int i = 10; i <= 17; i++)
        {
            StoreItem.ShowStoreItem(this["materialGrid"].target.gameObject, LocalDataService.GetDyPurchaseById(i));
        }
        this["materialGrid"].Set(true);
    }

    void ShowWeaponPanel()
    {
        if (this["weaponGrid"].target.transform.childCount != 0) return;
        for (int i = 18; i <= 26; i++)
        {
            StoreItem.ShowStoreItem(this["weaponGrid"].target.gameObject, LocalDataService.GetDyPurchaseById(i));
        }
        this["weaponGrid"].Set(true);
    }
}
