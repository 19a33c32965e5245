using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI scene's manager: reads the player when the scene starts, holds the UI roots, the three
/// spawn pools, the shared game tables and the top bar, and switches between screens.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public static PlayerInfo playerInfo;

    public static GameObject uiRoot;

    public static GameObject popupRoot;

    public static SpawnPool enemySpawnPool;

    public static SpawnPool playerSpawnPool;

    public static SpawnPool uiPool;

    /// <summary>
    /// The top bar with coin, diamond and sp.
    /// </summary>
    public static CommonUIManager currentCommonPanel;

    public static bool adEnable = true;

    /// <summary>
    /// Set when coming back from a level, so the logo is skipped.
    /// </summary>
    public static bool dontNeedLogo;

    public static GameStartData gameData = new GameStartData();

    /// <summary>
    /// The shown name of each reward id.
    /// </summary>
    public static Dictionary<int, string> rewardNames = new Dictionary<int, string>
    {
        { 1, "衣服卡" }, { 2, "腰带卡" }, { 3, "头饰卡" }, { 4, "手套卡" },
        { 5, "英雄1卡" }, { 6, "英雄2卡" }, { 7, "英雄3卡" }, { 8, "英雄4卡" },
        { 9, "英雄5卡" }, { 10, "英雄6卡" }, { 11, "英雄7卡" }, { 12, "英雄8卡" },
        { 21, "英雄1" }, { 22, "英雄2" }, { 23, "英雄3" }, { 24, "英雄4" },
        { 25, "英雄5" }, { 26, "英雄6" }, { 27, "英雄7" }, { 28, "英雄8" },
        { 36, "道具" }, { 37, "血瓶" }, { 38, "无敌药水" }, { 39, "复活币" },
        { 40, "金币" }, { 41, "钻石" }, { 42, "体力" }
    };

    /// <summary>
    /// The chest tiers' reward tables (reward id to count). Within a tier the normal and special
    /// tables share no key, and each holds more keys than are drawn from it.
    /// </summary>
    public static List<Dictionary<int, int>> ChestNormalReward = new List<Dictionary<int, int>>
    {
        new Dictionary<int, int> { { 40, 200 }, { 1, 3 }, { 2, 3 }, { 3, 3 }, { 4, 3 }, { 5, 3 } },
        new Dictionary<int, int> { { 40, 500 }, { 1, 5 }, { 2, 5 }, { 3, 5 }, { 4, 5 }, { 5, 5 } },
        new Dictionary<int, int> { { 40, 1000 }, { 1, 10 }, { 2, 10 }, { 3, 10 }, { 4, 10 }, { 5, 10 }, { 42, 20 } }
    };

    public static List<Dictionary<int, int>> ChestSpecialReward = new List<Dictionary<int, int>>
    {
        new Dictionary<int, int> { { 41, 10 }, { 37, 1 }, { 38, 1 }, { 39, 1 }, { 42, 10 } },
        new Dictionary<int, int> { { 22, 1 }, { 23, 1 }, { 41, 30 }, { 37, 2 }, { 38, 2 }, { 39, 2 }, { 6, 10 }, { 7, 10 } },
        new Dictionary<int, int> { { 24, 1 }, { 25, 1 }, { 26, 1 }, { 27, 1 }, { 41, 50 }, { 37, 3 }, { 38, 3 }, { 39, 3 }, { 8, 15 }, { 9, 15 } }
    };

    public static int[] ChestNormalRewardCount = { 2, 3, 3 };

    public static int[] ChestSpecialRewardCount = { 1, 2, 3 };

    public static List<DyPuzzle> DyPuzzleList;

    public static StADBuff[] StADBuffList;

    public static StCollection[] StCollectionList;

    public static DyCollection[] DyCollectionList;

    /// <summary>
    /// The 3D level map under "3DMap".
    /// </summary>
    public GameObject Map3D;

    private static GameObject currentPanel;

    void Awake()
    {
        instance = this;
        currentCommonPanel = null;
        playerInfo = LocalDataService.GetPlayerInfo();
        uiRoot = GameObject.Find("UI Root");
        popupRoot = GameObject.Find("Popup Root");
        enemySpawnPool = GameObject.Find("EnemyPool(Clone)").GetComponent<SpawnPool>();
        playerSpawnPool = GameObject.Find("PlayerBulletPool(Clone)").GetComponent<SpawnPool>();
        uiPool = GameObject.Find("UIPool").GetComponent<SpawnPool>();
        DyPuzzleList = LocalDataService.GetAllDyPuzzles();
        StADBuffList = LocalDataService.GetAllStADBuffs();
        StCollectionList = LocalDataService.GetAllStCollections();
        DyCollectionList = LocalDataService.GetAllDyCollections();
        GameAudioManager.SoundLock = !playerInfo.sound;
        QualitySettings.shadows = playerInfo.shadow ? ShadowQuality.HardOnly : ShadowQuality.Disable;
    }

    /// <summary>
    /// Builds the 3D map, hidden until the map screen shows it, then opens the main menu straight
    /// away when coming back from a level, with the challenge panel over it when coming back from
    /// a mini game; otherwise the logo, after the opening story for a player who never reached the
    /// main menu.
    /// </summary>
    void Start()
    {
        GameAudioManager.PlayBGM("bgm_ui");
        Map3DManager.ShowMap3D();
        Map3D.SetActive(false);
        if (dontNeedLogo)
        {
            OpenMainMenu();
            if (MainMenuUIManager.goToChallenge)
            {
                MainMenuUIManager.goToChallenge = false;
                MainMenuUIManager.instance.OpenChallengePanel();
            }
        }
        else if (playerInfo.lastLoginDay == 0)
        {
            Story.ShowStory(true, () => Logo.ShowLogo());
        }
        else
        {
            Logo.ShowLogo();
        }
    }

    /// <summary>
    /// The main menu with the top bar over it.
    /// </summary>
    public static void OpenMainMenu()
    {
        currentCommonPanel = CommonUIManager.OpenCommonPanel(uiRoot);
        ChangePanel(MainMenuUIManager.OpenMainMenuPanel(uiRoot));
    }

    /// <summary>
    /// After the delay, hides the current screen, shows this one and brings the top bar back.
    /// </summary>
    public static void ChangePanel(GameObject panel, float delay = 0f)
    {
        instance.StartCoroutine(ChangePanelYield(panel, delay));
    }

    private static IEnumerator ChangePanelYield(GameObject panel, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        if (currentPanel && currentPanel != panel)
        {
            currentPanel.SetActive(false);
        }
        currentPanel = panel;
        if (panel)
        {
            panel.SetActive(true);
        }
        if (currentCommonPanel)
        {
            currentCommonPanel.UIShowUpAnimation();
        }
    }
}
