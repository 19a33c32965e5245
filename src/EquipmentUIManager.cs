/*
 * Runs the equipment screen. OpenEquipmentPanel loads the panel under a parent, stores the close
 * callback and calls Init, which records the static instance and fills every label. The four
 * equipment levels live in separate PlayerInfo fields, reached by id 1 to 4 through GetLevel and
 * SetLevel. Upgrade checks and spends cards and coin, saves, recomputes every stored hero's stats,
 * then redraws the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment screen: the four equipment (StEquipment) at their levels (PlayerInfo.equipment1lv
/// to 4lv) with the material cards (DyMaterial) and coin the next level costs, as the main menu's
/// reminder counts them, and the current hero's stats. An upgrade recomputes every hero's stats.
/// </summary>
public class EquipmentUIManager : GameCtrlBase
{
    public static EquipmentUIManager instance;

    public static GameObject OpenEquipmentPanel(GameObject parent, Action onClose)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/EquipmentPanel"));
        panel.name = "EquipmentPanel";
        EquipmentUIManager ctrl = panel.GetComponent<EquipmentUIManager>();
        ctrl.onClose = onClose;
        ctrl.Init();
        return panel;
    }

    protected override void Init()
    {
        // The static instance points at the most recently opened panel.
        instance = this;
        UpdateUI();
        base.Init();
    }

    private static int GetLevel(int id)
    {
        int[] levels = { UIManager.playerInfo.equipment1lv, UIManager.playerInfo.equipment2lv, UIManager.playerInfo.equipment3lv, UIManager.playerInfo.equipment4lv };
        // Maps id 1 to 4 onto the four level fields; id must be in that range to index this array.
        return levels[id - 1];
    }

    private static void SetLevel(int id, int level)
    {
        // Ids other than 1 to 4 match no case and change nothing.
        switch (id)
        {
            case 1: UIManager.playerInfo.equipment1lv = level; break;
            case 2: UIManager.playerInfo.equipment2lv = level; break;
            case 3: UIManager.playerInfo.equipment3lv = level; break;
            case 4: UIManager.playerInfo.equipment4lv = level; break;
        }
    }

    private void UpdateUI()
    {
        // Costs are shown for level + 1, the level the next upgrade reaches; for example, level 3
        // with property 5 shows "+15" and the card and coin cost of level 4.
        for (int id = 1; id <= 4; id++)
        {
            StEquipment stEquipment = LocalDataService.GetStEquipmentById(id);
            int level = GetLevel(id);
            this["equipment" + id + "name"].Set(stEquipment.name);
            this["equipment" + id + "lv"].Set("LV." + level);
            this["equipment" + id + "property"].Set(stEquipment.propertyType + "+" + level * stEquipment.property);
            this["equipment" + id + "card"].Set(LocalDataService.GetDyMaterialByStId(id).num + "/" + MyTools.CalcLevelUpCard(level + 1));
            this["equipment" + id + "price"].Set(MyTools.CalcLevelUpCoin(level + 1));
        }
        // Stats come from the saved DyRole of the current hero, which Upgrade recomputes before it
        // redraws.
        DyRole dyRole = LocalDataService.GetDyRoleByStId(UIManager.playerInfo.characterid);
        this["hp"].Set(dyRole.hp);
        this["def"].Set(dyRole.def);
        this["evd"].Set(dyRole.evd);
        this["cri"].Set(dyRole.cri);
        this["fightpoint"].Set(dyRole.fightpoint);
    }

    /// <summary>
    /// Upgrades equipment "1" to "4", spending its material cards and coin; a shortfall of either
    /// changes nothing.
    /// </summary>
    public void Upgrade(string index)
    {
        GameAudioManager.PlayBGM("ui_click");
        int id = int.Parse(index);
        int level = GetLevel(id);
        DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(id);
        // Both checks come before any change, so a shortfall of either leaves cards, coin and
        // level as they were.
        if (dyMaterial.num < MyTools.CalcLevelUpCard(level + 1))
        {
            MessageBoxCtrl.ShowUp("材料不足!", null);
            return;
        }
        if (UIManager.playerInfo.coin < MyTools.CalcLevelUpCoin(level + 1))
        {
            MessageBoxCtrl.ShowUp("金币不足!", null);
            return;
        }
        // The cards are saved through DyMaterial first; the coin and the new level are then saved
        // together in PlayerInfo.
        dyMaterial.num -= MyTools.CalcLevelUpCard(level + 1);
        LocalDataService.UpdateDyMaterial(dyMaterial);
        UIManager.playerInfo.coin -= MyTools.CalcLevelUpCoin(level + 1);
        SetLevel(id, level + 1);
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        // The shared panel is refreshed only while one exists, so its coin display matches the new
        // total.
        if (UIManager.currentCommonPanel)
        {
            UIManager.currentCommonPanel.UpdateUI();
        }
        // Each hero's stats are recomputed from PlayerInfo, which now holds the new level, so
        // every hero gains the bonus, not only the current one.
        foreach (DyRole dyRole in LocalDataService.GetAllDyRoles())
        {
            MyTools.CalcRoleProperty(dyRole, UIManager.playerInfo);
            LocalDataService.UpdateDyRole(dyRole);
        }
        UpdateUI();
    }
}
