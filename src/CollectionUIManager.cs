using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collections screen: one collection at a time (StCollection) with its five items' counts
/// against its loop (DyCollection). Once all five reach the loop, as the main menu's reminder
/// checks, Gain grants the collection's reward (StCollection.reward, rewardformula of it) and
/// starts the next loop.
/// </summary>
public class CollectionUIManager : GameCtrlBase
{
    private int index;

    public static GameObject ShowCollectionPanel(Action onClose)
    {
        GameObject panel = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/CollectionPanel"));
        panel.name = "CollectionPanel";
        CollectionUIManager ctrl = panel.GetComponent<CollectionUIManager>();
        ctrl.onClose = onClose;
        ctrl.Init();
        return panel;
    }

    protected override void Init()
    {
        UpdateUI();
        base.Init();
    }

    private bool IsComplete()
    {
        DyCollection dyCollection = UIManager.DyCollectionList[index];
        foreach (string count in dyCollection.count.Split(','))
        {
            if (int.Parse(count) < dyCollection.loop)
            {
                return false;
            }
        }
        return true;
    }

    private void UpdateUI()
    {
        StCollection stCollection = UIManager.StCollectionList[index];
        DyCollection dyCollection = UIManager.DyCollectionList[index];
        string[] icons = stCollection.randomid.Split(',');
        string[] counts = dyCollection.count.Split(',');
        this["name"].Set(stCollection.name);
        this["loop"].Set(dyCollection.loop + "周目");
        this["page"].Set((index + 1) + "/" + UIManager.StCollectionList.Length);
        for (int i = 1; i <= 5; i++)
        {
            this["item" + i + "icon"].Set("loot" + icons[i - 1]);
            this["item" + i + "count"].Set(counts[i - 1] + "/" + dyCollection.loop);
        }
        this["reward"].Set(UIManager.rewardNames[int.Parse(stCollection.reward)] + " x" + stCollection.rewardformula);
        this["btngain"].target.gameObject.SetActive(IsComplete());
    }

    /// <summary>
    /// Steps by the signed delta ("1" or "-1"), wrapping within the collections.
    /// </summary>
    public void ChangeCollection(string delta)
    {
        GameAudioManager.PlayBGM("ui_click");
        int count = UIManager.StCollectionList.Length;
        index = ((index + int.Parse(delta)) % count + count) % count;
        UpdateUI();
    }

    public void Gain()
    {
        if (!IsComplete())
        {
            return;
        }
        DyCollection dyCollection = UIManager.DyCollectionList[index];
        dyCollection.loop++;
        LocalDataService.UpdateDyCollection(dyCollection);
        StCollection stCollection = UIManager.StCollectionList[index];
        GainRewardPopup.OpenGainRewardPopup(new Dictionary<int, int>() { { int.Parse(stCollection.reward), int.Parse(stCollection.rewardformula) } });
        UpdateUI();
    }
}
