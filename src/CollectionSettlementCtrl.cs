/*
 * Shows the end-of-level result for one collection as five reward slots, built from the static
 * entry's comma-separated ids and the dynamic entry's comma-separated counts. The factory stores
 * both entries before Init so that InitUI can read them. A caller runs GetRewardAnimation as a
 * coroutine for each slot that was won. It spawns a pooled card effect and a flash, then moves the
 * card to the slot's icon position. When the move finishes, UpdateUI raises that slot's count and
 * redraws it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UICOLLECTIONSETTLEMENT cat:ui
/// 关卡结束藏品结算界面
/// </summary>
public class CollectionSettlementCtrl : GameCtrlBase
{
    public StCollection stCollection;
    public DyCollection dyCollection;

    public static CollectionSettlementCtrl ShowCollectionSettlementCtrl(GameObject parent, StCollection stCollection, DyCollection dyCollection)
    {
        string prefabPath = "UIPrefabs/MainGame/CollectionSettlementCtrl";
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>(prefabPath));
        obj.name = "CollectionSettlementCtrl";
        CollectionSettlementCtrl ctrl = obj.GetComponent<CollectionSettlementCtrl>();
        ctrl.stCollection = stCollection;
        ctrl.dyCollection = dyCollection;
        ctrl.Init();
        return ctrl;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    private string[] iconList;
    private string[] countList;
    private int rewardCount;
    private bool gain;

    private void InitUI()
    {
        this["name"].Set(stCollection.name);
        this["loop"].Set(dyCollection.loop + "周目");
        // Both lists are indexed by slot number minus one. The loop below reads five entries from
        // each, so a string with fewer entries throws IndexOutOfRangeException.
        iconList = stCollection.randomid.Split(',');
        countList = dyCollection.count.Split(',');

        for(int i = 1; i <= 5; i ++)
        {
            // On the first loop, a slot whose count is "0" is hidden and its background grayed. On
            // later loops every slot is shown, and a zero count only grays its background and
            // tint. Example: counts "0,1,..." with loop 1 hide slot 1 and show slot 2 as "1/1".
            if(dyCollection.loop <= 1)
            {
                if (countList[i - 1].Equals("0"))
                {
                    this["item" + i + "icon"].target.gameObject.SetActive(false);
                    this["item" + i + "count"].target.gameObject.SetActive(false);
                    this["bg" + i + "color"].Set(new Color(.8f, .8f, .8f));
                }
                else
                {
                    this["item" + i + "icon"].Set("loot" + iconList[i - 1]);
                    this["item" + i + "count"].Set(countList[i - 1] + "/" + dyCollection.loop);
                    this["bg" + i + "color"].Set(new Color(0.019607844f, 0.21568628f, 0.486274546f));
                }
            }else{
                this["item" + i + "icon"].Set("loot" + iconList[i - 1]);
                this["item" + i + "count"].Set(countList[i - 1] + "/" + dyCollection.loop);
                this["bg" + i + "color"].Set(countList[i - 1].Equals("0") ? new Color(.8f, .8f, .8f) : new Color(0.019607844f, 0.21568628f, 0.486274546f));
                this["item" + i + "color"].Set(countList[i - 1].Equals("0") ? Color.gray : Color.white);
            }

        }
    }

    public Vector3 GetItemPos(int index)
    {
        // Gives the move target for GetRewardAnimation; index is 1-based, like the slot names.
        return this["item" + index + "icon"].target.transform.position * 540;
    }

    public void UpdateUI(int index)
    {
        
        // Counts are kept as strings, so the value is parsed, incremented and written back. For
        // example, "1" with loop 3 becomes "2" and the label reads "2/3".
        countList[index - 1] = (int.Parse(countList[index - 1]) + 1).ToString();

        if (dyCollection.loop <= 1)
        {
            if (countList[index - 1].Equals("0"))
            {
                this["item" + index + "icon"].target.gameObject.SetActive(false);
                this["item" + index + "count"].target.gameObject.SetActive(false);
                this["bg" + index + "color"].Set(new Color(.8f, .8f, .8f));
            }
            else {
                // Re-activates the icon and count, which InitUI may have hidden for a zero count
                // on the first loop.
                this["item" + index + "icon"].target.gameObject.SetActive(true);
                this["item" + index + "count"].target.gameObject.SetActive(true);
                this["item" + index + "icon"].Set("loot" + iconList[index - 1]);
                this["item" + index + "count"].Set(countList[index - 1] + "/" + dyCollection.loop);
                this["bg" + index + "color"].Set(new Color(0.019607844f, 0.21568628f, 0.486274546f));
            }
        }else{
            this["item" + index + "icon"].target.gameObject.SetActive(true);
            this["item" + index + "count"].target.gameObject.SetActive(true);
            this["item" + index + "icon"].Set("loot" + iconList[index - 1]);
            this["item" + index + "count"].Set(countList[index - 1] + "/" + dyCollection.loop);
            this["bg" + index + "color"].Set(new Color(0.019607844f, 0.21568628f, 0.486274546f));
            this["item" + index + "color"].Set(countList[index - 1].Equals("0") ? Color.gray : Color.white);
        }
    }

    public IEnumerator GetRewardAnimation(int index)
    {
        var obj = UIManager.uiPool.Spawn("Effect_CollectionSettlement", Vector3.zero, Quaternion.identity);
        var effect = obj.GetComponent<Effect_CollectionSettlment>();
        effect.Build(iconList[index - 1]);
        // Each half-second wait lets the previous effect play before the next one starts. UpdateUI
        // runs only in Move's completion callback, so the slot count changes when the card
        // arrives.
        yield return new WaitForSeconds(.5f);
        var obj2 = UIManager.uiPool.Spawn("Effect_Flash", Vector3.zero, Quaternion.identity);
        var effect2 = obj2.GetComponent<Effect_Flash>();
        effect2.Build();
        yield return new WaitForSeconds(.5f);
        effect.Move(GetItemPos(index), () =>
        {
            UpdateUI(index);
        });
    }
}
