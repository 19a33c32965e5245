/*
 * Builds the level result screen and runs the end-of-level rewards and record keeping.
 * OpenMainGameResultPanel creates the panel, and Init then resets time and cameras, closes the
 * game UI, stops game audio and calls GameFinish on the Android activity. LevelSettelment branches
 * on win or loss. A win shows the star goals, starts NormalSettlement, grants coins, a chest and
 * buff totals, and rolls RandomReward; a loss grants stamina. PuzzleSettle then plays the puzzle
 * piece animation and falls through to CollecitonSettlement when no piece was found, which in turn
 * calls BackToMenu when no collection item was found. The fields stMap, dyMap, victory and pass
 * are shared across these steps and read again by BackToMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CardboardMapping;

/// <summary>
/// 主角结算界面管理器
/// </summary>
public class MainGameResultUIManager : GameCtrlBase
{
    /// <summary>
    /// Holds the level's base coin reward, which is set from stMap.coin on a win.
    /// </summary>
    [System.Serializable]
    public class SettlementData
    {
        public int coin { get; set; }
    }

    public SettlementData settlementData = new SettlementData();

    /// <summary>
    /// Result data taken from LevelManager at settlement time. It supplies Hp, PlayTime and
    /// ComboMax for the star checks.
    /// </summary>
    private SettleData data;
    private StMap stMap;
    /// <summary>
    /// This is null when no record exists for the level yet. NormalSettlement and
    /// PuzzleSettlementment insert a record in that case and update it otherwise.
    /// </summary>
    private DyMap dyMap;
    private int starCount;
    private UIPlayerCtrl player3d;
    private bool victory;
    /// <summary>
    /// Set to true only when NormalSettlement creates the next level's record. BackToMenu uses it
    /// to move lastMapId forward.
    /// </summary>
    private bool pass;

    public TweenScale victoryLabel;

    public MeshRenderer[] puzzleMr;
    /// <summary>
    /// Filled from the TweenPosition components on puzzleTex. Entries 0 and 1 are used.
    /// </summary>
    private TweenPosition[] puzzleTp;
    public TweenScale puzzleCountTs;

    public TweenScale collectionCountTs;

    public static GameObject OpenMainGameResultPanel(GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, (GameObject)Resources.Load("UIPrefabs/MainGame/MainGameResultPanel"));
        go.name = "MainGameResultPanel";
        MainGameResultUIManager gameCtrl = go.GetComponent<MainGameResultUIManager>();
        gameCtrl.Init();
        return go;
    }
    protected override void Init()
    {
        UpdateUI();

        base.Init();
    }
    private void UpdateUI()
    {
        // Time scale is reset to 1 before any coroutine starts, because WaitForSeconds uses scaled
        // time. With a scale of 0, the settlement coroutines would never resume.
        Time.timeScale = 1.0f;
        LevelManager.Instance.UnloadSpawnPool();

        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

        //关闭所有摄像机
        LevelManager.Instance.sceneCamera.DisableAllCameras();

        LevelSettelment();

        MainGameUIManager.Instance.Close();

        if (GameAudioManager.gamebgm)
        {
            Destroy(GameAudioManager.gamebgm.gameObject);
            GameAudioManager.gamebgm = null;
        }
        if (PlayerController.curPlayer.runAudio != null)
        {
            GameAudioManager.DestroyAudio(PlayerController.curPlayer.runAudio);
        }
        // The using blocks dispose the JNI handles after GameFinish is called on the current
        // activity.
        using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj = up.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            obj.Call("GameFinish");
        }

    }
    private void LevelSettelment()
    {
        data = LevelManager.Instance.GetResultData();
        stMap = LocalDataService.GetStMapById(LevelManager.Instance.MCurrentLevel);
        // May return null if the level has no record yet.
        dyMap = LocalDataService.GetDyMapById(stMap.id);
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Win)//关卡模式通关
        {
            victory = true;
            this["victory"].target.gameObject.SetActive(true);

            // The model name is built from the player's characterid.
            player3d = UIPlayerCtrl.ShowUIPlayer(this["3dpos_victory"].target.gameObject, "Pig" + UIManager.playerInfo.characterid, "3DUI");

            this["target1_victory"].Set("血量高于" + stMap.star1 + "%");
            this["target2_victory"].Set("时间少于" + stMap.star2 + "秒");
            this["target3_victory"].Set("连击数高于" + stMap.star3 + "");

            this["time_victory"].Set(MyTools.ParseSecondsToHHMMSS((int)data.PlayTime));

            //记录相关数据
            StartCoroutine(NormalSettlement());

            settlementData.coin = stMap.coin;
            // The label shows the level coins plus the buff coins. For example, 100 + 30 shows
            // "x130".
            this["coin"].Set("金币 x" + (settlementData.coin + LevelManager.Instance.buffManager.Coin));

            //随机稀有程度
            int p = Random.Range(1, 101);
            // Maps p in 1..100 to a chest rarity: 1–50 gives 1 (50%), 51–80 gives 2 (30%) and
            // 81–100 gives 3 (20%).
            int i = p >= 1 && p <= 50 ? 1 : p >= 51 && p <= 80 ? 2 : 3;
            StChest stChest = LocalDataService.GetStChestById(i);
            this["chest"].Set(stChest.name);
            this["chesticon"].Set("chest" + i);

            // The new chest goes into the first slot whose state is -1, which is reset to state 0
            // with an empty unlock time. If no such slot exists, no chest is stored and the
            // warning is shown.
            bool empty = false;
            List<DyChest> dyChestList = LocalDataService.GetAllDyChests();
            for (int k = 0; k < dyChestList.Count; k++)
            {
                if (dyChestList[k].state == -1)
                {
                    empty = true;
                    dyChestList[k].st_id = stChest.id;
                    dyChestList[k].state = 0;
                    dyChestList[k].unlocktime = string.Empty;

                    LocalDataService.UpdateDyChest(dyChestList[k]);
                    break;
                }
            }
            this["warning"].target.gameObject.SetActive(!empty);

            // Both coin amounts are always added. Diamonds and stamina from buffs are added only
            // when they are positive. Everything is saved once afterwards.
            UIManager.playerInfo.coin += settlementData.coin;
            UIManager.playerInfo.coin += LevelManager.Instance.buffManager.Coin;
            if (LevelManager.Instance.buffManager.Diamond > 0)
            {
                UIManager.playerInfo.diamond += LevelManager.Instance.buffManager.Diamond;
            }
            if (LevelManager.Instance.buffManager.Sp > 0)
            {
                UIManager.playerInfo.sp += LevelManager.Instance.buffManager.Sp;
            }
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

            // The reward popup's tier is rolled separately from the chest rarity above.
            RandomReward();

            #region 数据统计
            DataRecorder.OnComplete(stMap.id);
            #endregion
        }
        else if (LevelManager.Instance.GameState == Game_State_Enum.S_Over)//关卡模式失败
        {
            victory = false;
            this["defeat"].target.gameObject.SetActive(true);

            player3d = UIPlayerCtrl.ShowUIPlayer(this["3dpos_defeat"].target.gameObject, "Pig" + UIManager.playerInfo.characterid, "3DUI");

            this["target1_defeat"].Set("血量高于" + stMap.star1 + "%");
            this["target2_defeat"].Set("时间少于" + stMap.star2 + "秒");
            this["target3_defeat"].Set("连击数高于" + stMap.star3 + "");
            this["time_defeat"].Set(MyTools.ParseSecondsToHHMMSS((int)data.PlayTime));

            // A loss still grants 4 stamina, and this is saved at once.
            UIManager.playerInfo.sp += 4;
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

            #region 数据统计
            DataRecorder.OnFailed(stMap.id);
            #endregion
        }
    }
    /// <summary>
    /// 随机宝箱奖励
    /// </summary>
    private void RandomReward()
    {
        // Maps reward key to amount. Every key picked must be new, because Dictionary.Add throws
        // on a duplicate key.
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        List<int> list = new List<int>();
        int random = 0;

        // Picks tier 0, 1 or 2, which selects the reward tables and pick counts.
        int index = Random.Range(0, 3);

        // Holds positions 0..Count-1 in the tier's special reward table.
        for (int i = 0; i < UIManager.ChestSpecialReward[index].Count; i++)
        {
            list.Add(i);
        }
        // Each pick repeats until it lands on a key not yet in the dictionary, so special rewards
        // never repeat.
        for (int i = 0; i < UIManager.ChestSpecialRewardCount[index]; i++)
        {
            int n = 0;
            switch (index + 1)
            {
                case 1:
                    do
                    {
                        n = list[Random.Range(0, list.Count)];
                    } while (dictionary.ContainsKey(MyTools.GetDictionaryKeyByIndex(UIManager.ChestSpecialReward[index], n)));
                    dictionary.Add(MyTools.GetDictionaryKeyByIndex(UIManager.ChestSpecialReward[index], n), MyTools.GetDictionaryValueByIndex(UIManager.ChestSpecialReward[index], n));
                    break;
                case 2:
                    do
                    {
                        // Tier 2 odds: 1–8 (8%) gives position 0, 9–12 (4%) gives position 1, and
                        // the rest picks evenly among positions 2 and up.
                        random = Random.Range(1, 101);
                        if (random >= 1 && random <= 8)
                            n = 0;
                        else if (random >= 9 && random <= 12)
                            n = 1;
                        else
                            n = list[Random.Range(2, list.Count)];
                    } while (dictionary.ContainsKey(MyTools.GetDictionaryKeyByIndex(UIManager.ChestSpecialReward[index], n)));
                    dictionary.Add(MyTools.GetDictionaryKeyByIndex(UIManager.ChestSpecialReward[index], n), MyTools.GetDictionaryValueByIndex(UIManager.ChestSpecialReward[index], n));
                    break;
                case 3:
                    do
                    {
                        // Tier 3 odds: 8% gives position 0, 4% gives position 1, 2% gives position
                        // 2, 1% gives position 3, and the rest picks evenly from position 4 up.
                        random = Random.Range(1, 101);
                        if (random >= 1 && random <= 8)
                            n = 0;
                        else if (random >= 9 && random <= 12)
                            n = 1;
                        else if (random >= 13 && random <= 14)
                            n = 2;
                        else if (random == 15)
                            n = 3;
                        else
                            n = list[Random.Range(4, list.Count)];
                    } while (dictionary.ContainsKey(MyTools.GetDictionaryKeyByIndex(UIManager.ChestSpecialReward[index], n)));
                    dictionary.Add(MyTools.GetDictionaryKeyByIndex(UIManager.ChestSpecialReward[index], n), MyTools.GetDictionaryValueByIndex(UIManager.ChestSpecialReward[index], n));
                    break;
            }
        }
        // Normal rewards are drawn without replacement by removing each chosen position. Their
        // keys must also differ from the special keys picked above, or Add throws.
        list = new List<int>();
        for (int i = 0; i < UIManager.ChestNormalReward[index].Count; i++)
        {
            list.Add(i);
        }
        for (int i = 0; i < UIManager.ChestNormalRewardCount[index]; i++)
        {
            int n = list[Random.Range(0, list.Count)];
            dictionary.Add(MyTools.GetDictionaryKeyByIndex(UIManager.ChestNormalReward[index], n), MyTools.GetDictionaryValueByIndex(UIManager.ChestNormalReward[index], n));
            list.Remove(n);
        }

        // The popup is opened with no close callback.
        GainRewardPopup.OpenGainRewardPopup(dictionary, null);
    }

    /// <summary>
    /// The first pass computes the star count and saves it before any wait. The second pass repeats
    /// the same three checks half a second apart to light the stars one by one.
    /// </summary>
    IEnumerator NormalSettlement()
    {
        #region 关卡记录
        starCount = 0;
        // The float cast makes this a percentage. For example, Hp 60 of max 200 gives 30, which is
        // then compared with star1.
        if ((float)data.Hp / PlayerController.curPlayer.DataMaxHp * 100 >= stMap.star1)
        {
            starCount++;
        }
        if (data.PlayTime <= stMap.star2)
        {
            starCount++;
        }
        if (data.ComboMax >= stMap.star3)
        {
            starCount++;
        }
        // A new record is inserted with this run's stars. An existing record is updated only when
        // the count improves, so the best result is kept.
        if (dyMap == null)
        {
            dyMap = new DyMap();
            dyMap.id = stMap.id;
            dyMap.star = starCount;
            LocalDataService.InsertDyMap(dyMap);
        }
        else
        {
            if (dyMap.star < starCount)
            {
                dyMap.star = starCount;
                LocalDataService.UpdateDyMap(dyMap);
            }
        }

        // Unlocks the next level by inserting a 0-star record for it if none exists yet. Only a
        // new insert sets pass.
        if (stMap.id < 32)
        {
            DyMap _nextDyMap = LocalDataService.GetDyMapById(stMap.id + 1);
            if (_nextDyMap == null)
            {
                _nextDyMap = new DyMap();
                _nextDyMap.id = stMap.id + 1;
                _nextDyMap.star = 0;
                LocalDataService.InsertDyMap(_nextDyMap);
                pass = true;
            }
        }
        yield return new WaitForSeconds(0.5f);

        // The count is reset so that it names "star1".."star3" in order. For example, if only
        // goals 1 and 3 are met, star1 and star2 light up and the label stops at its second text.
        starCount = 0;
        if ((float)data.Hp / PlayerController.curPlayer.DataMaxHp * 100 >= stMap.star1)
        {
            starCount++;
            this["star" + starCount].target.gameObject.SetActive(true);
            this["target1state"].Set("gou");

            // The label text depends on how many stars are lit so far.
            this["label_victory"].Set(starCount == 1 ? "合格" :
                                      string.Empty);
            this["effect_victory"].Set(starCount == 1 ? "合格" :
                                       string.Empty);
            // The tween is restarted from the beginning each time a star is added.
            victoryLabel.ResetToBeginning();
            victoryLabel.PlayForward();
        }
        else
        {
            // A different sprite name is used when the goal is not met.
            this["target1state"].Set("cha");
        }
        // MakePixelPerfect resizes the widget to the size of the new sprite.
        this["target1state"].target.GetComponent<UISprite>().MakePixelPerfect();
        this["target1state"].target.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        if (data.PlayTime <= stMap.star2)
        {
            starCount++;
            this["star" + starCount].target.gameObject.SetActive(true);
            this["target2state"].Set("gou");

            this["label_victory"].Set(starCount == 1 ? "合格" :
                                      starCount == 2 ? "漂亮" :
                                      string.Empty);
            this["effect_victory"].Set(starCount == 1 ? "合格" :
                                       starCount == 2 ? "漂亮" :
                                       string.Empty);
            victoryLabel.ResetToBeginning();
            victoryLabel.PlayForward();
        }
        else
        {
            this["target2state"].Set("cha");
        }
        this["target2state"].target.GetComponent<UISprite>().MakePixelPerfect();
        this["target2state"].target.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        if (data.ComboMax >= stMap.star3)
        {
            starCount++;
            this["star" + starCount].target.gameObject.SetActive(true);
            this["target3state"].Set("gou");

            this["label_victory"].Set(starCount == 1 ? "合格" :
                                      starCount == 2 ? "漂亮" :
                                      "完美");
            this["effect_victory"].Set(starCount == 1 ? "合格" :
                                       starCount == 2 ? "漂亮" :
                                       "完美");
            victoryLabel.ResetToBeginning();
            victoryLabel.PlayForward();
        }
        else
        {
            this["target3state"].Set("cha");
        }
        this["target3state"].target.GetComponent<UISprite>().MakePixelPerfect();
        this["target3state"].target.gameObject.SetActive(true);
        // The effect is shown only after all three goals are checked.
        this["effect_victory"].target.gameObject.SetActive(true);
        #endregion
    }
    public void PuzzleSettle()
    {
        StartCoroutine(PuzzleSettlementment());
    }
    /// <summary>
    /// Each found chest slot adds its puzzle piece. Slots 0 and 1 also set the chest1 or chest2
    /// flag on the level record, while other slots only add a piece. index ends as the last found
    /// slot.
    /// </summary>
    IEnumerator PuzzleSettlementment()
    {
        int count = 0;
        int index = 0;
        #region 拼图记录
        for (int i = 0; i < LevelManager.Instance.chestFound.Count; i++)
        {
            if (LevelManager.Instance.chestFound[i])
            {
                count++;
                switch (i)
                {
                    case 0:
                        if (dyMap == null)
                        {
                            dyMap = new DyMap();
                            dyMap.id = stMap.id;
                            dyMap.chest1 = true;
                            LocalDataService.InsertDyMap(dyMap);
                        }
                        else
                        {
                            dyMap.chest1 = true;
                            LocalDataService.UpdateDyMap(dyMap);
                        }
                        break;
                    case 1:
                        if (dyMap == null)
                        {
                            dyMap = new DyMap();
                            dyMap.id = stMap.id;
                            dyMap.chest2 = true;
                            LocalDataService.InsertDyMap(dyMap);
                        }
                        else
                        {
                            dyMap.chest2 = true;
                            LocalDataService.UpdateDyMap(dyMap);
                        }
                        break;
                }
                LocalDataService.InsertDyPuzzle(new DyPuzzle() { st_id = LevelManager.Instance.puzzlePiece[i] });
                index = i;
            }
        }
        // When no piece was found, the collection step runs next.
        if (count == 0)
        {
            StartCoroutine(CollecitonSettlement());
            yield break;
        }

        yield return new WaitForSeconds(0.1f);

        // When both slots were found, the animation starts with piece 0 and shows piece 1 second.
        if (index == 1 && count == 2)
        {
            index = 0;
        }
        this["puzzle"].target.gameObject.SetActive(true);
        this["puzzleCount"].Set(count);

        puzzleTp = this["puzzleTex"].target.GetComponents<TweenPosition>();

        // Piece ids are 1-based, with nine per puzzle. For example, piece 12 gives puzzleIndex 1
        // and puzzleId 2, so it loads texture WorldPuzzle2 and cell 2.
        int puzzleIndex = (LevelManager.Instance.puzzlePiece[index] - 1) / 9;
        int puzzleId = (LevelManager.Instance.puzzlePiece[index] - 1) % 9;
        for (int i = 0; i < puzzleMr.Length; i++)
        {
            // All nine cells start dimmed at _Color 0. Pieces the player owns in the same puzzle
            // are then lit at 1.
            puzzleMr[i].material.SetFloat("_Color", 0.0f);
            puzzleMr[i].material.SetTexture("_MainTex", (Texture)Resources.Load<Texture2D>("UIPrefabs/MainMenu/WorldPuzzle" + (puzzleIndex + 1)));
        }
        //已经拥有的拼图
        for (int i = 0; i < UIManager.DyPuzzleList.Count; i++)
        {
            if ((UIManager.DyPuzzleList[i].st_id - 1) / 9 == puzzleIndex)
            {
                puzzleMr[(UIManager.DyPuzzleList[i].st_id - 1) % 9].material.SetFloat("_Color", 1.0f);
            }
        }
        yield return new WaitForSeconds(0.5f);

        puzzleTp[0].ResetToBeginning();
        puzzleTp[0].PlayForward();
        yield return new WaitForSeconds(0.8f);

        puzzleCountTs.ResetToBeginning();
        puzzleCountTs.PlayForward();
        // The counter drops by one as each piece is placed.
        this["puzzleCount"].Set(--count);

        Transform effect_puzzle = UIManager.uiPool.Spawn("Effect_Puzzle");
        // The effect starts at a fixed UI position and flies to the target cell's position.
        effect_puzzle.localPosition = new Vector3(760.0f, 400.0f);
        effect_puzzle.GetComponent<Effect_Puzzle>().Build(MyTools.GetPuzzlePosByIndex(puzzleId));
        yield return new WaitForSeconds(0.75f);

        Transform effect_flash = UIManager.uiPool.Spawn("Effect_EquipmentUpgrade", Vector3.zero, Quaternion.Euler(Vector3.right * 2));
        effect_flash.GetComponent<Effect_Flash>().Build();
        effect_flash.localPosition = MyTools.GetPuzzlePosByIndex(puzzleId);
        effect_flash.localScale = new Vector3(1.3f, 1.4f);

        // The new cell is lit after the flash.
        puzzleMr[puzzleId].material.SetFloat("_Color", 1.0f);

        // With only one piece, the coroutine ends here.
        if (count == 0)
            yield break;

        yield return new WaitForSeconds(0.6f);

        // The second piece is always puzzlePiece[1].
        index = 1;

        puzzleIndex = (LevelManager.Instance.puzzlePiece[index] - 1) / 9;
        puzzleId = (LevelManager.Instance.puzzlePiece[index] - 1) % 9;
        // When the two pieces belong to different puzzles, puzzleTp[1] plays, the texture and
        // owned cells are reloaded for the second puzzle, and puzzleTp[0] replays before the piece
        // is placed.
        if ((LevelManager.Instance.puzzlePiece[0] - 1) / 9 != (LevelManager.Instance.puzzlePiece[1] - 1) / 9)//适配两个拼图分属两套拼图的情况
        {
            puzzleTp[1].ResetToBeginning();
            puzzleTp[1].PlayForward();

            yield return new WaitForSeconds(0.75f);

            for (int i = 0; i < puzzleMr.Length; i++)
            {
                puzzleMr[i].material.SetFloat("_Color", 0.0f);
                puzzleMr[i].material.SetTexture("_MainTex", (Texture)Resources.Load<Texture2D>("UIPrefabs/MainMenu/WorldPuzzle" + (puzzleIndex + 1)));
            }
            for (int i = 0; i < UIManager.DyPuzzleList.Count; i++)
            {
                if ((UIManager.DyPuzzleList[i].st_id - 1) / 9 == puzzleIndex)
                {
                    puzzleMr[(UIManager.DyPuzzleList[i].st_id - 1) % 9].material.SetFloat("_Color", 1.0f);
                }
            }
            puzzleTp[0].ResetToBeginning();
            puzzleTp[0].PlayForward();
            yield return new WaitForSeconds(0.8f);
        }
        puzzleCountTs.ResetToBeginning();
        puzzleCountTs.PlayForward();
        this["puzzleCount"].Set(--count);

        effect_puzzle = UIManager.uiPool.Spawn("Effect_Puzzle");
        effect_puzzle.localPosition = new Vector3(760.0f, 400.0f);
        effect_puzzle.GetComponent<Effect_Puzzle>().Build(MyTools.GetPuzzlePosByIndex(puzzleId));
        yield return new WaitForSeconds(0.75f);

        effect_flash = UIManager.uiPool.Spawn("Effect_EquipmentUpgrade", Vector3.zero, Quaternion.Euler(Vector3.right * 2));
        effect_flash.GetComponent<Effect_Flash>().Build();
        effect_flash.localPosition = MyTools.GetPuzzlePosByIndex(puzzleId);
        effect_flash.localScale = new Vector3(1.3f, 1.4f);

        puzzleMr[puzzleId].material.SetFloat("_Color", 1.0f);
        GameAudioManager.PlayBGM("puzzle_ui");
        #endregion
    }

    public void CollecitonSettle()
    {
        StartCoroutine(CollecitonSettlement());
    }
    public IEnumerator CollecitonSettlement()
    {
        // With no collection items, the screen returns to the menu at once.
        if(LevelManager.Instance.collectionFound.Count == 0)
        {
            BackToMenu();
            yield break;
        }

        // Each found item counts once, including repeats, so the counter counts down per item.
        int count = LevelManager.Instance.collectionFound.Count;

        this["collection"].target.gameObject.SetActive(true);
        this["collectionCount"].Set(count);

        List<StCollection> stCollectionList = new List<StCollection>();
        List<DyCollection> dyCollectionList = new List<DyCollection>();

        List<CollectionSettlementCtrl> CollectionSettlementCtrlList = new List<CollectionSettlementCtrl>();

        for (int i = 0; i < LevelManager.Instance.collectionFound.Count; i++)
        {
            // Item ids are grouped five per collection. For example, item "7" gives (7-1)/5+1 =
            // collection 2. int.Parse throws on a non-numeric id.
            StCollection stCollection = LocalDataService.GetStCollectionById((int.Parse(LevelManager.Instance.collectionFound[i]) - 1) / 5 + 1);
            DyCollection dyCollection = LocalDataService.GetDyCollectionById(stCollection.id);

            // Only one control is shown per distinct collection, even when several items share it.
            if(CollectionSettlementCtrlList.Find(z => z.stCollection.id == stCollection.id) == null)
            {
                CollectionSettlementCtrlList.Add(CollectionSettlementCtrl.ShowCollectionSettlementCtrl(this["collectionGrid"].target.gameObject, stCollection, dyCollection));
            }
            stCollectionList.Add(stCollection);
            dyCollectionList.Add(dyCollection);
        }

        yield return new WaitForSeconds(0.1f);

        this["collectionGrid"].Set(true);

        for (int i = 0; i < LevelManager.Instance.collectionFound.Count; i++)
        {
            // The item's position in the collection's comma-separated randomid list. If it is not
            // found, the index is -1 and no counter changes.
            int index = new List<string>(stCollectionList[i].randomid.Split(',')).FindIndex(z => z.Equals(LevelManager.Instance.collectionFound[i]));
            DyCollection dyCollection = LocalDataService.GetDyCollectionById(stCollectionList[i].id);
            // count is a comma-separated list of per-item counters. The entry at index is
            // increased by one; for example, "0,2,1" with index 1 becomes "0,3,1".
            string[] strs = dyCollection.count.Split(',');
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < strs.Length; j++)
            {
                if (j == index)
                {
                    strs[j] = (int.Parse(strs[j]) + 1).ToString();
                }
                sb.Append(strs[j]);
                if (j < strs.Length - 1)
                {
                    sb.Append(",");
                }
            }
            dyCollection.count = sb.ToString();
            LocalDataService.UpdateDyCollection(dyCollection);
        }
        yield return new WaitForSeconds(0.5f);

        // Each item lowers the counter, plays the effect and sound, then runs the control's reward
        // animation with a 1-based index. Each item takes 1.5 seconds.
        for (int i = 0; i < LevelManager.Instance.collectionFound.Count; i++)
        {
            collectionCountTs.ResetToBeginning();
            collectionCountTs.PlayForward();
            this["collectionCount"].Set(--count);

            int index = new List<string>(stCollectionList[i].randomid.Split(',')).FindIndex(z => z.Equals(LevelManager.Instance.collectionFound[i]));

            CollectionSettlementCtrl csc = CollectionSettlementCtrlList.Find(z => z.stCollection.id == stCollectionList[i].id);

            Transform effect_puzzle = UIManager.uiPool.Spawn("Effect_Puzzle");
            effect_puzzle.localPosition = new Vector3(760.0f, 400.0f);
            effect_puzzle.GetComponent<Effect_Puzzle>().Build(Vector3.zero);
            GameAudioManager.PlayBGM("collection_ui");
            yield return new WaitForSeconds(0.25f);

            StartCoroutine(csc.GetRewardAnimation(index + 1));

            yield return new WaitForSeconds(1.25f);
        }
    }
    public void BackToMenu()
    {
        GameAudioManager.PlayBGM("ui_click");

        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story)
        {
            // In story mode, the menu opens on the next level when this run unlocked it, unless
            // the level id is 40. For example, passing level 5 sets 6.
            MainMenuUIManager.lastMapId = pass && stMap.id != 40 ? stMap.id + 1 : stMap.id;
        }
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story && victory)
        {
            Destroy(player3d.gameObject);
        }
        // The same cleanup runs in Restart: the camera root is turned off, time is reset, the
        // warning is destroyed, vSync is set and the spawn pool is unloaded.
        LevelManager.cameraRoot.SetActive(false);

        Time.timeScale = 1.0f;
        if (ForceBattleTrigger.warnning)
        {
            Destroy(ForceBattleTrigger.warnning);
        }
        UIManager.dontNeedLogo = true;
        QualitySettings.vSyncCount = 1;
        LevelManager.Instance.UnloadSpawnPool();
        // The target scene is set before the loading scene is entered. The panel closes after
        // that.
        Loading.NextScene = "UI";
        Loading.EnterLoadingScene();
        Close();
    }
    public void Restart()
    {
        GameAudioManager.PlayBGM("ui_click");

        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story)
        {
            // Story mode restarts cost 6 stamina. Below 6, a message is shown and nothing else
            // changes. For example, 10 stamina becomes 4.
            if (UIManager.playerInfo.sp < 6)
            {
                MessageBoxCtrl.ShowUp("体力不足!", null);
                return;
            }
            else
            {
                UIManager.playerInfo.sp -= 6;
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
            }
        }
        LevelManager.cameraRoot.SetActive(false);

        Time.timeScale = 1.0f;
        if (ForceBattleTrigger.warnning)
        {
            Destroy(ForceBattleTrigger.warnning);
        }
        QualitySettings.vSyncCount = 1;
        LevelManager.Instance.UnloadSpawnPool();
        // Reloads the gameplay scene through the loading scene.
        Loading.NextScene = "Shooting2D";
        Loading.EnterLoadingScene();
        Close();
    }
}
