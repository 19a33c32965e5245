using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chest slot's popup. A locked chest starts unlocking (its start time is stamped in
/// DyChest.unlocktime) or, while another chest unlocks, opens at once for diamonds; an unlocking
/// chest opens at once for one diamond per started 30 seconds left; a ready chest opens free.
/// Opening draws the chest tier's rewards from UIManager's chest tables and grants them; onAction
/// runs when the action is done, onRewardClosed when the reward popup is closed.
/// </summary>
public class ChestPopup : GameCtrlBase
{
    private StChest stChest;

    private DyChest dyChest;

    private bool anotherIsUnlocking;

    private Action onAction;

    private Action onRewardClosed;

    public static GameObject OpenChestPopup(StChest stChest, DyChest dyChest, bool anotherIsUnlocking, Action onAction, Action onRewardClosed)
    {
        GameAudioManager.PlayBGM("ui_click");
        GameObject popup = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/ChestPopup"));
        popup.name = "ChestPopup";
        ChestPopup ctrl = popup.GetComponent<ChestPopup>();
        ctrl.stChest = stChest;
        ctrl.dyChest = dyChest;
        ctrl.anotherIsUnlocking = anotherIsUnlocking;
        ctrl.onAction = onAction;
        ctrl.onRewardClosed = onRewardClosed;
        ctrl.Init();
        return popup;
    }

    protected override void Init()
    {
        this["name"].Set(stChest.name);
        this["icon"].Set("chest" + stChest.id);
        this["rewardcount"].Set("x" + (UIManager.ChestNormalRewardCount[stChest.id - 1] + UIManager.ChestSpecialRewardCount[stChest.id - 1]));
        this["btn_unlock"].target.gameObject.SetActive(dyChest.state == 0 && !anotherIsUnlocking);
        this["btn_open"].target.gameObject.SetActive(dyChest.state == 1 || (dyChest.state == 0 && anotherIsUnlocking));
        this["btn_gain"].target.gameObject.SetActive(dyChest.state == 2);
        StartCoroutine(ShowTimeYield());
        base.Init();
    }

    /// <summary>
    /// The time left and the instant-open price, once a second.
    /// </summary>
    private IEnumerator ShowTimeYield()
    {
        while (true)
        {
            this["time"].Set(MyTools.ParseSecondsToHHMMSS(LeftSeconds()));
            this["price"].Set(Price());
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// The chest's whole time while locked, what is left of it while unlocking, 0 once ready.
    /// </summary>
    private int LeftSeconds()
    {
        if (dyChest.state == 2)
        {
            return 0;
        }
        if (dyChest.state == 1 && !string.IsNullOrEmpty(dyChest.unlocktime))
        {
            double passed = DateTime.Now.Subtract(Convert.ToDateTime(dyChest.unlocktime)).TotalSeconds;
            return passed >= stChest.time ? 0 : stChest.time - (int)Math.Max(0, passed);
        }
        return stChest.time;
    }

    /// <summary>
    /// One diamond per started 30 seconds left, as the main menu shows it.
    /// </summary>
    private int Price()
    {
        int left = LeftSeconds();
        return left > 0 ? (left - 1) / 30 + 1 : 0;
    }

    /// <summary>
    /// The popup's one button: starts the unlock, or opens the chest (for diamonds while time is
    /// left).
    /// </summary>
    public void Confirm()
    {
        GameAudioManager.PlayBGM("ui_click");
        if (dyChest.state == 0 && !anotherIsUnlocking)
        {
            // The main menu's timer counts from this stamp, also after a restart.
            dyChest.state = 1;
            dyChest.unlocktime = DateTime.Now.ToString();
            LocalDataService.UpdateDyChest(dyChest);
            onAction();
            Close();
            return;
        }
        int price = Price();
        if (UIManager.playerInfo.diamond < price)
        {
            MessageBoxCtrl.ShowUp("钻石不足!", null);
            return;
        }
        UIManager.playerInfo.diamond -= price;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        Dictionary<int, int> rewards = DrawRewards(stChest.id - 1);
        onAction();
        GainRewardPopup.OpenGainRewardPopup(rewards, onRewardClosed);
        Close();
    }

    /// <summary>
    /// The tier's special rewards, then its normal ones, with no key twice. The better tiers
    /// weight their first special entries: 8% the first and 4% the second, and for the third tier
    /// also 2% the third and 1% the fourth, else a uniform pick from the rest.
    /// </summary>
    public static Dictionary<int, int> DrawRewards(int tier)
    {
        Dictionary<int, int> rewards = new Dictionary<int, int>();
        Dictionary<int, int> special = UIManager.ChestSpecialReward[tier];
        int[] weights = tier == 0 ? new int[0] : tier == 1 ? new int[] { 8, 4 } : new int[] { 8, 4, 2, 1 };
        for (int i = 0; i < UIManager.ChestSpecialRewardCount[tier]; i++)
        {
            int n;
            do
            {
                n = PickWeighted(weights, special.Count);
            } while (rewards.ContainsKey(special.GetDictionaryKeyByIndex(n)));
            rewards.Add(special.GetDictionaryKeyByIndex(n), special.GetDictionaryValueByIndex(n));
        }
        Dictionary<int, int> normal = UIManager.ChestNormalReward[tier];
        List<int> pool = new List<int>();
        for (int i = 0; i < normal.Count; i++)
        {
            pool.Add(i);
        }
        for (int i = 0; i < UIManager.ChestNormalRewardCount[tier]; i++)
        {
            int n = pool[UnityEngine.Random.Range(0, pool.Count)];
            pool.Remove(n);
            rewards.Add(normal.GetDictionaryKeyByIndex(n), normal.GetDictionaryValueByIndex(n));
        }
        return rewards;
    }

    private static int PickWeighted(int[] weights, int count)
    {
        int roll = UnityEngine.Random.Range(1, 101);
        int edge = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            edge += weights[i];
            if (roll <= edge)
            {
                return i;
            }
        }
        return UnityEngine.Random.Range(weights.Length, count);
    }
}
