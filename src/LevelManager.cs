using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The "Shooting2D" scene's manager: reads the level UIManager.gameData names, builds its layout
/// (enemies under "Enemies" named "Prefab_mode_type", pickups under "Dropout" named "Prefab_value",
/// scene objects built from their names), spawns the chosen hero with its saved stats, opens the
/// HUD, and ends the level: won when the boss dies (S_Win) or the hero reaches the escape, lost when
/// the hero dies unrevived (S_Over); either way the result opens.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public static bool gameIsOver;

    public static bool gameIsBegin;

    /// <summary>
    /// The scene camera's root.
    /// </summary>
    public static GameObject cameraRoot;

    public PLAY_MODE_ENUM MPlayMode;

    public Game_State_Enum GameState;

    /// <summary>
    /// The hero's id (1-8).
    /// </summary>
    public int MPlayerType;

    public int MCurrentLevel;

    public Game_Type_Enum GameType;

    public StMap stMap;

    public List<EnemyAIData> enemies = new List<EnemyAIData>();

    public List<int> puzzlePiece = new List<int>();

    public List<string> collectionFound = new List<string>();

    public List<bool> chestFound = new List<bool>();

    public ForceBattleTrigger forceBattleTrigger;

    public ForceBattleTrigger forceMovingBattlerTrigger;

    public CameraFollow sceneCamera;

    public LevelSceneManager sceneManager;

    public BuffManager buffManager;

    public EnemyAIData boss;

    public Transform guideObjectPos;

    public float StartTime;

    /// <summary>
    /// Seconds from the win to the result.
    /// </summary>
    public float WaitTimeWin;

    private float winTime = -1f;

    void Awake()
    {
        Instance = this;
        gameIsOver = false;
        gameIsBegin = false;
        ForceBattleTrigger.isForceBattle = false;
        GameGuideManager.isGuiding = false;
        MPlayMode = UIManager.gameData.GameMode;
        MCurrentLevel = UIManager.gameData.CurrentLevel;
        GameType = UIManager.gameData.gameType;
        MPlayerType = UIManager.playerInfo.characterid;
        stMap = LocalDataService.GetStMapById(MCurrentLevel);
        UIManager.uiRoot = GameObject.Find("UI Root");
        UIManager.popupRoot = GameObject.Find("Popup Root");
        UIManager.uiPool = GameObject.Find("UIPool").GetComponent<SpawnPool>();
        cameraRoot = GameObject.Find("CameraRoot");
        sceneCamera = cameraRoot.GetComponentInChildren<CameraFollow>();
        buffManager = GetComponent<BuffManager>();
    }

    void Start()
    {
        BuildLayout();
        MainGameUIManager.OpenMainGamePanel(UIManager.uiRoot);
        if (MCurrentLevel == 1)
        {
            GameGuideManager.OpenGuide(UIManager.uiRoot);
        }
        GameAudioManager.PlayBGM("bgm_game");
        GameState = Game_State_Enum.S_Play;
        StartTime = Time.time;
        gameIsBegin = true;
        DataRecorder.OnBegin(MCurrentLevel);
        OpenDailyAD();
    }

    /// <summary>
    /// Once a day (PlayerInfo.playDailyAD, set by the main menu's daily reset) the first level
    /// played stops on the in-game ad popup, which offers a random ad buff for an ad.
    /// </summary>
    private void OpenDailyAD()
    {
        if (!UIManager.adEnable || UIManager.playerInfo.vip || !UIManager.playerInfo.playDailyAD)
        {
            return;
        }
        UIManager.playerInfo.playDailyAD = false;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        PauseGame();
        InGameADPopup.OpenInGameADPopup(UIManager.StADBuffList[Random.Range(0, UIManager.StADBuffList.Length)], ResumeGame);
    }

    /// <summary>
    /// The level's own layout "New/Level/LevelN" where it has one, else the shared one for its
    /// kind ("Boss" on boss levels, "Normal" otherwise).
    /// </summary>
    private void BuildLayout()
    {
        GameObject prefab = Resources.Load<GameObject>("New/Level/Level" + MCurrentLevel)
            ?? Resources.Load<GameObject>(stMap.bossID > 0 ? "New/Level/Boss" : "New/Level/Normal");
        GameObject layout = Instantiate(prefab);
        sceneManager = layout.GetComponent<LevelSceneManager>();
        guideObjectPos = layout.transform.Find("GuidePos");

        string hero = "Pig" + MPlayerType;
        Transform start = layout.transform.Find("PlayerStart");
        GameObject player = Instantiate(Resources.Load<GameObject>("New/Player/" + hero + "/" + hero), start.position, Quaternion.identity);
        player.GetComponent<PlayerController>().Build(LocalDataService.GetDyRoleByStId(MPlayerType));
        sceneCamera.SetCameraPos(start.position);
        sceneCamera.SetCameraPos();

        Transform enemyRoot = layout.transform.Find("Enemies");
        List<EnemyAIData> spawned = new List<EnemyAIData>();
        if (enemyRoot != null)
        {
            foreach (Transform place in enemyRoot.Cast<Transform>().ToList())
            {
                string[] parts = place.name.Split('_');
                Transform enemy = UIManager.enemySpawnPool.Spawn(parts[0], place.position, Quaternion.identity);
                enemy.GetComponent<EnemySpeicalAI>().Init((Enemy_Speical_AI)int.Parse(parts[1]), (Enemy_Speical_AI_Type)int.Parse(parts[2]));
                spawned.Add(enemy.GetComponent<EnemyAIData>());
            }
        }
        chestFound = new List<bool> { false, false };
        puzzlePiece = new List<int> { 2 * MCurrentLevel - 1, 2 * MCurrentLevel };
        Transform dropoutRoot = layout.transform.Find("Dropout");
        if (dropoutRoot != null)
        {
            DyMap dyMap = LocalDataService.GetDyMapById(MCurrentLevel);
            foreach (Transform place in dropoutRoot.Cast<Transform>().ToList())
            {
                string dropoutName = GetDropoutName(place.name, dyMap);
                if (dropoutName != null)
                {
                    Resource_Type_Enum type = (Resource_Type_Enum)System.Enum.Parse(typeof(Resource_Type_Enum), "E_" + place.name.Split('_')[0]);
                    Instantiate(Resources.Load<GameObject>(PathTool.GetPathByResType(type)), place.position, Quaternion.identity, place).name = dropoutName;
                }
            }
        }
        // With ads on, one enemy of the level carries the gold chest that drops an ad chest.
        if (UIManager.adEnable && spawned.Count > 0)
        {
            spawned[Random.Range(0, spawned.Count)].InitAdRewardEnemy();
        }
        foreach (SceneObjectScriptableBase sceneObject in layout.GetComponentsInChildren<SceneObjectScriptableBase>())
        {
            SceneObjectBase fighter = sceneObject as SceneObjectBase;
            if (fighter != null)
            {
                fighter.data.hp = stMap.turretHp;
            }
            sceneObject.Build(sceneObject.name.Split('_').Skip(1).ToArray());
        }

    }

    /// <summary>
    /// The name that carries what a layout's pickup place holds, or null where the level places
    /// none there: a puzzle chest (level L holds pieces 2L-1 and 2L) whose piece is past the
    /// puzzle screen's 45 or was found before, or the collection item, which one of the level's
    /// collections drops at its droprate with one of its items.
    /// </summary>
    private string GetDropoutName(string placeName, DyMap dyMap)
    {
        string[] parts = placeName.Split('_');
        if (parts[0] == "Drop3")
        {
            int index = int.Parse(parts[1]);
            bool found = dyMap != null && (index == 0 ? dyMap.chest1 : dyMap.chest2);
            return puzzlePiece[index] <= 45 && !found ? placeName : null;
        }
        if (parts[0] == "Drop4")
        {
            string[] collections = stMap.collection.Split(',');
            StCollection stCollection = LocalDataService.GetStCollectionById(int.Parse(collections[Random.Range(0, collections.Length)]));
            if (Random.value >= float.Parse(stCollection.droprate))
            {
                return null;
            }
            string[] items = stCollection.randomid.Split(',');
            return parts[0] + "_" + items[Random.Range(0, items.Length)];
        }
        return placeName;
    }

    void Update()
    {
        if (GameState == Game_State_Enum.S_Play && sceneManager != null && sceneManager.escape != null
            && PlayerController.curPlayer != null && PlayerController.curPlayer.transform.position.x >= sceneManager.escape.transform.position.x)
        {
            GameState = Game_State_Enum.S_Win;
            WaitTimeWin = 0.5f;
        }
        if (GameState == Game_State_Enum.S_Win && !gameIsOver)
        {
            if (winTime < 0f)
            {
                winTime = Time.time;
                PlayerController.curPlayer.DoIdle();
            }
            if (Time.time - winTime >= WaitTimeWin)
            {
                Finish();
            }
        }
    }

    /// <summary>
    /// The hero died and was not revived.
    /// </summary>
    public void Lose()
    {
        GameState = Game_State_Enum.S_Over;
        Finish();
    }

    private void Finish()
    {
        gameIsOver = true;
        if (GameGuideManager.instance != null)
        {
            GameGuideManager.instance.Close();
        }
        MainGameResultUIManager.OpenMainGameResultPanel(UIManager.uiRoot);
    }

    public int GetEnemyAttack(Enemy_Type_Enum index)
    {
        return stMap.enemyAttack;
    }

    public int GetEnemyHp(Enemy_Type_Enum index)
    {
        return stMap.enemyHp;
    }

    /// <summary>
    /// Stops the level's time; isDead when the hero's death paused it.
    /// </summary>
    public void PauseGame(bool isDead = false)
    {
        GameState = Game_State_Enum.S_Pause;
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        GameState = Game_State_Enum.S_Play;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Puts back everything the level took from the enemy and player pools.
    /// </summary>
    public void UnloadSpawnPool()
    {
        foreach (SpawnPool pool in new[] { UIManager.enemySpawnPool, UIManager.playerSpawnPool })
        {
            foreach (Transform spawned in pool.transform.Cast<Transform>().ToList())
            {
                if (pool.IsSpawned(spawned))
                {
                    pool.Despawn(spawned);
                }
            }
        }
    }

    public SettleData GetResultData()
    {
        PlayerController player = PlayerController.curPlayer;
        return new SettleData
        {
            Hp = player.DataHp,
            PlayTime = Time.time - StartTime,
            ComboMax = player.comboMax
        };
    }

    /// <summary>
    /// The boss of this type at the boss position, with the level's boss attack and HP; it becomes
    /// LevelManager.boss, which the HUD's boss bar follows.
    /// </summary>
    public void CreateBoss(Boss_Type_Enum bossType, BossAIBase.Boss_Phase_Enum phase, BossAIBase.Boss_Direction_Enum direction, Vector3 position)
    {
        GameObject bossObject = Instantiate(Resources.Load<GameObject>(PathTool.GetPathByBossType(bossType)), position, Quaternion.identity);
        bossObject.GetComponent<EnemyAIData>().Build(new GameDataEnemy(stMap.bossAttack, 0, stMap.bossHp, 0, 0));
        bossObject.GetComponent<BossAIBase>().Build(phase, direction);
        boss = bossObject.GetComponent<EnemyAIData>();
    }
}
