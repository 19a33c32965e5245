using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The heroes screen: one hero at a time, from the current character, with its saved level and
/// stats (DyRole) and its two skills (StRole); ChangeRole steps through the eight.
/// </summary>
public class CharacterUIManager : GameCtrlBase
{
    private List<StRole> stRoleList;

    private List<DyRole> dyRoleList;

    private int index;

    public static GameObject OpenCharacterPanel(GameObject parent, Action onClose)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/CharacterPanel"));
        panel.name = "CharacterPanel";
        CharacterUIManager ctrl = panel.GetComponent<CharacterUIManager>();
        ctrl.onClose = onClose;
        ctrl.Init();
        return panel;
    }

    protected override void Init()
    {
        stRoleList = LocalDataService.GetAllStRoles();
        dyRoleList = LocalDataService.GetAllDyRoles();
        index = UIManager.playerInfo.characterid - 1;
        UpdateUI();
        base.Init();
    }

    private void UpdateUI()
    {
        StRole stRole = stRoleList[index];
        DyRole dyRole = dyRoleList[index];
        this["roleicon"].Set("card" + (stRole.id + 20));
        this["name"].Set(stRole.name);
        this["lock"].target.gameObject.SetActive(!dyRole.unlock);
        this["lv"].Set("LV." + dyRole.level);
        this["fightpoint"].Set(dyRole.fightpoint);
        this["hp"].Set(dyRole.hp);
        this["atk"].Set(dyRole.atk);
        this["def"].Set(dyRole.def);
        this["evd"].Set(dyRole.evd);
        this["cri"].Set(dyRole.cri);
        this["skill1"].Set(stRole.skill1);
        this["skilldescription1"].Set(stRole.skilldescription1);
        this["skill2"].Set(stRole.skill2);
        this["skilldescription2"].Set(stRole.skilldescription2);
    }

    /// <summary>
    /// Steps by the signed delta ("1" or "-1"), wrapping within the eight heroes.
    /// </summary>
    public void ChangeRole(string delta)
    {
        GameAudioManager.PlayBGM("ui_click");
        index = ((index + int.Parse(delta)) % stRoleList.Count + stRoleList.Count) % stRoleList.Count;
        UpdateUI();
    }
}
