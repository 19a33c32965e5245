/*
 * Grants rewards and shows them. OpenGainRewardPopup loads the popup, stores the close callback,
 * calls Grant to add every reward to the saved data, then calls Show to list them. Grant is public
 * and static, so rewards can also be granted without the popup. The reward id picks what changes,
 * and the count says by how much.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the rewards won and grants them by id, saving them: 1-4 equipment material cards, 5-12
/// hero cards for heroes 1-8, 21-28 the heroes themselves, 37-39 items 1-3, 40 coin, 41 diamond,
/// 42 sp.
/// </summary>
public class GainRewardPopup : GameCtrlBase
{
    public static GameObject OpenGainRewardPopup(Dictionary<int, int> rewards, Action onClose = null)
    {
        GameObject popup = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/Common/GainRewardPopup"));
        popup.name = "GainRewardPopup";
        GainRewardPopup ctrl = popup.GetComponent<GainRewardPopup>();
        ctrl.onClose = onClose;
        // Rewards are saved before the list is built, so they are kept even if the popup is closed
        // at once.
        Grant(rewards);
        ctrl.Show(rewards);
        return popup;
    }

    private void Show(Dictionary<int, int> rewards)
    {
        // Each reward adds one item under the grid with its icon, its name from
        // UIManager.rewardNames and its count; for example, id 40 with 500 shows "x500".
        Transform grid = this["grid"].target.transform;
        GameObject itemPrefab = Resources.Load<GameObject>("UIPrefabs/Common/RewardItem");
        foreach (KeyValuePair<int, int> reward in rewards)
        {
            GameObject item = NGUITools.AddChild(grid.gameObject, itemPrefab);
            item.transform.Find("icon").GetComponent<UISprite>().spriteName = RewardIcon(reward.Key);
            item.transform.Find("name").GetComponent<UILabel>().text = UIManager.rewardNames[reward.Key];
            item.transform.Find("count").GetComponent<UILabel>().text = "x" + reward.Value;
        }
        // Passing true makes the grid element reposition the new children.
        this["grid"].Set(true);
        GameAudioManager.PlayBGM("ui_reward");
    }

    private static string RewardIcon(int id)
    {
        // Ids up to 28 use card sprites and the others use loot sprites: 7 gives "card7", and 40
        // gives "loot40".
        return id <= 28 ? "card" + id : "loot" + id;
    }

    public static void Grant(Dictionary<int, int> rewards)
    {
        PlayerInfo playerInfo = UIManager.playerInfo;
        foreach (KeyValuePair<int, int> reward in rewards)
        {
            int id = reward.Key;
            int count = reward.Value;
            if (id >= 1 && id <= 4)
            {
                DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(id);
                dyMaterial.num += count;
                LocalDataService.UpdateDyMaterial(dyMaterial);
            }
            else if (id >= 5 && id <= 12)
            {
                // Hero card ids are offset by 4, so id 9 adds count cards to hero 5.
                DyRole dyRole = LocalDataService.GetDyRoleByStId(id - 4);
                dyRole.card += count;
                LocalDataService.UpdateDyRole(dyRole);
            }
            else if (id >= 21 && id <= 28)
            {
                // Hero ids are offset by 20 and only unlock the hero; count is ignored, so 23
                // unlocks hero 3 whatever its count.
                DyRole dyRole = LocalDataService.GetDyRoleByStId(id - 20);
                dyRole.unlock = true;
                LocalDataService.UpdateDyRole(dyRole);
            }
            else if (id == 37)
            {
                // Items, coin, diamond and sp go into PlayerInfo, which is saved once after the
                // loop.
                playerInfo.item1 += count;
            }
            else if (id == 38)
            {
                playerInfo.item2 += count;
            }
            else if (id == 39)
            {
                playerInfo.item3 += count;
            }
            else if (id == 40)
            {
                playerInfo.coin += count;
            }
            else if (id == 41)
            {
                playerInfo.diamond += count;
            }
            else if (id == 42)
            {
                playerInfo.sp += count;
            }
            else
            {
                // Ids in no range, such as 13 to 20 or 29 to 36, only log a warning.
                Debug.LogWarning("Reward id " + id + " grants nothing");
            }
        }
        LocalDataService.UpdatePlayerInfo(playerInfo);
        if (UIManager.currentCommonPanel)
        {
            UIManager.currentCommonPanel.UpdateUI();
        }
    }

    public void ClosePopup()
    {
        GameAudioManager.PlayBGM("ui_click");
        Close();
    }
}
