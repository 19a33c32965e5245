/*
 * UI for a timed minigame. StartChallenge plays a ready/start intro, then sets a 60-second
 * countdown that Update ticks down; the timer holds while challengeFreezeTime is positive and
 * turns red in the last 10 seconds. At zero, the finish coroutine tells MiniGame1Manager to
 * finish, shakes a time-up label and shows the result. Update then drains the score 2 points per
 * frame, turning every 50 points into an equipment card on top of the extra cards. Once the drain
 * ends, GainReward rolls one random item id from 1 to 4 per card. Pause stops time through
 * Time.timeScale, and Resume and BackToMenu restore it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniGame1UIManager : GameCtrlBase
{
    public static MiniGame1UIManager Instance;
    /// <summary>
    /// Seconds left. Update only counts while this is above 0, so the timer stays idle until
    /// StartChallengeAnimation sets it to 60.
    /// </summary>
    public float challengeTime;
    /// <summary>
    /// While positive, this counts down instead of challengeTime, holding the timer.
    /// </summary>
    public float challengeFreezeTime;
    public TweenScale pauseTs;
    public TweenScale scoreTs;
    public TweenScale countTs;
    public TweenAlpha minusTa;
    public TweenPosition minusTp;
    public TweenAlpha extraTa;
    public TweenPosition extraTp;
    public TweenAlpha aimingTa;
    public TweenScale timerTs;

    bool timeupShake;
    int score;

    //计分用的分数
    int tempScore;
    //装备材料卡的数量
    int equipmentCardCount;
    //额外装备材料卡的数量
    public int extraEquipmentCardCount;
    //以下两个变量为gameover结算部分使用
    bool gameover;
    bool minigameIsOver;

    /// <summary>
    /// Unlike the map panel, this does not call Init; Instance is set later in Start.
    /// </summary>
    public static GameCtrlBase OpenMiniGame1Panel(GameObject parent)
    {
        GameObject GO = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/MiniGame1Panel"));
        GO.name = "MiniGame1Panel";
        MiniGame1UIManager mg1Manager = GO.GetComponent<MiniGame1UIManager>();
        return mg1Manager;
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (challengeFreezeTime > 0)
        {
            challengeFreezeTime -= Time.deltaTime;
            if (challengeTime <= 0) challengeTime = 0;
        }
        else
        {
            if (challengeTime > 0)
            {
                challengeTime -= Time.deltaTime;
                // The timerTs.enabled check keeps the red color and tween from restarting every
                // frame while the tween runs.
                if (challengeTime <= 10)
                {
                    if (!timerTs.enabled)
                    {
                        this["timerColor"].Set(Color.red);
                        timerTs.PlayForward();
                    }
                }
                // challengeTime is clamped to 0 here, so the outer check fails on later frames and
                // ChallengeFinished starts only once.
                if (challengeTime <= 0)
                {
                    challengeTime = 0;
                    ChallengeFinished();
                }
                UpdateTime();
            }
        }
        if (timeupShake)
        {
            // Each frame moves the label to a random point within 20 units of its origin.
            this["timeup"].target.transform.localPosition = UnityEngine.Random.insideUnitCircle * 20;
        }


        //展示装备材料卡的计算动画
        if (gameover)
        {
            // Drains 2 per frame, so speed depends on frame rate. Example: score 130 takes 65
            // frames; tempScore reaches 50 twice for 2 cards, and the last 30 points give nothing.
            // The exact ==50 test works because tempScore steps by 2 from 0.
            if (score <= 0)
            {
                gameover = false;
                minigameIsOver = true;
                this["btnmat"].Set(null);
                this["resultscore"].Set(0);
            }
            else
            {
                //控制每次显示的速度
                score -= 2;
                this["resultscore"].Set(score);

                //每减50分，装备材料卡+1
                tempScore += 2;
                if (tempScore == 50)
                {
                    equipmentCardCount++;
                    tempScore = 0;
                    this["count"].Set("x" + equipmentCardCount);
                    countTs.ResetToBeginning();
                    countTs.PlayForward();
                }
            }
        }
    }

    //开始挑战
    public void StartChallenge()
    {
        StartCoroutine(StartChallengeAnimation());
    }

    IEnumerator StartChallengeAnimation()
    {
        //Ready Go
        MiniGame1Manager.Instance.StartChallenge();
        this["guide"].target.gameObject.SetActive(false);
        this["mask"].target.gameObject.SetActive(false);
        this["ready"].target.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        //1.5s后消失
        this["ready"].target.gameObject.SetActive(false);
        this["start"].target.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        //1.5s后消失并开始读秒
        challengeTime = 60;
        this["start"].target.gameObject.SetActive(false);
    }

    //结束挑战
    public void ChallengeFinished()
    {
        StartCoroutine(ChallengeFinishedAnimation());
    }

    IEnumerator ChallengeFinishedAnimation()
    {
        MiniGame1Manager.Instance.ChallengeFinished();
        //TimeUp 摇晃1.5s
        timeupShake = true;
        this["timer"].Set(0);
        this["timeup"].target.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        //1.5s后消失
        timeupShake = false;
        this["timeup"].target.gameObject.SetActive(false);
        this["result"].target.gameObject.SetActive(true);
        this["mask"].target.gameObject.SetActive(true);
        this["resultscore"].Set(MiniGame1Manager.Instance.score);
        // Extra cards are shown first and added to the total before the drain adds earned cards.
        this["count"].Set("x" + extraEquipmentCardCount);
        equipmentCardCount += extraEquipmentCardCount;
        yield return new WaitForSeconds(1f);
        //呈现成绩1s
        score = MiniGame1Manager.Instance.score;
        gameover = true;
    }

    public void Aiming(Vector3 pos)
    {
        // Projects the world position through the main camera to screen space, then into the UI
        // camera's world space. Only x and y are kept for the marker.
        Vector3 temp = Camera.main.WorldToScreenPoint(pos);
        temp= UICamera.currentCamera.ScreenToWorldPoint(temp);
        this["aiming"].Set(new Vector3(temp.x,temp.y));
        aimingTa.ResetToBeginning();
        aimingTa.PlayForward();
    }

    void UpdateTime()
    {
        this["timer"].Set((int)challengeTime);
    }

    public void TimeMinusAnimation()
    {
        minusTa.ResetToBeginning();
        minusTa.PlayForward();
        minusTp.ResetToBeginning();
        minusTp.PlayForward();
    }

    public void ExtraCardAnimation()
    {
        extraTa.ResetToBeginning();
        extraTa.PlayForward();
        extraTp.ResetToBeginning();
        extraTp.PlayForward();
    }

    public void UpdateScore(int score)
    {
        this["score"].Set(score);
        scoreTs.ResetToBeginning();
        scoreTs.PlayForward();
    }

    public void Pause()
    {
        GameAudioManager.PlayBGM("ui_click");
        this["pause"].target.gameObject.SetActive(true);
        this["mask"].target.gameObject.SetActive(true);
        pauseTs.ResetToBeginning();
        pauseTs.PlayForward();
        // WaitForSeconds uses scaled time, so the intro and finish coroutines also stall while
        // paused.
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
        // Time scale is restored before the scene load so the menu does not start frozen.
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
        // Allowed only after the drain has finished and set minigameIsOver.
        if (!minigameIsOver) return;

        //根据获得的装备材料卡数量给予不同的道具奖励
        Dictionary<int, int> rewards = new Dictionary<int, int>();
        for (int i = 0; i < equipmentCardCount; i++)
        {
            // Random.Range(1, 5) yields 1 to 4. Repeats are summed, so 3 cards could give {2:2,
            // 4:1}.
            int rewardId = UnityEngine.Random.Range(1, 5);
            if (rewards.ContainsKey(rewardId))
            {
                rewards[rewardId]++;
            }
            else
            {
                rewards.Add(rewardId, 1);
            }
        }
        //展现奖励界面
        GainRewardPopup.OpenGainRewardPopup(rewards);
        this["btn_gain"].target.gameObject.SetActive(false);
        this["btn_back"].target.gameObject.SetActive(true);

    }
}
