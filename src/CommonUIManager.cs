/*
 * Shows the player's coin, diamond and sp in the menu top bar and refills sp over time. RestoreSp
 * turns the time since lastRestoreSpTime into whole sp points, saves them, and sets
 * lastRestoreSpLeftTime for the countdown. Init runs it once before the first draw, and a
 * coroutine repeats it and the redraw every second.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The top bar over the menu screens: coin, diamond and sp, the settings button, and sp coming
/// back one every SpRestoreSeconds from lastRestoreSpTime while below MaxSp.
/// </summary>
public class CommonUIManager : GameCtrlBase
{
    public const int MaxSp = 30;

    public const int SpRestoreSeconds = 300;

    public static CommonUIManager OpenCommonPanel(GameObject parent)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Common/CommonPanel"));
        panel.name = "CommonPanel";
        CommonUIManager ctrl = panel.GetComponent<CommonUIManager>();
        ctrl.Init();
        return ctrl;
    }

    protected override void Init()
    {
        RestoreSp(DateTime.Now);
        UpdateUI();
        StartCoroutine(RestoreSpYield());
        base.Init();
    }

    public void UpdateUI()
    {
        this["coin"].Set(UIManager.playerInfo.coin);
        this["diamond"].Set(UIManager.playerInfo.diamond);
        this["sp"].Set(UIManager.playerInfo.sp + "/" + MaxSp);
        // The countdown is blank while sp is full.
        this["sptime"].Set(UIManager.playerInfo.sp >= MaxSp ? string.Empty : MyTools.ParseSecondsToHHMMSS(UIManager.playerInfo.lastRestoreSpLeftTime));
    }

    private IEnumerator RestoreSpYield()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            RestoreSp(DateTime.Now);
            UpdateUI();
        }
    }

    /// <summary>
    /// Adds the sp earned since lastRestoreSpTime and moves that time on by what was earned;
    /// lastRestoreSpLeftTime is the seconds to the next one.
    /// </summary>
    public static void RestoreSp(DateTime now)
    {
        PlayerInfo playerInfo = UIManager.playerInfo;
        if (playerInfo.sp >= MaxSp)
        {
            playerInfo.lastRestoreSpLeftTime = 0;
            return;
        }
        DateTime last;
        // An unreadable stamp, or one later than now (the clock set back), restarts the count from
        // now.
        if (!DateTime.TryParse(playerInfo.lastRestoreSpTime, out last) || last > now)
        {
            playerInfo.lastRestoreSpTime = now.ToString();
            LocalDataService.UpdatePlayerInfo(playerInfo);
            last = now;
        }
        // The clamp keeps a very old stamp from overflowing the int.
        int elapsed = (int)Math.Min(int.MaxValue, (now - last).TotalSeconds);
        // For example, with sp 10 and 730 s elapsed, 2 points are earned, giving sp 12. The stamp
        // moves 600 s, so the leftover 130 s keeps counting and the next point is 170 s away.
        int earned = elapsed / SpRestoreSeconds;
        if (earned > 0)
        {
            // Sp is capped at MaxSp, but the stamp still moves by every point earned.
            playerInfo.sp = Math.Min(MaxSp, playerInfo.sp + earned);
            playerInfo.lastRestoreSpTime = last.AddSeconds((double)earned * SpRestoreSeconds).ToString();
            LocalDataService.UpdatePlayerInfo(playerInfo);
        }
        playerInfo.lastRestoreSpLeftTime = SpRestoreSeconds - elapsed % SpRestoreSeconds;
    }

    public void OpenSetting()
    {
        GameAudioManager.PlayBGM("ui_click");
        SettingUIManager.ShowSettingPanel(UIManager.popupRoot, null);
    }

    public void UIShowUpAnimation()
    {
        this["bar"].target.GetComponent<TweenPosition>().PlayForward();
    }

    public void UIDismissAnimation()
    {
        this["bar"].target.GetComponent<TweenPosition>().PlayReverse();
    }
}
