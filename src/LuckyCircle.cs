/*
 * Runs a six-slot prize wheel tied to the player's wheel level and experience. Opening it draws
 * the level bar, rolls six rewards for the current level and shuffles them into the slots. A spin
 * is paid with 50 coins or started after an interstitial ad; it picks a slot index and a target
 * angle, Update spins freely for one second, and then the TweenRotation finishes the turn.
 * TurnCallBack grants the chosen slot's reward, rolls a new set of rewards once the popup closes,
 * and animates the experience gain, raising the level and saving player data.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// 幸运轮盘
/// </summary>
public class LuckyCircle : GameCtrlBase
{
    /// <summary>
    /// Init runs before the object is returned, so the slots are already filled when the caller
    /// gets it.
    /// </summary>
    public static GameObject ShowLuckyCircle(GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Map/LuckyCircle"));
        go.name = "LuckyCircle";
        LuckyCircle circle = go.GetComponent<LuckyCircle>();
        circle.Init();
        return go;
    }
    protected override void Init()
    {
        InitLuckyCircleLv();
        UpdateUI();
        base.Init();
    }
    /// <summary>
    /// 奖励物品Id列表
    /// </summary>
    List<int> rewardIdList = new List<int>();
    /// <summary>
    /// 奖励物品数量列表
    /// </summary>
    List<int> rewardCountList = new List<int>();
    /// <summary>
    /// The same six rewards as rewardIdList and rewardCountList, in shuffled order; entry i is slot
    /// i+1 on screen, and rewardIndex picks from these lists.
    /// </summary>
    List<int> randomRewardIdList = new List<int>();
    List<int> randomRewardCountList = new List<int>();
    /// <summary>
    /// The next level needs lv*lv + 2*lv + 15 experience, e.g. 18 at level 1. The bar's x runs from
    /// -495 when empty to 0 when full, so 9 of 18 gives -247.5.
    /// </summary>
    void InitLuckyCircleLv()
    {
        //更新幸运轮盘等级相关的文字和经验条
        this["lvbar"].Set(new Vector2(-495f + (UIManager.playerInfo.luckycircleExp) /
            (UIManager.playerInfo.luckycircleLv * UIManager.playerInfo.luckycircleLv + UIManager.playerInfo.luckycircleLv * 2f + 15f) * 495f, 0f));
        this["lv"].Set("level" + UIManager.playerInfo.luckycircleLv + "     " +
            UIManager.playerInfo.luckycircleExp + "/" + (UIManager.playerInfo.luckycircleLv * UIManager.playerInfo.luckycircleLv + UIManager.playerInfo.luckycircleLv * 2f + 15f));
    }
    void UpdateUI()
    {
        rewardIdList.Clear();
        rewardCountList.Clear();
        rewardIdList.Add(40);
        // At level 1 this is floor(50 * f) with f in 0.6..1.4, so 30 to 70.
        rewardCountList.Add(Mathf.FloorToInt((50 + (UIManager.playerInfo.luckycircleLv - 1) * 5) * UnityEngine.Random.Range(0.6f, 1.4f)));
        rewardIdList.Add(41);
        rewardCountList.Add(Mathf.FloorToInt((3 + (UIManager.playerInfo.luckycircleLv - 1)) * UnityEngine.Random.Range(0.6f, 1.4f)));
        // Random.Range with int bounds excludes the upper one, so these ids come from 37..39, 1..4
        // and 5..12.
        rewardIdList.Add(UnityEngine.Random.Range(37, 40));
        rewardCountList.Add(Mathf.FloorToInt(1 + (UIManager.playerInfo.luckycircleLv - 1) * 0.2f));
        rewardIdList.Add(UnityEngine.Random.Range(1, 5));
        // The upper bound is floor(1 + (lv-1)*0.5)*2 + 1, so at level 1 this is Range(1, 3),
        // giving 1 or 2.
        rewardCountList.Add(UnityEngine.Random.Range(1, (Mathf.FloorToInt((1 + (UIManager.playerInfo.luckycircleLv - 1) * 0.5f)) * 2 + 1)));
        rewardIdList.Add(UnityEngine.Random.Range(5, 13));
        rewardCountList.Add(UnityEngine.Random.Range(1, (Mathf.FloorToInt((1 + (UIManager.playerInfo.luckycircleLv - 1) * 0.5f)) * 2 + 1)));
        // Levels 3, 7, 11, 15 and 19 give one of ids 22..26 with count 1 as the sixth reward; any
        // other level gets id 42 with count floor((lv+1) * 0.5..1.5).
        switch (UIManager.playerInfo.luckycircleLv)
        {
            case 3:
                rewardIdList.Add(22);
                rewardCountList.Add(1);
                break;
            case 7:
                rewardIdList.Add(23);
                rewardCountList.Add(1);
                break;
            case 11:
                rewardIdList.Add(24);
                rewardCountList.Add(1);
                break;
            case 15:
                rewardIdList.Add(25);
                rewardCountList.Add(1);
                break;
            case 19:
                rewardIdList.Add(26);
                rewardCountList.Add(1);
                break;
            default:
                rewardIdList.Add(42);
                rewardCountList.Add(Mathf.FloorToInt((UIManager.playerInfo.luckycircleLv + 1) * UnityEngine.Random.Range(0.5f, 1.5f)));
                break;
        }
        int[] temy = new int[] { 0, 1, 2, 3, 4, 5 };
        List<int> temlist = new List<int>();
        temlist.AddRange(temy);
        randomRewardIdList.Clear();
        randomRewardCountList.Clear();
        // Takes a random remaining index out of 0..5 until none are left, so each reward lands in
        // exactly one slot. Remove works by value, which is enough here because the indices are
        // distinct.
        while (temlist.Count > 0)
        {
            int random = UnityEngine.Random.Range(0, temlist.Count);
            randomRewardIdList.Add(rewardIdList[temlist[random]]);
            randomRewardCountList.Add(rewardCountList[temlist[random]]);
            temlist.Remove(temlist[random]);
        }
        for (int i = 0; i < randomRewardIdList.Count; i++)
        {
            // Ids 22 to 26 show only their name; the others append "x" and the count.
            this["item" + (i + 1) + "name"].Set(randomRewardIdList[i] >= 22 && randomRewardIdList[i] <= 26 ?
                UIManager.rewardNames[randomRewardIdList[i]] : UIManager.rewardNames[randomRewardIdList[i]] + "x" + randomRewardCountList[i]);
            this["item" + (i + 1) + "icon"].Set("card" + randomRewardIdList[i]);
        }
    }
    /// <summary>
    /// 是否正在旋转
    /// </summary>
    bool isTurning = false;
    /// <summary>
    /// 旋转停止前时间
    /// </summary>
    float turningTime = 2f;
    /// <summary>
    /// 旋转角度
    /// </summary>
    float angle = 0f;
    /// <summary>
    /// 结束时角度
    /// </summary>
    float result = 0f;
    /// <summary>
    /// 结果序号
    /// </summary>
    int rewardIndex = 0;
    public TweenRotation circleTr;
    public void TurnTheCircle()
    {
        if (isTurning)
        {
            return;
        }
        // A spin already in progress, or fewer than 50 coins, returns without charging.
        if (UIManager.playerInfo.coin < 50)
        {
            MessageBoxCtrl.ShowUp("金币不足!", null);
            return;
        }
        UIManager.playerInfo.coin -= 50;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        UIManager.currentCommonPanel.UpdateUI();
        isTurning = true;
        turningTime = 1f;
        angle = 0f;
        rewardIndex = UnityEngine.Random.Range(0, 6);
        // Slot k sits at -60*k degrees, and four extra full turns are subtracted so the tween
        // keeps rotating; e.g. index 2 gives -120 - 1440 = -1560.
        result = rewardIndex * (-60) - 360 * 4;
    }
    public void TurnTheCircleByAD()
    {
        if (isTurning)
        {
            return;
        }
        // Sets up the same spin as TurnTheCircle but takes no coins; the spin starts only inside
        // the callback given to PlayInterstitialAd.
        ADManager.PlayInterstitialAd(() =>
            {
                isTurning = true;
                turningTime = 1f;
                angle = 0f;
                rewardIndex = UnityEngine.Random.Range(0, 6);
                result = rewardIndex * (-60) - 360 * 4;
            }, null);
    }
    /// <summary>
    /// 一轮结束回调
    /// </summary>
    public void TurnCallBack()
    {
        if (isTurning)
        {
            isTurning = false;
            // Adding back 1440 degrees leaves the circle at the slot angle itself, e.g. -120 for
            // index 2.
            this["circle"].Set(Vector3.forward * (result + 360 * 4));
            Dictionary<int, int> temDic = new Dictionary<int, int>();
            temDic.Add(randomRewardIdList[rewardIndex], randomRewardCountList[rewardIndex]);
            //根据奖励类型获得对应物品
            GainRewardPopup.OpenGainRewardPopup(temDic, () =>
            {
                UpdateUI();
            });
            //经验值更新
            StartCoroutine(ExpChangingAnimation(UIManager.playerInfo.luckycircleExp, UnityEngine.Random.Range(Mathf.FloorToInt(1 + (UIManager.playerInfo.luckycircleLv - 1) * 0.25f), Mathf.FloorToInt((4 + (UIManager.playerInfo.luckycircleLv - 1) * 0.334f))), UIManager.playerInfo.luckycircleLv));
        }
    }
    void Update()
    {
        if (isTurning)
        {
            // turningTime is reduced only while it is positive, so the tween branch runs in the
            // one frame where it crosses zero.
            if (turningTime > 0)
            {
                turningTime -= Time.deltaTime;
                if (turningTime > 0)
                {
                    // The free spin turns three full rotations per second, in the negative z
                    // direction.
                    angle -= Time.deltaTime * 3 * 360f;
                    this["circle"].Set(Vector3.forward * angle);
                }
                else
                {
                    circleTr.ResetToBeginning();
                    circleTr.from = Vector3.forward * angle;
                    circleTr.to = Vector3.forward * result;
                    circleTr.PlayForward();
                }
            }
        }
    }
    /// <summary>
    /// Moves the bar over 0.5 s from exp to exp + expPlus. If the sum reaches the threshold, the
    /// bar fills, the level rises, exp resets and a new coroutine carries the surplus into the next
    /// level. For example, at level 1, 16 + 3 reaches 18, so the wheel becomes level 2 and animates
    /// 1 of 23.
    /// </summary>
    IEnumerator ExpChangingAnimation(int exp, int expPlus, int level)
    {
        int totalExp = exp + expPlus;
        float levelUpExp = (level) * (level) + (level) * 2f + 15f;
        float startTime = Time.time;
        float endTime = 0;
        if (totalExp < levelUpExp)
        {
            while (endTime < 1)
            {
                endTime = (Time.time - startTime) / 0.5f;
                this["lvbar"].Set(new Vector2(Mathf.Lerp(-495f + (exp) / levelUpExp * 495f, -495f + totalExp / levelUpExp * 495f, endTime), 0f));
                yield return new WaitForFixedUpdate();
            }
            UIManager.playerInfo.luckycircleExp = totalExp;
        }
        else
        {
            while (endTime < 1)
            {
                endTime = (Time.time - startTime) / 0.5f;
                this["lvbar"].Set(new Vector2(Mathf.Lerp(-495f + (exp) / levelUpExp * 495f, -495f + levelUpExp / levelUpExp * 495f, endTime), 0f));
                yield return new WaitForFixedUpdate();
            }
            UIManager.playerInfo.luckycircleLv++;
            UIManager.playerInfo.luckycircleExp = 0;
            InitLuckyCircleLv();
            StartCoroutine(ExpChangingAnimation(0, (int)(totalExp - levelUpExp), level + 1));
        }
        // Runs after either branch, redrawing the bar text and writing player data.
        InitLuckyCircleLv();
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
    }
}
