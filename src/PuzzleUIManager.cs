/*
 * Shows puzzle progress for five worlds of nine pieces each. Init counts the owned pieces per
 * world from UIManager.DyPuzzleList, loads the reward records and draws the counters and the
 * selected world. ChangePuzzle and ChangePuzzleByIndex move the selection, swap the piece texture
 * and tween, then redraw. The shared index picks the world, its tween, its reward record and
 * reward id 22+index. Gain grants the reward once, and only after all nine pieces of that world
 * are owned.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleUIManager : GameCtrlBase
{
    public MeshRenderer[] meshRendererList;

    public TweenScale[] tsList;

    private int index;

    /// <summary>
    /// Holds one owned-piece counter per world, for worlds 0 to 4.
    /// </summary>
    private List<int> puzzleCountList = new List<int>
    {
        0,0,0,0,0
    };

    private int collectCount;

    private List<DyPuzzleReward> dyPuzzleRewards;

    public static GameObject ShowPuzzlePanel(System.Action onClose)
    {
        GameObject obj = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/PuzzlePanel"));
        obj.name = "PuzzlePanel";
        PuzzleUIManager uiCtrl = obj.GetComponent<PuzzleUIManager>();
        uiCtrl.onClose = onClose;
        uiCtrl.Init();
        return obj;
    }

    protected override void Init()
    {
        dyPuzzleRewards = LocalDataService.GetAllDyPuzzleRewards();
        for (int i = 0; i < UIManager.DyPuzzleList.Count; i++)
        {
            // Piece ids are 1-based and grouped in nines, so st_id 12 gives (12-1)/9 = 1, which is
            // world 1. Ids must stay within 1–45 to land in the five counters.
            puzzleCountList[(UIManager.DyPuzzleList[i].st_id - 1) / 9]++;
        }
        UpdateReward();
        UpdatePuzzleCount();
        UpdatePuzzle();
        DataRecorder.OnEvent("拼图界面");

        // Range(0,100) yields 0–99, so 76 of 100 draws show an interstitial ad. This happens only
        // when ads are enabled and the player is not VIP.
        if (UIManager.adEnable && !UIManager.playerInfo.vip && UnityEngine.Random.Range(0, 100) <= 75)
        {
            ADManager.PlayInterstitialAd();
        }
        base.Init();
    }

    private void UpdateReward()
    {
        // The reward follows the world: world 0 shows card22 and pig2, and world 4 shows card26
        // and pig6.
        this["rewardicon"].Set("card" + (22 + index));
        this["rewardname"].Set("pig" + (2 + index));
    }

    private void UpdatePuzzleCount()
    {
        for (int i = 0; i < puzzleCountList.Count; i++)
        {
            this["world" + (i + 1) + "count"].Set(puzzleCountList[i] + "/9");
            // A complete world (9/9) gets a null material, and any other count gets the 2DGray
            // material.
            this["world" + (i + 1) + "bg"].Set(puzzleCountList[i] == 9 ? null : Resources.Load<Material>("2DGray"));
        }
    }

    private void UpdatePuzzle()
    {
        // collectCount is rebuilt here for the shown world, and Gain relies on it. Every piece is
        // dimmed first so pieces lit for the previous world do not stay on.
        collectCount = 0;
        for (int i = 0; i < meshRendererList.Length; i++)
        {
            meshRendererList[i].material.SetFloat("_Color", 0);
        }
        for (int i = 0; i < UIManager.DyPuzzleList.Count; i++)
        {
            if ((UIManager.DyPuzzleList[i].st_id - 1) / 9 == index)
            {
                // An owned piece lights the slot at (st_id-1)%9, so st_id 12 lights slot 2 of
                // world 1.
                meshRendererList[(UIManager.DyPuzzleList[i].st_id - 1) % 9].material.SetFloat("_Color", 1);
                collectCount++;
            }
        }
        // A reward already gained shows btn_2. Otherwise the button shows btn_1, white only when
        // all nine pieces are collected and gray before that.
        if (dyPuzzleRewards[index].gain)
        {
            this["btngain"].Set("btn_2");
            this["btngaincolor"].Set(Color.white);
        }
        else
        {
            this["btngain"].Set("btn_1");
            this["btngaincolor"].Set(collectCount == 9 ? Color.white : Color.gray);
        }
    }

    public void ChangePuzzle(string direction)
    {
        if (index != -1)
        {
            tsList[index].enabled = false;
            tsList[index].ResetToBeginning();
        }
        // direction is parsed as a signed step, such as "-1" or "1". The result wraps within 0–4,
        // so a step of -1 from 0 gives 4.
        index += int.Parse(direction);
        if (index < 0)
        {
            index = 4;
        }
        else if (index > 4)
        {
            index = 0;
        }
        tsList[index].ResetToBeginning();
        tsList[index].PlayForward();
        for (int i = 0; i < meshRendererList.Length; i++)
        {
            meshRendererList[i].material.SetTexture("_MainTex", Resources.Load<Texture2D>("UIPrefabs/MainMenu/WorldPuzzle" + (index + 1)));
        }
        UpdateReward();
        UpdatePuzzle();
    }

    public void ChangePuzzleByIndex(string direction)
    {
        // Here direction is a 1-based world number. Picking the world already shown does nothing.
        if (index != int.Parse(direction) - 1)
        {
            tsList[index].enabled = false;
            tsList[index].ResetToBeginning();
            index = int.Parse(direction) - 1;
            tsList[index].ResetToBeginning();
            tsList[index].PlayForward();
            for (int i = 0; i < meshRendererList.Length; i++)
            {
                meshRendererList[i].material.SetTexture("_MainTex", Resources.Load<Texture2D>("UIPrefabs/MainMenu/WorldPuzzle" + (index + 1)));
            }
            UpdateReward();
            UpdatePuzzle();
        }
    }

    public void Gain()
    {
        // Gain requires a full world and an ungained reward. The gained flag is saved before the
        // popup opens with one item of id 22+index.
        if (collectCount != 9 || dyPuzzleRewards[index].gain)
        {
            return;
        }
        dyPuzzleRewards[index].gain = true;
        LocalDataService.UpdateDyPuzzleReward(dyPuzzleRewards[index]);
        GainRewardPopup.OpenGainRewardPopup(new Dictionary<int, int>() { { 22 + index, 1 } });
        this["btngain"].Set("btn_2");
        this["btngaincolor"].Set(Color.white);
    }
}
