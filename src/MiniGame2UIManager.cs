/*
 * UI for a card minigame built around the role chosen in MiniGame2Manager. Start fills the role's
 * card icons and names. The progress bar grows 115 units per correct answer and lights a point at
 * 2, 4 and 8. Success shows the earned cards one by one with a running reward count; failure shows
 * a failure panel. The reward is 2, 8 or 24 of item roleId+4, depending on correct count, and
 * GainRewardInAdvance starts the success sequence early once 2 are correct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGame2UIManager : GameCtrlBase
{
    public static MiniGame2UIManager Instance;
    public TweenScale pauseTs;
    public TweenAlpha[] progressTas;
    public UISprite progress;
    public TweenPosition rewardTp;
    public TweenScale countTs;
    bool minigameIsOver;

    public static GameCtrlBase OpenMiniGame2Panel(GameObject parent)
    {
        GameObject GO = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/MiniGame2Panel"));
        GO.name = "MiniGame2Panel";
        MiniGame2UIManager mg2Manager = GO.GetComponent<MiniGame2UIManager>();
        return mg2Manager;
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        InitUI();
    }

    void InitUI()
    {
        // Card sprites are named "card" plus roleId+4, the same number used as the reward key in
        // GainReward.
        StRole dyRole = LocalDataService.GetStRoleById(MiniGame2Manager.Instance.roleId);
        for (int i = 1; i <= 3; i++)
        {
            this["icon" + i].Set("card" + (MiniGame2Manager.Instance.roleId + 4));
            this["name" + i].Set(dyRole.name);
        }
    }

    public void StartChallenge()
    {
        this["guide"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        StartCoroutine(MiniGame2Manager.Instance.StartChallenge());
    }

    /// <summary>
    /// Grows 5 units per frame, then snaps to the exact end width, for example 345 for 3 correct.
    /// Mathf.Log base 2 maps 2, 4 and 8 to points 1 to 3 and tweens 0 to 2.
    /// </summary>
    public IEnumerator ProgressBarAnimation()
    {
        int endWidth = 115 * MiniGame2Manager.Instance.correctCount;
        int currentWidth = progress.width;
        while (currentWidth < endWidth)
        {
            currentWidth += 5;
            this["progressbar"].Set(currentWidth);
            yield return new WaitForEndOfFrame();
        }
        this["progressbar"].Set(endWidth);
        switch (MiniGame2Manager.Instance.correctCount)
        {
            case 2:
            case 4:
            case 8:
                this["point" + (int)Mathf.Log(MiniGame2Manager.Instance.correctCount, 2)].Set(Color.white);
                progressTas[(int)Mathf.Log(MiniGame2Manager.Instance.correctCount, 2) - 1].PlayForward();
                break;
        }
    }

    //结束挑战
    public void ChallengeFinished(bool success)
    {
        if (success)
            StartCoroutine(ChallengeFinishedAnimation());
        else
        {
            this["failed"].target.gameObject.SetActive(true);
            this["mask"].target.gameObject.SetActive(true);
        }
    }

    IEnumerator ChallengeFinishedAnimation()
    {
        this["success"].target.gameObject.SetActive(true);
        this["mask"].target.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        this["card"].Set("card" + (MiniGame2Manager.Instance.roleId + 4));
        // Shows one card per correct answer at 0.25-second steps. At the 2nd, 4th and 8th card the
        // count label steps to 2, 8 and 24, matching GainReward's thresholds.
        for (int i = 0; i < MiniGame2Manager.Instance.correctCount; i++)
        {
            this["card" + (i + 1)].Set("card" + (MiniGame2Manager.Instance.roleId + 4));
            this["resultCardGrid"].target.transform.GetChild(i).gameObject.SetActive(true);
            this["resultCardGrid"].Set(true);
            if (i == 1 || i == 3 || i == 7)
            {
                this["count"].Set("x" + (i + 1 >= 8 ? 24 : (i + 1 >= 4 ? 8 : 2)));
                countTs.ResetToBeginning();
                countTs.PlayForward();
            }
            yield return new WaitForSeconds(0.25f);
        }
        this["btnmat"].Set(null);
        // Set only after every card has been shown, which unlocks GainReward.
        minigameIsOver = true;
    }

    public void Pause()
    {
        GameAudioManager.PlayBGM("ui_click");
        this["pause"].target.gameObject.SetActive(true);
        this["mask"].target.gameObject.SetActive(true);
        pauseTs.ResetToBeginning();
        pauseTs.PlayForward();
        Time.timeScale = 0;
    }

    public void Resume()
    {
        GameAudioManager.PlayBGM("ui_click");
        this["pause"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void BackToMenu()
    {
        GameAudioManager.PlayBGM("ui_click");
        MainMenuUIManager.goToChallenge = true;
        Time.timeScale = 1;
        UIManager.dontNeedLogo = true;
        QualitySettings.vSyncCount = 1;
        MiniGameManager.Instance.UnloadSpawnPool();
        Loading.NextScene = "UI";
        Loading.EnterLoadingScene();
        Close();
    }

    public void GainReward()
    {
        if (!minigameIsOver) return;

        // 8 or more correct gives 24, 4 to 7 gives 8, and fewer gives 2. For example, 5 gives 8.
        int rewardCount = MiniGame2Manager.Instance.correctCount >= 8 ? 24 : (MiniGame2Manager.Instance.correctCount >= 4 ? 8 : 2);

        //增加奖励
        Dictionary<int, int> rewards = new Dictionary<int, int>();
        rewards.Add(MiniGame2Manager.Instance.roleId+4, rewardCount);
        //展现奖励界面
        GainRewardPopup.OpenGainRewardPopup(rewards);
        this["btn_gain"].target.gameObject.SetActive(false);
        this["btn_back"].target.gameObject.SetActive(true);
    }

    public void GainRewardInAdvance()
    {
        // Fewer than 2 correct earns nothing, so the early finish is refused.
        if (MiniGame2Manager.Instance.correctCount < 2) return;
        StartCoroutine(ChallengeFinishedAnimation());
    }
}
