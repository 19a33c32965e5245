/*
 * Runs the main menu screen. Init rolls the daily reset and loads role rows from LocalDataService
 * into lists, where element i serves role i+1. The screen shows a 3D model of the selected role
 * with its level, card progress and unlock price, three chest slots with a live unlock countdown,
 * and reminder badges for roles, equipment, sign-up, collections and puzzles. Changes to rows are
 * saved back through the same service. The chest fields unlockingChestIndex, isUnlocking and
 * needBreakTimer are shared by UpdateChest, OpenChest and the ChestUnlockTimer coroutine.
 * Full-screen sub-screens such as challenge, map and character close this menu and return through
 * a callback that builds a fresh one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuUIManager: GameCtrlBase
{
    public static int lastMapId = 0;

    /// <summary>
    /// Init sets this to the menu it is running on, so after a rebuild it names the newest one.
    /// </summary>
    public static MainMenuUIManager instance = null;

    /// <summary>
    /// Static and dynamic rows of the selected role. UpdateUI refreshes them from the lists at
    /// position curIndex minus one.
    /// </summary>
    private StRole curStRole;
    private DyRole curDyRole;
    /// <summary>
    /// Read in Init and read again after any popup whose callback may have changed roles.
    /// </summary>
    private List<StRole> stRoleList;
    private List<DyRole> dyRoleList;
    /// <summary>
    /// stChestList is read on the first UpdateChest only. dyChestList is read again on every call
    /// and is indexed by slot number minus one.
    /// </summary>
    private List<StChest> stChestList;
    private List<DyChest> dyChestList;
    /// <summary>
    /// 1-based slot whose countdown is running. It is 0 before any countdown and again after the
    /// unlocking chest is opened.
    /// </summary>
    private int unlockingChestIndex;
    /// <summary>
    /// True while ChestUnlockTimer is counting down. It drives the idle chest animations and is
    /// passed to ChestPopup.
    /// </summary>
    private bool isUnlocking = false;
    /// <summary>
    /// Raised by OpenChest so the running countdown stops after its current one-second wait without
    /// marking the chest ready. Only the coroutine clears it.
    /// </summary>
    private bool needBreakTimer = false;
    public static bool goToChallenge;

    /// <summary>
    /// 1-based role number as a string. It starts empty, so the first SelectRole always counts as a
    /// change.
    /// </summary>
    private string curIndex = string.Empty;
    /// <summary>
    /// Model spawned by SelectRole. CloseMask replays its entrance.
    /// </summary>
    private UIPlayerCtrl player;

    /// <summary>
    /// Panel whose alpha the two fade coroutines move between 0 and 0.7.
    /// </summary>
    public UIPanel mask;

    // The mask fade now running, so the other fade can stop it.
    private Coroutine maskFade;

    /// <summary>
    /// Instantiates the prefab under parent, names it and calls Init itself, so the returned panel
    /// is already filled. The back callbacks of sub-screens use this to rebuild the menu.
    /// </summary>
    public static GameObject OpenMainMenuPanel(GameObject parent)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/MainMenuPanel"));
        panel.name = "MainMenuPanel";
        MainMenuUIManager mainMenu = panel.GetComponent<MainMenuUIManager>();
        mainMenu.Init();
        return panel;
    }

    protected override void Init()
    {
        // Order matters here. The daily reset must run before UpdateReminderState reads
        // isSignUped, and the role lists must be loaded before SelectRole and the badges index
        // into them.
        instance = this;

        // 每天初始化一些信息
        InitEveryDayData();

        // 获取数据库里的角色信息
        stRoleList = LocalDataService.GetAllStRoles();
        dyRoleList = LocalDataService.GetAllDyRoles();
        // 计算人物属性值
        foreach (DyRole dyRole in dyRoleList)
        {
            // Recomputes each role's stats from the player data and saves each row, so stored
            // stats are refreshed every time Init runs.
            MyTools.CalcRoleProperty(dyRole, UIManager.playerInfo);
            LocalDataService.UpdateDyRole(dyRole);
        }
        // 选中角色
        SelectRole(UIManager.playerInfo.characterid.ToString());
        // 角色和装备的提示状态
        UpdateReminderState();
        // 更新首冲奖励状态
        UpdateFirstCharge();
        // 宝箱
        UpdateChest();

        // 播放插屏广告
        if (UIManager.adEnable)
        {
            // Random.Range with int bounds returns 0 to 99, so "<= 75" accepts 76 of 100 values. A
            // non-VIP player gets an interstitial request about 76% of the times the menu opens.
            if (UIManager.playerInfo.vip == false && UnityEngine.Random.Range(0, 100) <= 75)
            {
                ADManager.PlayInterstitialAd(null, null);
            }
        }

        base.Init();
    }

    private void InitEveryDayData()
    {
        // Only the day-of-year number is compared with the stored one, so the reset runs on the
        // first open after that number changes. It clears today's sign-up flag and turns the daily
        // ad back on.
        if (DateTime.Now.DayOfYear != UIManager.playerInfo.lastLoginDay)
        {
            UIManager.playerInfo.lastLoginDay = DateTime.Now.DayOfYear;
            // A finished sign-up on day 28 restarts the sign-up counter at 0.
            if (UIManager.playerInfo.isSignUped && UIManager.playerInfo.lastSignUpDay == 28)
            {
                UIManager.playerInfo.lastSignUpDay = 0;
            }
            UIManager.playerInfo.isSignUped = false;
            UIManager.playerInfo.playDailyAD = true;
            // 更新数据库
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        }
    }

    /// <summary>
    /// index carries a step such as "1" or "-1", and the result wraps to a fixed end. Results above
    /// 8 go to 1 and results below 1 go to 8. Example: from 8 with +1 gives 1, and from 7 with +2
    /// the sum 9 is over 8, so the result is 1, not 2.
    /// </summary>
    public void ChangeRole(string index)
    {
        GameAudioManager.PlayBGM("ui_click");
        int delta = int.Parse(index);
        if (int.Parse(curIndex) + delta > 8)
        {
            SelectRole("1");
        }
        else if (int.Parse(curIndex) + delta < 1)
        {
            SelectRole("8");
        }
        else
        {
            SelectRole((int.Parse(curIndex) + delta).ToString());
        }
    }

    public void SelectRole(string index)
    {
        // Does nothing when this role is already shown. Otherwise the old model under RolePosition
        // is destroyed, prefab "Pig"+index is spawned there and the labels are redrawn.
        if (!curIndex.Equals(index))
        {
            curIndex = index;

            // 实例化 3D 角色
            NGUITools.DestroyChildren(this["RolePosition"].target.transform);
            player = UIPlayerCtrl.ShowUIPlayer(this["RolePosition"].target.gameObject, "Pig" + index, "3DUI");

            // The entrance and mask fade-in run only if the spawned model is active. CloseMask
            // replays both later.
            if (player.gameObject.activeSelf)
            {
                player.ShowUp();

                // Mask 动画
                maskFade = StartCoroutine(MaskFadeInYield());
            }

            // 刷界面
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // Picking an unlocked role makes it the saved character. Locked roles can be browsed
        // without changing characterid.
        if (!curIndex.Equals(UIManager.playerInfo.characterid.ToString()) && dyRoleList[int.Parse(curIndex) - 1].unlock == true)
        {
            UIManager.playerInfo.characterid = int.Parse(curIndex);
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        }
        curStRole = stRoleList[int.Parse(curIndex) - 1];
        curDyRole = dyRoleList[int.Parse(curIndex) - 1];
        this["lock"].target.gameObject.SetActive(curDyRole.unlock == false);
        this["name"].Set("pig" + curIndex);
        this["lv"].Set("LV." + curDyRole.level);
        this["fightpoint"].Set(curDyRole.fightpoint);
        // Level 40 is the cap. The card counters give way to the max label and the bar is drawn
        // full at 230.
        if (curDyRole.level >= 40)
        {
            this["currentcard"].target.gameObject.SetActive(false);
            this["maxcard"].target.gameObject.SetActive(false);
            this["lvmax"].target.gameObject.SetActive(true);
            this["cardprogress"].Set(230);
        }
        else
        {
            this["currentcard"].target.gameObject.SetActive(true);
            this["maxcard"].target.gameObject.SetActive(true);
            this["lvmax"].target.gameObject.SetActive(false);
            this["currentcard"].Set(curDyRole.card);
            this["maxcard"].Set("/" + MyTools.CalcLevelUpCard(curDyRole.level + 1));
            // Bar width is cards held divided by the cost of the next level, times 230, and it
            // stops at 230. Example: 15 of 20 cards gives 172.5.
            this["cardprogress"].Set(curDyRole.card >= MyTools.CalcLevelUpCard(curDyRole.level + 1) ? 230 : ((float)curDyRole.card / (float)MyTools.CalcLevelUpCard(curDyRole.level + 1)) * 230);
        }
        // Role icons are offset by 4: role 1 shows card5 and role 8 shows card12.
        this["cardicon"].Set("card" + (int.Parse(curIndex) + 4));
        this["buyrole"].target.gameObject.SetActive(curDyRole.unlock == false);
        // Upgrading is offered only for unlocked roles below the level-40 cap.
        this["upgraderole"].target.gameObject.SetActive(curDyRole.unlock == true && curDyRole.level < 40);
        this["price"].Set(curStRole.price);
        // Prices of 2000 or more show the gold icon and lower ones the diamond icon, matching the
        // currency UnlockRole charges.
        this["priceicon"].Set(curStRole.price >= 2000 ? "gold" : "diamond");
    }

    /// <summary>
    /// Draws the three slots from stored rows. State -1 shows the empty slot, 0 the locked chest
    /// with its full unlock time, 1 starts the countdown coroutine, and 2 shows the chest ready to
    /// open. st_id is 1-based, so chest type 1 reads stChestList[0].
    /// </summary>
    private void UpdateChest()
    {

        // 初始化箱子的信息
        if (stChestList == null)
        {
            stChestList = LocalDataService.GetAllStChests();
        }
        dyChestList = LocalDataService.GetAllDyChests();

        // 显示不同的箱子状态
        for (int i = 1; i <= 3; i++)
        {
            if (dyChestList[i - 1].state == -1)
            {
                // 解锁
                this["empty" + i].target.gameObject.SetActive(true);
                this["chest" + i].target.gameObject.SetActive(false);
            }
            else
            {
                this["empty" + i].target.gameObject.SetActive(false);
                this["chest" + i].target.gameObject.SetActive(true);
                this["chestlockedname" + i].Set(stChestList[dyChestList[i - 1].st_id - 1].name);
                this["chestlockedicon" + i].Set("chest" + dyChestList[i - 1].st_id);
                this["chestunlockingicon" + i].Set("chest" + dyChestList[i - 1].st_id);
                this["chestunlockicon" + i].Set("chest" + dyChestList[i - 1].st_id);

                switch (dyChestList[i - 1].state)
                {
                    case 0:
                        this["chestlocked" + i].target.gameObject.SetActive(true);
                        this["chestlockedtime" + i].Set(MyTools.ParseSecondsToHHMM(stChestList[dyChestList[i - 1].st_id - 1].time));
                        this["chestunlocking" + i].target.gameObject.SetActive(false);
                        this["chestunlock" + i].target.gameObject.SetActive(false);
                        break;
                    case 1:
                        this["chestunlocking" + i].target.gameObject.SetActive(true);
                        unlockingChestIndex = i;
                        // StartCoroutine runs ChestUnlockTimer up to its first yield before
                        // returning. If time remains, isUnlocking is therefore already true when
                        // the animation loop below runs.
                        StartCoroutine(ChestUnlockTimer());

                        this["chestlocked" + i].target.gameObject.SetActive(false);
                        this["chestunlock" + i].target.gameObject.SetActive(false);
                        break;
                    case 2:
                        this["chestunlock" + i].target.gameObject.SetActive(true);

                        this["chestlocked" + i].target.gameObject.SetActive(false);
                        this["chestunlocking" + i].target.gameObject.SetActive(false);


                        break;
                }
            }
        }
        // The unlocking slot hides both idle animations. The other slots play variant _1 while
        // nothing unlocks and _2 while a chest is unlocking. The same block runs again at the end
        // of the countdown and in both chest popup callbacks.
        for (int i = 1; i <= 3; i++)
        {
			// 动画
			if (unlockingChestIndex == i)
            {
                this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(false);
                this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(false);
            } else
            {
                this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(!isUnlocking);
                this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(isUnlocking);
            }
        }
	}

    /// <summary>
    /// Counts down slot unlockingChestIndex. Elapsed seconds come from the stored unlocktime
    /// string, or 0 when it is empty. If they reach the chest's time, the slot turns to state 2 at
    /// once. Otherwise the labels tick once a second until zero or until needBreakTimer is raised.
    /// </summary>
    private IEnumerator ChestUnlockTimer()
    {
        // 状态1、开始解锁的时间比 配置文件里的 开始时间 大的时候 该箱子自动解锁
        double timeDif = string.IsNullOrEmpty(dyChestList[unlockingChestIndex - 1].unlocktime) ? 0 : DateTime.Now.Subtract(Convert.ToDateTime(dyChestList[unlockingChestIndex - 1].unlocktime)).TotalSeconds;
        // The int.MaxValue test keeps the (int) cast below in range, and any larger gap counts as
        // finished. Example: a time of 3600 with 1000 s elapsed leaves 2600 s.
        if (timeDif >= int.MaxValue || timeDif >= stChestList[dyChestList[unlockingChestIndex - 1].st_id - 1].time)
        {
            dyChestList[unlockingChestIndex - 1].state = 2;
            LocalDataService.UpdateDyChest(dyChestList[unlockingChestIndex - 1]);
            this["chestlocked" + unlockingChestIndex].target.gameObject.SetActive(false);
            this["chestunlocking" + unlockingChestIndex].target.gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();
            this["chestunlock" + unlockingChestIndex].target.gameObject.SetActive(true);
        } else
        {
            isUnlocking = true;
            // State 1 is set only in memory here. OnDestroy saves the row if the countdown is
            // still running.
            dyChestList[unlockingChestIndex - 1].state = 1;
            // 剩余的时间
            int resultTime = stChestList[dyChestList[unlockingChestIndex - 1].st_id - 1].time - (int)timeDif;
            while (resultTime > 0 )
            {
                this["chestunlockingtime" + unlockingChestIndex].Set(MyTools.ParseSecondsToHHMM(resultTime));
                // The price label shows one unit per started 30 seconds, which is the ceiling of
                // resultTime / 30: 61 s gives 3, 60 s gives 2 and 1 s gives 1.
                this["chestunlockingprice" + unlockingChestIndex].Set((resultTime - 1) / 30 + 1);
                yield return new WaitForSeconds(1.0f);
                resultTime--;

                // The flag is read only after the one-second wait, so an opened chest stops the
                // loop on its next tick, before the labels are set again.
                if (needBreakTimer)
                {
                    // 解除协程
                    break;
                }
            }

            isUnlocking = false;
            // Only a countdown that reached zero marks the chest ready and saves it. A broken
            // countdown leaves the row as OpenChest saved it.
            if (!needBreakTimer)
            {
                dyChestList[unlockingChestIndex - 1].state = 2;
                this["chestunlock" + unlockingChestIndex].target.gameObject.SetActive(true);
                this["chestlocked" + unlockingChestIndex].target.gameObject.SetActive(false);
                this["chestunlocking" + unlockingChestIndex].target.gameObject.SetActive(false);

                // 更新数据库里的箱子信息
                LocalDataService.UpdateDyChest(dyChestList[unlockingChestIndex - 1]);
            }
            if (needBreakTimer)
            {
                // Cleared here so the next countdown does not stop on its first tick.
                needBreakTimer = false;
            }
        }
        // 动画
        for (int i = 1; i <= 3; i++)
        {
            if (unlockingChestIndex == i)
            {
                this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(false);
                this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(false);
            }
            else
            {
                this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(!isUnlocking);
                this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(isUnlocking);
            }
        }
    }

    // 解锁宝箱前的操作
    public void UnlockChest(string index)
    {
        // index is the 1-based slot sent by the button. OpenChest receives that slot's static and
        // dynamic rows.
        int chestIndex = int.Parse(index);
        this.OpenChest(chestIndex, stChestList[dyChestList[chestIndex - 1].st_id - 1], dyChestList[chestIndex - 1]);
    }

    // 打开宝箱
    private void OpenChest(int index, StChest stChest, DyChest dyChest)
    {
        // The state is captured when the popup opens, so the first callback branches on the state
        // the player clicked rather than on dyChest.state when the callback fires.
        int tempState = dyChest.state;

        // The first callback changes the slot and the countdown fields. The second reads the
        // dynamic role rows again and redraws the role labels, badges and first-charge buttons.
        // Both end with the animation toggles.
        ChestPopup.OpenChestPopup(stChest, dyChest, isUnlocking, () =>
        {
            switch (tempState)
            {
                case 0:
                    // A locked chest clicked while another one counts down is emptied and saved as
                    // -1. With no countdown running, it becomes the unlocking chest and its timer
                    // starts.
                    if (isUnlocking)
                    {
                        this["empty" + index].target.gameObject.SetActive(true);
                        this["chest" + index].target.gameObject.SetActive(false);

                        this["chestlocked" + index].target.gameObject.SetActive(false);
                        this["chestunlocking" + index].target.gameObject.SetActive(false);
                        this["chestunlock" + index].target.gameObject.SetActive(false);

                        dyChest.state = -1;
                        LocalDataService.UpdateDyChest(dyChest);

                        // The countdown fields are reset only when this slot is the one counting
                        // down.
                        if (unlockingChestIndex == index)
                        {
                            needBreakTimer = true;
                            unlockingChestIndex = 0;
                            isUnlocking = false;
                        }
                    } else
                    {
                        this["chestunlocking" + index].target.gameObject.SetActive(true);

                        this["chestlocked" + index].target.gameObject.SetActive(false);
                        this["chestunlock" + index].target.gameObject.SetActive(false);

                        unlockingChestIndex = index;
                        StartCoroutine(ChestUnlockTimer());

                        isUnlocking = true;
                    }
                    break;
                // Opening the unlocking chest empties the slot and raises needBreakTimer, so the
                // coroutine stops without marking the chest ready.
                case 1:
                    this["empty" + index].target.gameObject.SetActive(true);
                    this["chest" + index].target.gameObject.SetActive(false);

                    this["chestlocked" + index].target.gameObject.SetActive(false);
                    this["chestunlocking" + index].target.gameObject.SetActive(false);
                    this["chestunlock" + index].target.gameObject.SetActive(false);

                    dyChest.state = -1;
                    LocalDataService.UpdateDyChest(dyChest);

                    needBreakTimer = true;
                    unlockingChestIndex = 0;
                    isUnlocking = false;
                    break;
                // A ready chest is emptied and saved.
                case 2:
                    this["empty" + index].target.gameObject.SetActive(true);
                    this["chest" + index].target.gameObject.SetActive(false);

                    this["chestlocked" + index].target.gameObject.SetActive(false);
                    this["chestunlocking" + index].target.gameObject.SetActive(false);
                    this["chestunlock" + index].target.gameObject.SetActive(false);

                    dyChest.state = -1;
                    LocalDataService.UpdateDyChest(dyChest);
                    break;
            }

            // 动画
            for (int i = 1; i <= 3; i++)
            {
                if (unlockingChestIndex == i)
                {
                    this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(false);
                    this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(false);
                }
                else
                {
                    this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(!isUnlocking);
                    this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(isUnlocking);
                }
            }
        }, () =>
        {
            // 重置角色、首冲，装备提示状态
            dyRoleList = LocalDataService.GetAllDyRoles();
            UpdateUI();
            UpdateCharacterReminderState();
            UpdateEquipmentReminderState();
            UpdateFirstCharge();

            // 动画
            for (int i = 1; i <= 3; i++)
            {
                if (unlockingChestIndex == i)
                {
                    this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(false);
                    this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(false);
                }
                else
                {
                    this["chestlockedstate" + i + "_1"].target.gameObject.SetActive(!isUnlocking);
                    this["chestlockedstate" + i + "_2"].target.gameObject.SetActive(isUnlocking);
                }
            }
        });
    }

    // 免费获取一个宝箱
    public void FreeChest(string index)
    {
        // When the free-chest popup calls back, the slot gets chest type 1 in state 0 and is
        // saved. It is then drawn as a locked chest with its full unlock time, the same view
        // UpdateChest gives state 0.
        FreeChestPopup.OpenFreeChestPopup(() =>
        {
            dyChestList[int.Parse(index) - 1].st_id = 1;
            dyChestList[int.Parse(index) - 1].state = 0;
            LocalDataService.UpdateDyChest(dyChestList[int.Parse(index) - 1]);

            this["empty" + int.Parse(index)].target.gameObject.SetActive(false);
            this["chest" + int.Parse(index)].target.gameObject.SetActive(true);
            this["chestlockedname" + int.Parse(index)].Set(stChestList[dyChestList[int.Parse(index) - 1].st_id - 1].name);
            this["chestlockedicon" + int.Parse(index)].Set("chest" + dyChestList[int.Parse(index) - 1].st_id);
            this["chestunlockingicon" + int.Parse(index)].Set("chest" + dyChestList[int.Parse(index) - 1].st_id);
            this["chestunlockicon" + int.Parse(index)].Set("chest" + dyChestList[int.Parse(index) - 1].st_id);
            this["chestlocked" + int.Parse(index)].target.gameObject.SetActive(true);
            this["chestlockedtime" + int.Parse(index)].Set(MyTools.ParseSecondsToHHMM(stChestList[dyChestList[int.Parse(index) - 1].st_id - 1].time));
            this["chestunlocking" + int.Parse(index)].target.gameObject.SetActive(false);
            this["chestunlock" + int.Parse(index)].target.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 角色和装备的提示状态
    /// </summary>
    private void UpdateReminderState()
    {
        // Also refreshes the sign-up, collection and puzzle badges. OpenSignUpUI runs this whole
        // set again after signing up.
        UpdateCharacterReminderState();
        UpdateEquipmentReminderState();
        UpdateSignUpReminderState();
        UpdateCollectionReminderState();
        UpdatePuzzleReminderState();
    }

    private void UpdateCharacterReminderState()
    {
        bool isShow = false;

        // Shows the badge if any unlocked role below level 40 has enough cards and coins for its
        // next level. Locked roles are skipped, and the loop stops at the first match, so isShow
        // ends as "any".
        for (int i = 0; i < dyRoleList.Count; i++)
        {
            if (dyRoleList[i].unlock)
            {
                isShow = dyRoleList[i].level < 40 && dyRoleList[i].card >= MyTools.CalcLevelUpCard(dyRoleList[i].level + 1) && UIManager.playerInfo.coin >= MyTools.CalcLevelUpCoin(dyRoleList[i].level + 1);
            }
            else
            {
                continue;
            }
            if (isShow)
            {
                break;
            }
        }

        this["characterReminder"].target.gameObject.SetActive(isShow);
    }

    private void UpdateEquipmentReminderState()
    {
        List<int> equipmentLvs = new List<int>();
        equipmentLvs.Add(UIManager.playerInfo.equipment1lv);
        equipmentLvs.Add(UIManager.playerInfo.equipment2lv);
        equipmentLvs.Add(UIManager.playerInfo.equipment3lv);
        equipmentLvs.Add(UIManager.playerInfo.equipment4lv);

        bool isShow = false;
        // Equipment slot i+1 is paired with the material row whose st_id is i+1. The badge shows
        // if any slot has enough material, counted with the role card formula, and enough coins
        // for its next level.
        for (int i = 0; i < equipmentLvs.Count; i++)
        {
            DyMaterial dyMat = LocalDataService.GetDyMaterialByStId(i + 1);
            isShow = (dyMat.num >= MyTools.CalcLevelUpCard(equipmentLvs[i] + 1) && UIManager.playerInfo.coin >= MyTools.CalcLevelUpCoin(equipmentLvs[i] + 1));
            if (isShow)
            {
                break;
            }
        }

        this["equipmentReminder"].target.gameObject.SetActive(isShow);
    }

    private void UpdateSignUpReminderState()
    {
        this["signupReminder"].target.gameObject.SetActive(!UIManager.playerInfo.isSignUped);
    }

    private void UpdateCollectionReminderState()
    {
        bool isShow = false;
        // The number of collections to check is the third comma-separated field of the last map's
        // collection string. Each collection's count string is split the same way.
        int collectionCount = int.Parse(Map3DManager.instance.theLastStMap.collection.Split(',')[2]);
        for (int i = 0; i < collectionCount; i++)
        {
            int completeCount = 0;
            string[] counts = UIManager.DyCollectionList[i].count.Split(',');
            for (int j = 0; j < counts.Length; j++)
            {
                if (int.Parse(counts[j]) >= UIManager.DyCollectionList[i].loop)
                {
                    completeCount++;
                }
            }
            // A collection lights the badge when exactly 5 of its counts have reached its loop
            // value. Example: counts "3,3,3,3,2" with loop 3 give 4, so there is no badge.
            if (completeCount == 5)
            {
                isShow = true;
                break;
            }
        }

        this["collectionReminder"].target.gameObject.SetActive(isShow);
    }

    private void UpdatePuzzleReminderState()
    {
        bool isShow = false;

        List<DyPuzzleReward> dyPuzzleRewardList = LocalDataService.GetAllDyPuzzleRewards();
        List<int> completeCountList = new List<int>() { 0, 0, 0, 0, 0 };
        // Puzzle entries fall into five sets of nine by st_id: 1–9 go to set 0, 10–18 to set 1,
        // and so on up to 37–45 in set 4. A set with nine entries whose reward row at the same
        // index is not yet gained shows the badge.
        for (int i = 0; i < UIManager.DyPuzzleList.Count; i++)
        {
            completeCountList[(UIManager.DyPuzzleList[i].st_id - 1) / 9] += 1;
        }
        for (int i = 0; i < completeCountList.Count; i++)
        {
            if (completeCountList[i] == 9 && dyPuzzleRewardList[i].gain == false)
            {
                isShow = true;
                break;
            }
        }

        this["puzzleReminder"].target.gameObject.SetActive(isShow);
    }

    private void UpdateFirstCharge()
    {

        // Each tier (chargemoney 6 and 12) works the same way. Once the tier is reached, the
        // button stays until its reward is claimed and its icon material is cleared. Below the
        // tier, the button is shown with the 2DGray material.
        if (UIManager.playerInfo.chargemoney >= 6)
        {
            this["firstcharge6"].target.gameObject.SetActive(UIManager.playerInfo.firstcharge6 == false);
            this["firstcharge6icon"].Set(null);
        } else
        {
            this["firstcharge6"].target.gameObject.SetActive(true);
            this["firstcharge6icon"].Set(UIManager.playerInfo.chargemoney >= 6 ? null : Resources.Load<Material>("2DGray"));
        }
        if (UIManager.playerInfo.chargemoney >= 12)
        {
            this["firstcharge12"].target.gameObject.SetActive(UIManager.playerInfo.firstcharge12 == false);
            this["firstcharge12icon"].Set(null);
        } else
        {
            this["firstcharge12"].target.gameObject.SetActive(true);
            this["firstcharge12icon"].Set(UIManager.playerInfo.chargemoney >= 12 ? null : Resources.Load<Material>("2DGray"));
        }

        this["firstchargegrid"].Set(true);
    }

    public void GainFirstChargeReward(string type)
    {
        // "6" selects the first tier and any other value selects the 12 tier. Nothing happens
        // below the threshold. The reward popup's callback marks the tier claimed, saves it, and
        // reads both role tables again before redrawing.
        if (type.Equals("6"))
        {
            if (UIManager.playerInfo.chargemoney >= 6)
            {
                Dictionary<int, int> gainDict = new Dictionary<int, int>();
                gainDict.Add(22, 1);
                GainRewardPopup.OpenGainRewardPopup(gainDict, () =>
                {
                    UIManager.playerInfo.firstcharge6 = true;
                    LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

                    // 重置角色、关卡、首冲，装备提示状态
                    stRoleList = LocalDataService.GetAllStRoles();
                    dyRoleList = LocalDataService.GetAllDyRoles();
                    UpdateUI();
                    UpdateCharacterReminderState();
                    UpdateFirstCharge();
                });
            }
        }
        else
        {
            if (UIManager.playerInfo.chargemoney >= 12)
            {
                Dictionary<int, int> gainDict = new Dictionary<int, int>();
                gainDict.Add(24, 1);
                gainDict.Add(25, 1);
                GainRewardPopup.OpenGainRewardPopup(gainDict, () =>
                {
                    UIManager.playerInfo.firstcharge12 = true;
                    LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

                    // 重置角色、关卡、首冲，装备提示状态
                    stRoleList = LocalDataService.GetAllStRoles();
                    dyRoleList = LocalDataService.GetAllDyRoles();
                    UpdateUI();
                    UpdateCharacterReminderState();
                    UpdateFirstCharge();
                });
            }
        }
    }

    public void OpenChallengePanel()
    {
        GameAudioManager.PlayBGM("ui_click");
        // The sub-screen gets a back callback that builds a fresh main menu and switches to it
        // with ChangePanel(obj, 0.5f). This menu closes right after, so coming back runs Init
        // again, including the daily check and the ad roll.
        GameObject panel = ChallengeUIManager.OpenChallengeUI(UIManager.uiRoot, () =>
        {
            GameObject obj = MainMenuUIManager.OpenMainMenuPanel(UIManager.uiRoot);
            UIManager.ChangePanel(obj, 0.5f);
        });
        UIManager.ChangePanel(panel, 0f);
        Close();
    }

    public void OpenMapUI()
    {
        // Only an unlocked selected role opens the map.
        if (curDyRole.unlock == false)
        {
            switch (curDyRole.id)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
                case 7:
                    break;
            }
        } else
        {
            StartCoroutine(OpenMapUIYield());
        }
    }

    public IEnumerator OpenMapUIYield()
    {
        // The map opens 0.15 s after the tap, then this menu closes like the other full-screen
        // sub-screens.
        yield return new WaitForSeconds(0.15f);

        GameAudioManager.PlayBGM("ui_click");

        GameObject panel = MapUIManager.OpenMapUI(UIManager.uiRoot, () =>
        {
            GameObject obj = MainMenuUIManager.OpenMainMenuPanel(UIManager.uiRoot);
            UIManager.ChangePanel(obj, 0.5f);
        });
        UIManager.ChangePanel(panel, 0f);
        Close();
    }

    public void OpenCharacterPanel()
    {
        GameAudioManager.PlayBGM("ui_click");
        // Uses the same close-and-rebuild pattern as OpenChallengePanel, as do the equipment,
        // collection and puzzle screens.
        GameObject panel = CharacterUIManager.OpenCharacterPanel(UIManager.uiRoot, () =>
        {
            GameObject obj = MainMenuUIManager.OpenMainMenuPanel(UIManager.uiRoot);
            UIManager.ChangePanel(obj, 0.5f);
        });
        UIManager.ChangePanel(panel, 0f);
        Close();
    }

    public void OpenEquipmentPanel()
    {

        GameAudioManager.PlayBGM("ui_click");

        GameObject panel = EquipmentUIManager.OpenEquipmentPanel(UIManager.uiRoot, () =>
        {
            GameObject obj = MainMenuUIManager.OpenMainMenuPanel(UIManager.uiRoot);
            UIManager.ChangePanel(obj, 0.5f);
        });
        UIManager.ChangePanel(panel, 0f);
        Close();
    }

    public void OpenSignUpUI()
    {
        GameAudioManager.PlayBGM("ui_click");
        // Sign-up opens over the menu without closing it. Its callback reads the dynamic role rows
        // again and reruns every badge.
        SignUpUIManager.ShowSignUpPanel(() =>
        {
            dyRoleList = LocalDataService.GetAllDyRoles();
            UpdateUI();
            UpdateReminderState();
        });
    }

    public void OpenCollectionPanel()
    {
        GameAudioManager.PlayBGM("ui_click");

        GameObject panel = CollectionUIManager.ShowCollectionPanel(() =>
        {
            GameObject obj = MainMenuUIManager.OpenMainMenuPanel(UIManager.uiRoot);
            UIManager.ChangePanel(obj, 0.5f);
        });
        UIManager.ChangePanel(panel, 0f);
        Close();
    }

    public void OpenPuzzlePanel()
    {
        GameAudioManager.PlayBGM("ui_click");

        GameObject panel = PuzzleUIManager.ShowPuzzlePanel(() =>
        {
            GameObject obj = MainMenuUIManager.OpenMainMenuPanel(UIManager.uiRoot);
            UIManager.ChangePanel(obj, 0.5f);
        });
        UIManager.ChangePanel(panel, 0f);
        Close();
    }

    public void OpenStoreUI()
    {
        GameAudioManager.PlayBGM("ui_click");

        //只能开popup里的
        GameObject panel = StoreUIManager.OpenStoreUI(UIManager.popupRoot, () =>
        {
            // The store opens under popupRoot and this menu stays alive. Going back therefore
            // refreshes it in place and switches to this.gameObject instead of building a new
            // menu.
            OnStoreBackToMainMenu();
            UIManager.ChangePanel(this.gameObject, 0.15f);
        });
        UIManager.ChangePanel(panel, 0f);
    }

    public void OnStoreBackToMainMenu()
    {
        // Shared refresh for the store and the purchase popups. Only the dynamic role rows are
        // read again, then the role labels, role and equipment badges and first-charge buttons are
        // redrawn.
        dyRoleList = LocalDataService.GetAllDyRoles();
        UpdateUI();
        UpdateCharacterReminderState();
        UpdateEquipmentReminderState();
        UpdateFirstCharge();
    }

    public void OpenGiftPackagePopup()
    {
        GameAudioManager.PlayBGM("ui_click");
        GiftPackagePopup.OpenGiftPackagePopup("限时礼包", OnStoreBackToMainMenu);
    }

    public void OpenCharacterUnlockPopup()
    {
        GameAudioManager.PlayBGM("ui_click");
        CharacterUnlockPopup.OpenCharacterUnlockPopup(OnStoreBackToMainMenu);
    }

    public void OpenVipPopup()
    {
        GameAudioManager.PlayBGM("ui_click");
        VipPopup.ShowVipPopup(OnStoreBackToMainMenu);
    }

    public void OpenDarkWarriorPopup()
    {
        GameAudioManager.PlayBGM("ui_click");
        ItemPackagePopup.OpenItemPackagePopup("超值道具礼包", OnStoreBackToMainMenu, null);
    }

    // GiftPopup's two offers: product 8 grants sp, product 12 its hero bundle.
    public void OpenGiftPopup1()
    {
        GameAudioManager.PlayBGM("ui_click");
        GiftPopup.ShowGiftPopup("体力礼包: 体力x150", 8, OnStoreBackToMainMenu);
    }

    public void OpenGiftPopup2()
    {
        GameAudioManager.PlayBGM("ui_click");
        GiftPopup.ShowGiftPopup("英雄礼包: 英雄2 + 英雄4", 12, OnStoreBackToMainMenu);
    }

    public void UnlockRole()
    {
        // Buys the selected locked role. Prices of 2000 or more are paid in coin and lower ones in
        // diamonds, with a message box when the balance is short. Player data, holding the new
        // balance and characterid, is saved before the role row; then the shared top panel and
        // this screen are redrawn.
        if (!curDyRole.unlock)
        {
            if (curStRole.price >= 2000)
            {
                if (UIManager.playerInfo.coin >= curStRole.price)
                {
                    UIManager.playerInfo.coin -= curStRole.price;
                    UIManager.playerInfo.characterid = curStRole.id;
                    LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                    UIManager.currentCommonPanel.UpdateUI();

                    curDyRole.unlock = true;
                    LocalDataService.UpdateDyRole(curDyRole);
                    UpdateUI();
                }
                else
                {
                    MessageBoxCtrl.ShowUp("金币不足!", null);
                }
            }
            else if (UIManager.playerInfo.diamond >= curStRole.price)
            {
                UIManager.playerInfo.diamond -= curStRole.price;
                UIManager.playerInfo.characterid = curStRole.id;
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                UIManager.currentCommonPanel.UpdateUI();

                curDyRole.unlock = true;
                LocalDataService.UpdateDyRole(curDyRole);
                UpdateUI();
            }
            else
            {
                MessageBoxCtrl.ShowUp("钻石不足!", null);
            }
        }
    }

    public void UpgradeRole()
    {
        // When the upgrade popup calls back, both role tables are read again, the labels and
        // badges are redrawn, and a flash effect is spawned from the UI pool.
        CharacterUpgradePopup.OpenCharacterUpgradePopup(curStRole, curDyRole, () =>
        {
            stRoleList = LocalDataService.GetAllStRoles();
            dyRoleList = LocalDataService.GetAllDyRoles();
            UpdateUI();
            UpdateCharacterReminderState();
            UpdateFirstCharge();

            Component FlashObj = (Component)UIManager.uiPool.Spawn("Effect_Flash");
            FlashObj.GetComponent<Effect_Flash>().Build();
        });
    }

    public void BackToLogo()
    {
        // After showing the logo, both the shared top panel and this menu are closed.
        Logo.ShowLogo();
        UIManager.currentCommonPanel.Close();
        Close();
    }

    public void CloseMask()
    {
        // Hides the mask panel and opens sign-up when the guide step is at least 30 and today's
        // sign-up is not done. It then turns on the 3D camera and replays the role entrance and
        // the mask fade-in.
        this["maskPanel"].target.gameObject.SetActive(false);
        if (UIManager.playerInfo.uiguidestep >= 30 && UIManager.playerInfo.isSignUped == false)
        {
            OpenSignUpUI();
        }
        this["3dcamera"].target.gameObject.SetActive(true);

        player.ShowUp();

        // Mask 动画
        maskFade = StartCoroutine(MaskFadeInYield());
    }

    public IEnumerator MaskFadeInYield()
    {
        // StartCoroutine runs this body up to its first yield before the caller stores the new
        // handle. maskFade therefore still names the previous fade here, and that fade is the one
        // stopped.
        if (maskFade != null)
        {
            StopCoroutine(maskFade);
        }
        float currentAlpha = mask.alpha;

        while (currentAlpha < 0.7f)
        {
            // Alpha rises about 4.66 per second (6.66 * 0.7), so a fade from 0 to 0.7 takes about
            // 0.15 s. The final step is set to exactly 0.7.
            currentAlpha += Time.deltaTime * 6.66f * 0.7f;
            mask.alpha = currentAlpha;
            yield return new WaitForEndOfFrame();
        }

        mask.alpha = 0.7f;
    }

    public void MaskFadeOut()
    {
        maskFade = StartCoroutine(MaskFadeOutYield());
    }

    public IEnumerator MaskFadeOutYield()
    {
        if (maskFade != null)
        {
            StopCoroutine(maskFade);
        }
        // Mirrors the fade-in: it stops the previous fade the same way and moves alpha down to 0
        // at the same rate.
        float currentAlpha = mask.alpha;
        while (currentAlpha > 0f)
        {
            currentAlpha -= Time.deltaTime * 6.66f * 0.7f;
            mask.alpha = currentAlpha;
            yield return new WaitForEndOfFrame();
        }
        mask.alpha = 0;
    }

    private void OnDestroy()
    {
        // If a countdown is running when the menu is destroyed, its chest row is saved with the
        // in-memory state 1.
        if (isUnlocking)
        {
            LocalDataService.UpdateDyChest(dyChestList[unlockingChestIndex - 1]);
        }
    }
}
