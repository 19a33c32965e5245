/*
 * Drives the in-level HUD. It wires on-screen buttons to the current player's input methods and
 * shows mission or challenge progress, boss health, item counts, skill cooldowns, a pause menu and
 * a floating buff label. OpenMainGamePanel creates the prefab and calls Init, which publishes the
 * static Instance, binds the button callbacks and fills in the first UI state; other game code
 * then pushes changes through the public Update* and Use* methods. Every input handler first
 * requires LevelManager to be in S_Play. Update ticks the cooldown masks only while the player's
 * skillBlock or slashBlock flag is set, and it refreshes the temporary buff label every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainGameUIManager : GameCtrlBase
{
    #region 属性
    private static MainGameUIManager _instance = null;
    /// <summary>
    /// Set in Init, so it is null until a panel has been opened through OpenMainGamePanel.
    /// </summary>
    public static MainGameUIManager Instance
    {
        get { return _instance; }
    }
    #endregion

    #region 方法
    /// <summary>
    /// Loads the prefab from Resources, parents it under the given object with NGUITools, renames
    /// it, and calls Init itself, so the caller receives a panel that is already set up.
    /// </summary>
    public static GameObject OpenMainGamePanel(GameObject parent)
    {
        GameObject instance = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/MainGamePanel"));
        instance.name = "MainGamePanel";
        MainGameUIManager mgUIM = instance.GetComponent<MainGameUIManager>();
        mgUIM.Init();
        return instance;
    }

    /// <summary>
    /// Flipped on each accepted Pause call; this flag, not LevelManager's state, decides whether
    /// the pause menu is shown or hidden.
    /// </summary>
    private bool isPause = false;
    /// <summary>
    /// Called once by OpenMainGamePanel. It publishes this panel as Instance, then binds the
    /// buttons, then fills the initial HUD.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        _instance = this;
        InitOperateButtons();
        InitUI();
    }

    /// <summary>
    /// Remaining cooldown in seconds, where zero or less means ready. UseSkill and UseSlash set
    /// these to the full 40 and 20 second lengths, and UpdateSkill and UpdateSlash count them down.
    /// </summary>
    private float curSkillCd = 0f;
    private float skillCd = 40f;
    private float curSlashCd = 00f;
    private float slashCd = 20f;
    /// <summary>
    /// Filled in the inspector; InitOperateButtons matches the entries by GameObject name.
    /// </summary>
    public List<UI_GameBase> buttons = new List<UI_GameBase>();
    /// <summary>
    /// A button whose name matches none of the five cases keeps whatever callbacks it had. The
    /// attack button and the joystick get press, hover and slide callbacks; the other buttons get
    /// only a click.
    /// </summary>
    public void InitOperateButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].name.Equals("BtnJump"))
            {
                buttons[i].m_click = JumpClick;
            }
            else if (buttons[i].name.Equals("BtnSkill"))
            {
                buttons[i].m_click = SkillClick;
            }
            else if (buttons[i].name.Equals("BtnSlash"))
            {
                buttons[i].m_click = SlashClick;
            }
            else if (buttons[i].name.Equals("BtnNormalAttack"))
            {
                buttons[i].m_press = NormalAttackPress;
                buttons[i].m_hover = NormalAttackHover;
                buttons[i].m_slide = NormalAttackSlide;
            }
            else if (buttons[i].name.Equals("BtnJoystick"))
            {
                buttons[i].m_press = JoystickPress;
                buttons[i].m_hover = JoystickHover;
                buttons[i].m_slide = JoystickSlide;
            }
        }
    }
    /// <summary>
    /// Each click handler ignores input outside S_Play, and also while the player is missing or has
    /// input blocked.
    /// </summary>
    private void JumpClick(Vector2 localPosition)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputJump();
        }
    }
    private void SkillClick(Vector2 localPosition)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        // The cooldown only gates this button. Starting the cooldown is left to a separate call to
        // UseSkill.
        if (curSkillCd <= 0 && PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputSkill();
        }
    }
    private void SlashClick(Vector2 localPosition)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        if (curSlashCd <= 0 && PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputSlash();
        }
    }
    private void NormalAttackPress(Vector2 localPosition, int type)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        // Type 0 or 2 counts as a press down and starts an attack; any other value is a release
        // and cancels it.
        bool isPressDown = type == 0 || type == 2;  // or形式
        if (isPressDown)
        {
            if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            {
                PlayerController.curPlayer.InputAttack();
            }
        }
        else
        {
            if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            {
                PlayerController.curPlayer.InputAttackCancel();
            }
        }
    }
    /// <summary>
    /// Hover and slide events also send InputAttack, so any of these callbacks keeps the attack
    /// input coming.
    /// </summary>
    private void NormalAttackSlide(Vector2 localPosition, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputAttack();
        }
    }
    private void NormalAttackHover(Vector2 localPosition, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputAttack();
        }
    }
    private void JoystickPress(Vector2 position, int type)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        // A press down forwards the touch position. A release, or a press while input is blocked,
        // sends Vector2.zero instead.
        bool isPressDown = type == 0 || type == 2;  // or形式
        if (isPressDown)
        {
            if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            {
                PlayerController.curPlayer.InputJoystick(position);
            }
            else
            {
                PlayerController.curPlayer.InputJoystick(Vector2.zero);
            }
        }
        else
        {
            PlayerController.curPlayer.InputJoystick(Vector2.zero);
        }
    }
    /// <summary>
    /// Hover and slide forward the current position the same way, sending zero while input is
    /// blocked.
    /// </summary>
    private void JoystickHover(Vector2 position, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputJoystick(position);
        }
        else
        {
            PlayerController.curPlayer.InputJoystick(Vector2.zero);
        }
    }
    private void JoystickSlide(Vector2 position, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play) return;

        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputJoystick(position);
        }
        else
        {
            PlayerController.curPlayer.InputJoystick(Vector2.zero);
        }
    }

    /// <summary>
    /// The shared setup runs for every mode. Story mode then shows the star-mission panel and skill
    /// icons named after the player type, so type 2 gives "skill2_1" and "skill2_2". Every other
    /// mode resets the static challengeRecord and sets its title and unit labels.
    /// </summary>
    private void InitUI()
    {
        UpdateButtonByGuide();
        StartCoroutine(UpdateGameTime());
        UpdateCoin();
        UpdateItemCount();
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story)
        {
            this["missionsubpanel"].target.gameObject.SetActive(true);
            UpdateTatget();
            // Health starts at 1, meaning 100%, and time and combo start at 0.
            UpdateTatget1(1);
            UpdateTatget2(0);
            UpdateTatget3(0);
            this["skillicon1"].Set(string.Format("skill{0}_1", (int)LevelManager.Instance.MPlayerType));
            this["skillicon2"].Set(string.Format("skill{0}_2", (int)LevelManager.Instance.MPlayerType));
            this["maskicon1"].Set(string.Format("skill{0}_1", (int)LevelManager.Instance.MPlayerType));
            this["maskicon2"].Set(string.Format("skill{0}_2", (int)LevelManager.Instance.MPlayerType));
        }
        else
        {
            challengeRecord = 0;
            this["challengemissionsubpanel"].target.gameObject.SetActive(true);
            // A mode not listed here leaves both labels as the prefab had them.
            switch (LevelManager.Instance.MPlayMode)
            {
                case PLAY_MODE_ENUM.Play_Mode_CoinChallenge:
                    this["challengetitle"].Set("到达距离");
                    this["challengelabel"].Set("米");
                    break;
                case PLAY_MODE_ENUM.Play_Mode_DiamondChallenge:
                    this["challengetitle"].Set("攀登距离");
                    this["challengelabel"].Set("米");
                    break;
                case PLAY_MODE_ENUM.Play_Mode_MaterialChallenge:
                    this["challengetitle"].Set("击杀数量");
                    this["challengelabel"].Set("只");
                    break;
                case PLAY_MODE_ENUM.Play_Mode_EXPChallenge:
                    this["challengetitle"].Set("存活波数");
                    this["challengelabel"].Set("波");
                    break;
            }
        }
    }
    /// <summary>
    /// Shows each action button once the saved guide step reaches it: jump from step 2, normal
    /// attack from step 3, and skill and slash from step 6.
    /// </summary>
    public void UpdateButtonByGuide()
    {
        this["normalattackbtn"].target.gameObject.SetActive(UIManager.playerInfo.gameguidestep >= 3);
        this["jumpbtn"].target.gameObject.SetActive(UIManager.playerInfo.gameguidestep >= 2);
        this["skillbtn"].target.gameObject.SetActive(UIManager.playerInfo.gameguidestep >= 6);
        this["slashbtn"].target.gameObject.SetActive(UIManager.playerInfo.gameguidestep >= 6);
    }

    /// <summary>
    /// Spawns an Effect_Button from the UI pool at the named button's world position and starts its
    /// flash. UpdateSkill and UpdateSlash call this when their cooldown ends.
    /// </summary>
    public void ButtonReadyEffect(string buttonName)
    {
        Transform t = UIManager.uiPool.Spawn("Effect_Button", this[buttonName].target.transform.position, Quaternion.identity);
        t.GetComponent<Effect_Flash>().Build();
    }

    /// <summary>
    /// Runs once per frame after rendering for as long as the coroutine lives. It passes whole
    /// seconds since StartTime to the time mission, so StartTime 10.0 and Time.time 75.9 give 65.
    /// Nothing is sent before gameIsBegin, and UpdateTatget2 drops the value outside story mode.
    /// </summary>
    public IEnumerator UpdateGameTime()
    {
        while (true)
        {
            if (LevelManager.gameIsBegin)
            {
                UpdateTatget2((int)(Time.time - LevelManager.Instance.StartTime));
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Accepted only in play or pause. The header is filled when the boss panel first appears or
    /// when needUpdate is true. bossId 0 takes the icon and name from the map data, ids 1 to 5 use
    /// built-in names, and any other id sets only the icon.
    /// </summary>
    public void UpdateBossHp(int bossId = 0, bool needUpdate = false)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play && LevelManager.Instance.GameState != Game_State_Enum.S_Pause) return;
        if (!this["boss"].target.gameObject.activeSelf || needUpdate)
        {
            this["boss"].target.gameObject.SetActive(true);
            if (bossId == 0)
            {
                this["bossicon"].Set(string.Format("boss{0}", LevelManager.Instance.stMap.bossID));
                this["bossname"].Set(LevelManager.Instance.stMap.bossName);
            }
            else
            {
                this["bossicon"].Set(string.Format("boss{0}", bossId));
                switch (bossId)
                {
                    case 1:
                        this["bossname"].Set("外星武士");
                        break;
                    case 2:
                        this["bossname"].Set("火星巨龟");
                        break;
                    case 3:
                        this["bossname"].Set("UFO");
                        break;
                    case 4:
                        this["bossname"].Set("NOVA机器人");
                        break;
                    case 5:
                        this["bossname"].Set("星锐头目");
                        break;
                }
            }
        }

        // The number shown is clamped at 0, while the bar below uses the raw ratio.
        int t = LevelManager.Instance.boss.DataHp <= 0 ? 0 : LevelManager.Instance.boss.DataHp;
        this["bosshp"].Set(t);

        // Health is drawn as five stacked bars of 20% each. The branch picks the count label, the
        // current colour and the next colour, and x grows from 0 to 356 as the current fifth
        // drains. For example, 700/1000 gives 0.7, so the label is "x4", hpbarColor[1] sits over
        // [2], and x is 356*(0.8-0.7)/0.2 = 178.
        float progress = (float)LevelManager.Instance.boss.DataHp / (float)LevelManager.Instance.boss.DataMaxHp;
        if (progress <= 1f && progress > 0.8f)
        {
            this["bosshpbarnum"].Set("x5");
            this["bosshpbarcolor"].Set(hpbarColor[0]);
            this["bosshpbarnextcolor"].target.gameObject.SetActive(true);
            this["bosshpbarnextcolor"].Set(hpbarColor[1]);
            this["bosshpbar"].Set(new Vector2(356f * ((1f - progress) / 0.2f), 0f));
        }
        else if (progress <= 0.8f && progress > 0.6f)
        {
            this["bosshpbarnum"].Set("x4");
            this["bosshpbarcolor"].Set(hpbarColor[1]);
            this["bosshpbarnextcolor"].target.gameObject.SetActive(true);
            this["bosshpbarnextcolor"].Set(hpbarColor[2]);
            this["bosshpbar"].Set(new Vector2(356f * ((0.8f - progress) / 0.2f), 0f));
        }
        else if (progress <= 0.6f && progress > 0.4f)
        {
            this["bosshpbarnum"].Set("x3");
            this["bosshpbarcolor"].Set(hpbarColor[2]);
            this["bosshpbarnextcolor"].target.gameObject.SetActive(true);
            this["bosshpbarnextcolor"].Set(hpbarColor[3]);
            this["bosshpbar"].Set(new Vector2(356f * ((0.6f - progress) / 0.2f), 0f));
        }
        else if (progress <= 0.4f && progress > 0.2f)
        {
            this["bosshpbarnum"].Set("x2");
            this["bosshpbarcolor"].Set(hpbarColor[3]);
            this["bosshpbarnextcolor"].target.gameObject.SetActive(true);
            this["bosshpbarnextcolor"].Set(hpbarColor[4]);
            this["bosshpbar"].Set(new Vector2(356f * ((0.4f - progress) / 0.2f), 0f));
        }
        else
        {
            // Reached at 0.2 and below, and for any ratio outside the bands above. No next colour
            // is shown under the last bar.
            this["bosshpbarnum"].Set("x1");
            this["bosshpbarcolor"].Set(hpbarColor[4]);
            this["bosshpbarnextcolor"].target.gameObject.SetActive(false);
            this["bosshpbar"].Set(new Vector2(356f * ((0.2f - progress) / 0.2f), 0f));
        }
    }
    /// <summary>
    /// One colour per health band, from the fullest band (0) to the last (4).
    /// </summary>
    private List<Color> hpbarColor = new List<Color>()
    {
        new Color(101f/255f, 90f/255f, 1f),
        new Color(0, 145f/255f, 1f),
        new Color(160f/255f, 231f/255f, 0),
        new Color(249f/255f, 130f/255f, 0),
        new Color(208f/255f, 4f/255f, 5f/255f),
    };
    /// <summary>
    /// Best value reached in the current challenge. It is static, so it can be read without the
    /// instance, and InitUI resets it.
    /// </summary>
    public static int challengeRecord = 0;
    /// <summary>
    /// Caps indexed by (int)MPlayMode - 1, so mode values 1 to 4 map to these four entries.
    /// </summary>
    private List<int> challengeMaxRecord = new List<int>()
    {
        250,
        370,
        15,
        100
    };

    /// <summary>
    /// Display window for the floating buff label. The public ShowTemporaryBuff sets these fields
    /// and Update reads them. Both start at zero, so the window counts as already over until the
    /// first request.
    /// </summary>
    private float temporaryBuffStartTime;
    private float temporaryBuffTotalTime;
    private string temporaryBuffContent = string.Empty;
    public Transform temporaryBuff;
    /// <summary>
    /// Tells the next frame to create or replace the label; cleared once that is done.
    /// </summary>
    public bool needUpdateTemporaryBuff = false;

    /// <summary>
    /// Pickups in this level, counted only by UpdatePuzzleCount and UpdateCollectionCount.
    /// </summary>
    private int puzzle = 0;
    private int collection = 0;
    public TweenScale normalAttackTs;
    public TweenScale puzzleTs;
    public TweenScale collectionTs;
    public TweenScale[] itemTs;
    /// <summary>
    /// One flag per item effect, so the index passed to ItemEffectBegin and ItemEffectFinish must
    /// be 1 or 2. The flag makes a repeated Begin or Finish call do nothing.
    /// </summary>
    private bool[] itemEffect = new bool[2];
    #endregion

    #region 按钮事件逻辑
    /// <summary>
    /// Rewinds the tween before playing it, so repeated hits replay the shake from the start.
    /// </summary>
    public void NormalAttackButtonShake()
    {
        normalAttackTs.ResetToBeginning();
        normalAttackTs.PlayForward();
    }
    public void UpdateItemCount()
    {
        this["item1count"].Set(UIManager.playerInfo.item1);
        this["item2count"].Set(UIManager.playerInfo.item2);
        this["item3count"].Set(UIManager.playerInfo.item3);
    }
    public void UpdateCoin()
    {
        // After game over the coin label keeps its last value.
        if (LevelManager.gameIsOver) return;
        this["coin"].Set(LevelManager.Instance.buffManager.Coin);
    }
    /// <summary>
    /// Adds one per call and replays the pop tween; the count is kept only in this panel.
    /// </summary>
    public void UpdatePuzzleCount()
    {
        puzzle++;
        this["puzzle"].Set(puzzle);
        puzzleTs.ResetToBeginning();
        puzzleTs.PlayForward();
    }
    public void UpdateCollectionCount()
    {
        collection++;
        this["collection"].Set(collection);
        collectionTs.ResetToBeginning();
        collectionTs.PlayForward();
    }
    private void UpdateTatget()
    {
        // Fills the three star goals from the map's star1, star2 and star3 thresholds.
        this["mission1label"].Set(string.Format("血量高于{0}%", LevelManager.Instance.stMap.star1));
        this["mission2label"].Set(string.Format("时间少于{0}秒", LevelManager.Instance.stMap.star2));
        this["mission3label"].Set(string.Format("连击数高于{0}", LevelManager.Instance.stMap.star3));
    }
    /// <summary>
    /// hprate is a fraction of full health. The icon shows once hprate*100 reaches star1. The text
    /// rounds to two decimals first, so 0.756 is shown as about 76%.
    /// </summary>
    public void UpdateTatget1(float hprate)
    {
        if (LevelManager.Instance.MPlayMode != PLAY_MODE_ENUM.Play_Mode_Story || LevelManager.gameIsOver) return;
        this["mission1icon"].target.gameObject.SetActive(hprate * 100f >= LevelManager.Instance.stMap.star1);
        this["mission1num"].Set(string.Format("当前血量{0}%", System.Math.Round((double)hprate, 2) * 100d));
    }
    /// <summary>
    /// time is in seconds. The icon stays on only while time is at most star2, so it turns off once
    /// the limit passes.
    /// </summary>
    public void UpdateTatget2(int time)
    {
        if (LevelManager.Instance.MPlayMode != PLAY_MODE_ENUM.Play_Mode_Story || LevelManager.gameIsOver) return;
        this["mission2icon"].target.gameObject.SetActive(time <= LevelManager.Instance.stMap.star2);
        this["mission2num"].Set(MyTools.ParseSecondsToHHMMSS(time));
    }
    public void UpdateTatget3(int combo)
    {
        if (LevelManager.Instance.MPlayMode != PLAY_MODE_ENUM.Play_Mode_Story || LevelManager.gameIsOver) return;
        this["mission3icon"].target.gameObject.SetActive(combo >= LevelManager.Instance.stMap.star3);
        this["mission3num"].Set(combo);
    }
    /// <summary>
    /// Only ever raises the record. A value of zero or less, a value that does not improve the
    /// record, or a record already at the cap is ignored. A larger value is clamped to the cap:
    /// with cap 15 and record 12, num 20 shows 15, and later calls return early.
    /// </summary>
    public void UpdateChallengeTatget(int num)
    {
        if (num <= 0 || num <= challengeRecord || challengeRecord >= challengeMaxRecord[(int)LevelManager.Instance.MPlayMode - 1]) return;
        if (num >= challengeMaxRecord[(int)LevelManager.Instance.MPlayMode - 1])
        {
            num = challengeMaxRecord[(int)LevelManager.Instance.MPlayMode - 1];
        }
        challengeRecord = num;
        this["challengenum"].Set(challengeRecord);
    }
    /// <summary>
    /// Starts the full cooldown and is ignored after game over. Update ticks the cooldown only
    /// while the player's skillBlock is set.
    /// </summary>
    public void UseSkill()
    {
        if (LevelManager.gameIsOver) return;
        curSkillCd = skillCd;
    }
    /// <summary>
    /// Counts down by frame time. The mask fill is the elapsed fraction and the label rounds up, so
    /// 12.3 s left shows "13" with fill 1 - 12.3/40 ≈ 0.69. At zero it clears skillBlock, which
    /// stops further calls, so the else branch and its ready effect run once per cooldown.
    /// </summary>
    private void UpdateSkill()
    {
        if (curSkillCd > 0)
        {
            curSkillCd -= Time.deltaTime;
            this["skillmask"].Set(1 - curSkillCd / skillCd);
            this["skillcdtime"].Set(((int)curSkillCd + 1).ToString());
        }
        else
        {
            PlayerController.curPlayer.skillBlock = false;
            this["skillcdtime"].Set(string.Empty);
            ButtonReadyEffect("skillbtn");
        }
    }
    public void UseSlash()
    {
        if (LevelManager.gameIsOver) return;
        curSlashCd = slashCd;
    }
    /// <summary>
    /// Same scheme as UpdateSkill, with the 20-second slash cooldown and the slashBlock flag.
    /// </summary>
    private void UpdateSlash()
    {
        if (curSlashCd > 0)
        {
            curSlashCd -= Time.deltaTime;
            this["slashmask"].Set(1 - curSlashCd / slashCd);
            this["slashcdtime"].Set(((int)curSlashCd + 1).ToString());
        }
        else
        {
            PlayerController.curPlayer.slashBlock = false;
            this["slashcdtime"].Set(string.Empty);
            ButtonReadyEffect("slashbtn");
        }
    }
    /// <summary>
    /// index is "1", "2" or "3"; if the chosen item has none left, the method returns before doing
    /// anything. Item 1 restores health and item 2 grants six seconds of invincibility, each
    /// spending one. Any other index changes nothing but still refreshes the counts.
    /// </summary>
    public void UseItem(string index)
    {
        if ((index.Equals("1") && UIManager.playerInfo.item1 <= 0) || (index.Equals("2") && UIManager.playerInfo.item2 <= 0 || index.Equals("3") && UIManager.playerInfo.item3 <= 0))
        {
            return;
        }
        switch (index)
        {
            case "1":
                GameAudioManager.PlayBGM("hp");
                PlayerController.curPlayer.AddHp(1f);
                UIManager.playerInfo.item1--;
                break;
            case "2":
                PlayerController.curPlayer.Invincible(6f, true);
                UIManager.playerInfo.item2--;
                break;
        }
        UpdateItemCount();
    }
    public void ItemEffectBegin(int index)
    {
        if (!itemEffect[index - 1])
        {
            itemEffect[index - 1] = true;
            itemTs[index - 1].ResetToBeginning();
            itemTs[index - 1].PlayForward();
            this[string.Format("item{0}effect", index)].target.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Stops the tween and sets the icon to 0.9 scale instead of leaving it mid-animation.
    /// </summary>
    public void ItemEffectFinish(int index)
    {
        if (itemEffect[index - 1])
        {
            itemEffect[index - 1] = false;
            itemTs[index - 1].enabled = false;
            itemTs[index - 1].transform.localScale = Vector3.one * 0.9f;
            this[string.Format("item{0}effect", index)].target.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 界面逻辑
    /// <summary>
    /// Reads curPlayer every frame, so the panel expects a current player for as long as it exists.
    /// </summary>
    private void Update()
    {
        if (PlayerController.curPlayer.skillBlock)
        {
            UpdateSkill();
        }
        if (PlayerController.curPlayer.slashBlock)
        {
            UpdateSlash();
        }
        ShowTemporaryBuff();
    }

    #region 暂停界面
    /// <summary>
    /// The click sound plays even when the state check rejects the call. Saves player data, then
    /// calls SwitchMusicOrSound with an empty name; that matches no case and only refreshes the
    /// music and sound labels. The restart button is offered only in story mode.
    /// </summary>
    public void Pause()
    {
        GameAudioManager.PlayBGM("ui_click");
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Play && LevelManager.Instance.GameState != Game_State_Enum.S_Pause)
            return;

        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        SwitchMusicOrSound(string.Empty);
        isPause = !isPause;
        this["pause"].target.gameObject.SetActive(isPause);
        this["pausemask"].target.gameObject.SetActive(isPause);
        this["pause"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["btn_restart"].target.gameObject.SetActive((LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story));
        this["btngrid"].Set(true);
        // Pausing pauses LevelManager and, when ads are enabled, shows an interstitial ad to
        // non-VIP players. It also calls the Android activity's Pause method through JNI. Resuming
        // only calls ResumeGame.
        if (isPause)
        {
            this["pause"].target.GetComponent<TweenScale>().PlayForward();
            LevelManager.Instance.PauseGame(false);
            if (UIManager.adEnable && !UIManager.playerInfo.vip)
            {
                ADManager.PlayInterstitialAd(null, null);
            }
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("Pause");
                }
            }
        }
        else
        {
            LevelManager.Instance.ResumeGame();
        }
    }
    /// <summary>
    /// Leaves the level for the "UI" scene. It restores time scale and vSync, destroys any warning
    /// object, unloads the spawn pool and starts the loading scene, then closes the guide and this
    /// panel.
    /// </summary>
    public void BackToMenu()
    {
        GameAudioManager.PlayBGM("ui_click");
        GameAudioManager.gamebgm.mute = !UIManager.playerInfo.music;
        LevelManager.cameraRoot.SetActive(false);
        Time.timeScale = 1;
        if (ForceBattleTrigger.warnning)
        {
            Destroy(ForceBattleTrigger.warnning);
        }
        UIManager.dontNeedLogo = true;
        QualitySettings.vSyncCount = 1;
        LevelManager.Instance.UnloadSpawnPool();
        Loading.NextScene = "UI";
        Loading.EnterLoadingScene();
        if (GameGuideManager.instance)
        {
            GameGuideManager.instance.Close();
        }
        Close();
    }
    /// <summary>
    /// Story mode requires at least 6 stamina, then deducts 3 and saves before reloading; other
    /// modes restart at no cost. The rest matches BackToMenu but reloads "Shooting2D".
    /// </summary>
    public void Restart()
    {
        GameAudioManager.PlayBGM("ui_click");
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story)
        {
            if (UIManager.playerInfo.sp < 6)
            {
                MessageBoxCtrl.ShowUp("体力不足!", null);
                return;
            }
            UIManager.playerInfo.sp -= 3;
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        }
        GameAudioManager.gamebgm.mute = !UIManager.playerInfo.music;
        LevelManager.cameraRoot.SetActive(false);
        Time.timeScale = 1;
        if (ForceBattleTrigger.warnning)
        {
            Destroy(ForceBattleTrigger.warnning);
        }
        QualitySettings.vSyncCount = 1;
        LevelManager.Instance.UnloadSpawnPool();
        Loading.NextScene = "Shooting2D";
        Loading.EnterLoadingScene();
        if (GameGuideManager.instance)
        {
            GameGuideManager.instance.Close();
        }
        Close();
    }
    /// <summary>
    /// "Music" or "Sound" toggles that setting; any other name just reapplies the saved settings.
    /// In every case the data is saved and the audio mutes and labels are updated.
    /// </summary>
    public void SwitchMusicOrSound(string name)
    {
        GameAudioManager.PlayBGM("ui_click");
        switch (name)
        {
            case "Music":
                UIManager.playerInfo.music = !UIManager.playerInfo.music;
                break;
            case "Sound":
                UIManager.playerInfo.sound = !UIManager.playerInfo.sound;
                break;
        }
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        GameAudioManager.gamebgm.mute = !UIManager.playerInfo.music;
        GameAudioManager.SoundLock = !UIManager.playerInfo.sound;
        this["music"].Set(UIManager.playerInfo.music ? "音乐 开" : "音乐 关");
        this["sound"].Set(UIManager.playerInfo.sound ? "音效 开" : "音效 关");
    }
    #endregion

    #region 开始界面
    public void ShowGOGOGO()
    {
        this["go"].target.gameObject.SetActive(true);
    }
    /// <summary>
    /// Only records the request; the label is spawned on the next Update. A new call while a label
    /// is showing replaces it and restarts the window.
    /// </summary>
    public void ShowTemporaryBuff(float time, string content)
    {
        temporaryBuffStartTime = Time.time;
        temporaryBuffTotalTime = time;
        temporaryBuffContent = content;
        needUpdateTemporaryBuff = true;
    }
    /// <summary>
    /// Once the window has expired, any label is despawned. Otherwise a pending request despawns
    /// the old label and spawns a new one over the player, so at most one label exists at a time.
    /// </summary>
    private void ShowTemporaryBuff()
    {
        if (Time.time - temporaryBuffStartTime >= temporaryBuffTotalTime)
        {
            if (temporaryBuff)
            {
                UIManager.playerSpawnPool.Despawn(temporaryBuff);
                temporaryBuff = null;
            }
        }
        else
        {
            if (needUpdateTemporaryBuff)
            {
                needUpdateTemporaryBuff = false;
                if (temporaryBuff)
                {
                    UIManager.playerSpawnPool.Despawn(temporaryBuff);
                    temporaryBuff = FontCreate.Instance.ShowTemporaryBuff(temporaryBuffContent, PlayerController.curPlayer.gameObject);
                }
                else
                {
                    temporaryBuff = FontCreate.Instance.ShowTemporaryBuff(temporaryBuffContent, PlayerController.curPlayer.gameObject);
                }
            }
        }
    }
    #endregion
    #endregion
}
