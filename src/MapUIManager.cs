/*
 * Drives the chapter map panel. Opening it shows the item counts, the 3D map and the current
 * chapter's star chests, and it may play an interstitial ad. Page turns read and write the shared
 * Map3DManager singleton, whose busy flags block turning while the map is moving or changing.
 * Starting a stage hides this UI and the 3D map and opens the configure panel, whose close
 * callback restores them. Chests unlock at 8 stars each, are saved through LocalDataService and
 * draw their contents at random from UIManager's per-chest tables before a reward popup shows
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapUIManager : GameCtrlBase
{
    /// <summary>
    /// Set in Init, so it points at the most recently opened map panel.
    /// </summary>
    public static MapUIManager instance;
    /// <summary>
    /// Filled by ShowChapterReward for the current chapter. GainChapterReward indexes it by chest
    /// number minus one, so ShowChapterReward must have run first.
    /// </summary>
    DyChapterReward[] dyChapterRewards = new DyChapterReward[0];
    /// <summary>
    /// Sum of stars over the current chapter's maps, computed in ShowChapterReward and used as the
    /// gate in GainChapterReward.
    /// </summary>
    int totalStar;
    /// <summary>
    /// One scale tween per chest, matched by index to dyChapterRewards. It plays as a hint on
    /// chests that are unlockable but unclaimed; otherwise it is disabled and left at scale one.
    /// </summary>
    public TweenScale[] ts;

    /// <summary>
    /// onClose is assigned before Init runs, so the panel already has its close callback during
    /// setup.
    /// </summary>
    public static GameObject OpenMapUI(GameObject _parent, System.Action _onClose)
    {
        GameObject GO = NGUITools.AddChild(_parent, Resources.Load<GameObject>("UIPrefabs/Map/MapPanel"));
        GO.name = "MapPanel";
        MapUIManager mapUIManager = GO.GetComponent<MapUIManager>();
        mapUIManager.onClose = _onClose;
        mapUIManager.Init();
        return GO;
    }

    protected override void Init()
    {
        instance = this;
        UpdateItemCount();
        Show3DMap();
        ShowChapterReward();

        // The int overload of Random.Range excludes its maximum, so this yields 0 to 99, and the
        // test passes for 76 of 100 values.
        if (UIManager.adEnable && !UIManager.playerInfo.vip && UnityEngine.Random.Range(0, 100) <= 75)
        {
            ADManager.PlayInterstitialAd();
        }

        base.Init();
    }

    void UpdateItemCount()
    {
        this["item1"].Set(UIManager.playerInfo.item1);
        this["item2"].Set(UIManager.playerInfo.item2);
        this["item3"].Set(UIManager.playerInfo.item3);
    }

    void Show3DMap()
    {
        UIManager.instance.Map3D.SetActive(true);
        Map3DManager.instance.ChangePlayer();
        OnPageButtonChange();
    }

    public void PageTurn(string direction)
    {
        // Refuses a turn while any Map3DManager busy flag is set, or when the turn would leave
        // chapter indexes 0 to 3. direction arrives as "1" or "-1".
        if (Map3DManager.instance.playerIsMoving
            || Map3DManager.instance.playerIsFlying
            || Map3DManager.instance.chapterIsChanging || Map3DManager.instance.cameraIsLooking
            || (direction.Equals("1") && Map3DManager.instance.curChapterIndex == 3) || (direction.Equals("-1") && Map3DManager.instance.curChapterIndex == 0)) return;
        GameAudioManager.PlayBGM("ui_click");
        // Example: with curChapterIndex 1 and direction "-1", lastChapterIndex becomes 1 and
        // curChapterIndex becomes 0. The target chapter is activated before chapterIsChanging is
        // raised.
        Map3DManager.instance.lastChapterIndex = Map3DManager.instance.curChapterIndex;
        Map3DManager.instance.curChapterIndex += int.Parse(direction);
        Map3DManager.instance.chapters[Map3DManager.instance.curChapterIndex].gameObject.SetActive(true);
        Map3DManager.instance.chapterIsChanging = true;
        OnPageButtonChange();
    }

    void OnPageButtonChange()
    {
        // At index 0 only the left button is hidden, and at 3 only the right. Both come back only
        // through the else branch, so moving from 3 to 2 re-shows the right button.
        if (Map3DManager.instance.curChapterIndex == 0)
        {
            this["left"].target.gameObject.SetActive(false);
        }
        else if (Map3DManager.instance.curChapterIndex == 3)
        {
            this["right"].target.gameObject.SetActive(false);
        }
        else
        {
            this["left"].target.gameObject.SetActive(true);
            this["right"].target.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the map UI and the 3D map, then switches to the configure panel. Its close callback
    /// reverses this and puts the main camera back at the position and rotation kept in
    /// Map3DManager.
    /// </summary>
    public void StartGame(StMap stMap)
    {
        GameAudioManager.PlayBGM("ui_click");
        UIDismissAnimation();
        UIManager.instance.Map3D.SetActive(false);
        GameObject GO = ConfigureUIManager.OpenConfigurePanel(UIManager.uiRoot, stMap,
            () => {
                UIShowUpAnimation();
                UpdateItemCount();
                UIManager.instance.Map3D.SetActive(true);
                Camera.main.transform.position = Map3DManager.instance.cameraTempPos;
                Camera.main.transform.eulerAngles = Map3DManager.instance.cameraTempRot;
                UIManager.ChangePanel(this.gameObject);
            });
        UIManager.ChangePanel(GO);
    }


    /// <summary>
    /// Mirror of UIDismissAnimation: the same three tweens play forward and the middle block is
    /// shown again.
    /// </summary>
    public void UIShowUpAnimation()
    {
        this["top"].target.GetComponent<TweenPosition>().PlayForward();
        this["middle"].target.gameObject.SetActive(true);
        this["bottomleft"].target.GetComponent<TweenPosition>().PlayForward();
        this["bottomright"].target.GetComponent<TweenPosition>().PlayForward();
    }

    public void UIDismissAnimation()
    {
        this["top"].target.GetComponent<TweenPosition>().PlayReverse();
        this["middle"].target.gameObject.SetActive(false);
        this["bottomleft"].target.GetComponent<TweenPosition>().PlayReverse();
        this["bottomright"].target.GetComponent<TweenPosition>().PlayReverse();
    }

    public override void Close()
    {
        // UnityEngine.Object converts to false when null or destroyed, so Map3D is only hidden
        // while both singletons still exist.
        if (UIManager.instance && Map3DManager.instance)
        {
            UIManager.instance.Map3D.SetActive(false);
        }
        base.Close();
    }

    public void ShowChapterReward()
    {
        // Chapter ids are one-based, so curChapterIndex 0 reads chapter 1.
        DyMap[] dyMaps = LocalDataService.GetDyMapsByChapterId(Map3DManager.instance.curChapterIndex + 1);
        totalStar = 0;
        foreach (DyMap dyMap in dyMaps)
        {
            totalStar += dyMap.star;
        }
        this["star"].Set("x" + totalStar);
        // Float division keeps fractions. Example: 12 stars gives a bar width of (int)417.5 = 417
        // and a marker x of -689 + 204.5 = -484.5. 24 stars gives 835 and -280.
        this["progress"].Set((int)(835f * (totalStar / 24f)));
        this["progress-star"].Set(new Vector3(-689 + 409 * (totalStar / 24f), 0f));
        dyChapterRewards = LocalDataService.GetDyChapterRewardsByChapterId(Map3DManager.instance.curChapterIndex + 1);

        // Chest i+1 needs 8*(i+1) stars, so the three chests open at 8, 16 and 24. Each reward
        // index needs a ts entry and a "treasure{n}gained" element.
        for (int i = 0; i < dyChapterRewards.Length; i++)
        {
            if (dyChapterRewards[i].gain)
            {
                this[string.Format("treasure{0}gained", i + 1)].target.gameObject.SetActive(true);
                ts[i].enabled = false;
                ts[i].transform.localScale = Vector3.one;
            }
            else
            {
                // An unclaimed chest that has enough stars restarts its tween from the beginning.
                // The continue skips the reset-to-still code below.
                if (totalStar >= (i + 1) * 8 && !dyChapterRewards[i].gain)
                {
                    this[string.Format("treasure{0}gained", i + 1)].target.gameObject.SetActive(false);
                    ts[i].ResetToBeginning();
                    ts[i].PlayForward();
                    continue;
                }
                this[string.Format("treasure{0}gained", i + 1)].target.gameObject.SetActive(false);
                ts[i].enabled = false;
                ts[i].transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// index is the one-based chest number from the button. A claimed chest, or too few stars (for
    /// example chest 2 needs 16), shows a message and stops. Otherwise the claim is saved before
    /// the contents are drawn.
    /// </summary>
    public void GainChapterReward(string index)
    {
        if (dyChapterRewards[int.Parse(index) - 1].gain)
        {
            MessageBoxCtrl.ShowUp("奖励已领取!");
            return;
        }
        if (totalStar < 8 * int.Parse(index) && !dyChapterRewards[int.Parse(index) - 1].gain)
        {
            MessageBoxCtrl.ShowUp("开启奖励需要" + 8 * int.Parse(index) + "个星星!当前星星:" + totalStar);
            return;
        }
        // The gain flag is written and persisted before any reward is rolled, so the chest counts
        // as claimed even though the popup opens only at the end.
        dyChapterRewards[int.Parse(index) - 1].gain = true;
        LocalDataService.UpdateDyChapterReward(dyChapterRewards[int.Parse(index) - 1]);

        ts[int.Parse(index) - 1].enabled = false;
        ts[int.Parse(index) - 1].transform.localScale = Vector3.one;

        //随机数池，用于从字典中按照随机数顺序取值
        Dictionary<int, int> RandomRewards = new Dictionary<int, int>();
        //随机数红点池，用于从字典中按照随机数顺序取值，作用与上相同，仅用于红点道具奖励
        List<int> RandomPool = new List<int>();
        //初始随机概率变量
        int rand = 0;


        //初始化随机数池，后续从池中选取随机数
        for (int i = 0; i < UIManager.ChestSpecialReward[int.Parse(index) - 1].Count; i++)
        {
            // The pool holds every index 0 to Count-1 of this chest's special reward table.
            RandomPool.Add(i);
        }

        //依次按照随机概率选取红点
        for (int i = 0; i < UIManager.ChestSpecialRewardCount[int.Parse(index) - 1]; i++)
        {
            int RandNum = 0;
            // Makes ChestSpecialRewardCount picks, each retried until its reward key is not yet in
            // RandomRewards. Chest 1 picks uniformly. For chests 2 and 3, rand runs 1 to 100:
            // chest 2 takes index 0 at 8%, index 1 at 4% and otherwise a uniform index from 2.
            // Chest 3 takes 8%, 4%, 2% and 1% for indexes 0 to 3 and otherwise a uniform index
            // from 4.
            switch (int.Parse(index))
            {
                case 1:
                    while (true)
                    {
                        // This pool is never shrunk, so duplicates are avoided only by the
                        // ContainsKey check and a redraw.
                        RandNum = RandomPool[UnityEngine.Random.Range(0, RandomPool.Count)];
                        if (!RandomRewards.ContainsKey(UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RandNum)))
                        {
                            RandomRewards.Add(UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RandNum),
                                UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryValueByIndex(RandNum));
                            break;
                        }
                    }
                    break;

                case 2:
                    //避免重复选取道具
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(1, 101);
                        //当随机数小于等于8时，选取点火
                        if (1 <= rand && rand <= 8)
                        {
                            RandNum = 0;
                            //当随机数大于等于9且小于等于12时，选取炸弹
                        }
                        else if (9 <= rand && rand <= 12)
                        {
                            RandNum = 1;
                            //当随机数大于12时，选取剩下的两个小说
                        }
                        else
                        {
                            // Range(2, Count) yields 2 to Count-1, which leaves out the two
                            // fixed-chance indexes.
                            RandNum = RandomPool[UnityEngine.Random.Range(2, RandomPool.Count)];
                        }

                        if (!RandomRewards.ContainsKey(UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RandNum)))
                        {
                            RandomRewards.Add(UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RandNum),
                                UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryValueByIndex(RandNum));
                            break;
                        }
                    }
                    break;

                case 3:
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(1, 101);
                        //当随机数小于等于8时，选取点火
                        if (1 <= rand && rand <= 8)
                        {
                            RandNum = 0;
                            //当随机数大于等于9且小于等于12时，选取炸弹
                        }
                        else if (9 <= rand && rand <= 12)
                        {
                            RandNum = 1;
                        }
                        else if (13 <= rand && rand <= 14)
                        {
                            RandNum = 2;
                        }
                        else if (rand == 15)
                        {
                            RandNum = 3;
                            //当随机数大于15时，选取剩下的两个小说
                        }
                        else
                        {
                            RandNum = RandomPool[UnityEngine.Random.Range(4, RandomPool.Count)];
                        }
                        if (!RandomRewards.ContainsKey(UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RandNum)))
                        {
                            RandomRewards.Add(UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RandNum),
                                UIManager.ChestSpecialReward[int.Parse(index) - 1].GetDictionaryValueByIndex(RandNum));
                            break;
                        }
                    }
                    break;
            }
        }

        //初始化绿色道具的随机数池
        RandomPool = new List<int>();
        // The normal table gets its own pool. Each pick removes its index, so no index is drawn
        // twice, and the while body runs exactly once.
        for (int i = 0; i < UIManager.ChestNormalReward[int.Parse(index) - 1].Count; i++)
        {
            RandomPool.Add(i);
        }
        //依次按照随机概率选取绿色道具
        for (int i = 0; i < UIManager.ChestNormalRewardCount[int.Parse(index) - 1]; i++)
        {
            //避免重复选取道具
            while (true)
            {
                int RedNum = RandomPool[UnityEngine.Random.Range(0, RandomPool.Count)];
                RandomRewards.Add(UIManager.ChestNormalReward[int.Parse(index) - 1].GetDictionaryKeyByIndex(RedNum),
                    UIManager.ChestNormalReward[int.Parse(index) - 1].GetDictionaryValueByIndex(RedNum));
                RandomPool.Remove(RedNum);
                break;
            }
        }

        //打开获得道具面板
        GainRewardPopup.OpenGainRewardPopup(RandomRewards);
        // The chest is marked as gained in the UI right after the popup is opened.
        this[string.Format("treasure{0}gained", int.Parse(index))].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// The item bundle for sale; a purchase refreshes the item counts once its reward popup closes.
    /// </summary>
    public void OpenItemPackagePopup()
    {
        GameAudioManager.PlayBGM("ui_click");
        ItemPackagePopup.OpenItemPackagePopup("超值道具礼包", UpdateItemCount, null);
    }

    /// <summary>
    /// index is the 1-based item from the button; after the ad one of that item is granted.
    /// </summary>
    public void OpenFreeItemPopup(string index)
    {
        GameAudioManager.PlayBGM("ui_click");
        int item = int.Parse(index);
        FreeItemPopup.OpenFreeItemPopup(item, () =>
        {
            // The granted key is 36 plus the one-based item number, so item 2 gives key 38 with
            // count 1. UpdateItemCount is handed to the popup to refresh the counters.
            GainRewardPopup.OpenGainRewardPopup(new Dictionary<int, int>() { { 36 + item, 1 } }, UpdateItemCount);
        }, null);
    }
}
