/*
 * Drives the map and level-select UI from the main menu, calling map, node, panel and wheel
 * methods directly and then stepping EngineLoop so that coroutines, tweens and scene loads
 * advance. OpenMap feeds OpenLevelOne. Reward, RewardItems and CloseReward each look up the
 * GainRewardPopup by name, so they expect one to be open. SaveMap writes level progress straight
 * into LocalDataService, which is how the tests set stars and unlock levels without playing them.
 * Message reads the open message box's label, so an assertion can tell a refusal from silence.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The map and level select: chapters and their chests, the 3D level nodes, the configure panel
/// with its lucky wheel and ads, and the Loading scene.
/// </summary>
public class MapTests : GameRun
{
    /// <summary>
    /// Boots to the main menu, opens the map and runs one second so that the opening has settled
    /// before the singleton is returned; every other map helper starts from this state.
    /// </summary>
    MapUIManager OpenMap()
    {
        BootToMainMenu();
        MainMenuUIManager.instance.OpenMapUI();
        EngineLoop.Run(1);
        return MapUIManager.instance;
    }

    /// <summary>The configure panel of level 1, opened from the map.</summary>
    ConfigureUIManager OpenLevelOne()
    {
        // Starts level 1 from its static map row, as a node touch does, and steps one frame so the
        // configure panel exists before it is found by name.
        OpenMap().StartGame(LocalDataService.GetStMapById(1));
        EngineLoop.Step();
        return GameObject.Find("ConfigurePanel").GetComponent<ConfigureUIManager>();
    }

    static string Message()
    {
        // The UnityEngine.Object bool conversion treats a destroyed message box as absent, so a
        // closed box yields null rather than stale text.
        return MessageBoxCtrl.instance ? Text(MessageBoxCtrl.instance, "messagelb") : null;
    }

    static void SaveMap(int id, int star)
    {
        DyMap map = new DyMap { id = id, star = star };
        // Inserts when the level has no saved row yet and updates it otherwise, so calling this
        // twice for one id keeps a single row; the saved star counts are what chapter chests and
        // node locks are checked against.
        if (LocalDataService.GetDyMapById(id) == null) LocalDataService.InsertDyMap(map);
        else LocalDataService.UpdateDyMap(map);
    }

    static GameObject Reward()
    {
        return GameObject.Find("GainRewardPopup");
    }

    static Transform[] RewardItems()
    {
        // Lists the direct children of the reward popup's grid, one per granted item; it throws
        // when no reward popup is open, because Reward then returns null.
        return Reward().GetComponent<GainRewardPopup>()["grid"].target.transform.Cast<Transform>().ToArray();
    }

    static void CloseReward()
    {
        // Steps one frame after closing so the popup is gone before the next lookup by name.
        Reward().GetComponent<GainRewardPopup>().ClosePopup();
        EngineLoop.Step();
    }

    /// <summary>A touch on the 3D node of this level, through the main camera.</summary>
    static void Click(int level)
    {
        // Finds the node by the level number as its object name, projects its collider's centre to
        // screen space with the main camera, and clicks there; the step lets the touch be handled.
        Input.Click(Camera.main.WorldToScreenPoint(GameObject.Find(level.ToString()).GetComponent<Collider>().bounds.center));
        EngineLoop.Step();
    }

    [Fact]
    public void MapPagesItsChaptersAndEachChestNeedsItsStarsAndIsClaimedOnce()
    {
        MapUIManager map = OpenMap();
        // The map opens on the first chapter, and the left page arrow is hidden there.
        Assert.Equal(0, Map3DManager.instance.curChapterIndex);
        Assert.False(map["left"].target.gameObject.activeSelf);
        // The page offset is passed as a string; one second lets the chapter switch finish, after
        // which only chapter 1 is active and the left arrow shows.
        map.PageTurn("1");
        EngineLoop.Run(1);
        Assert.Equal(1, Map3DManager.instance.curChapterIndex);
        Assert.True(Map3DManager.instance.chapters[1].gameObject.activeSelf);
        Assert.False(Map3DManager.instance.chapters[0].gameObject.activeSelf);
        Assert.True(map["left"].target.gameObject.activeSelf);
        map.PageTurn("-1");
        EngineLoop.Run(1);

        // With no stars saved, the first chest refuses with a message and opens no reward popup.
        map.GainChapterReward("1");
        Assert.Equal("开启奖励需要8个星星!当前星星:0", Message());
        Assert.Null(Reward());

        // Stars of 3 + 3 + 2 total 8, the count the first chest asks for; ShowChapterReward
        // refreshes the star label and the first entry of ts without reopening the map.
        SaveMap(1, 3);
        SaveMap(2, 3);
        SaveMap(3, 2);
        map.ShowChapterReward();
        Assert.Equal("x8", Text(map, "star"));
        Assert.True(map.ts[0].enabled);
        // The claim opens a reward of three items, marks the chapter's first reward row as gained
        // and shows the gained mark.
        map.GainChapterReward("1");
        EngineLoop.Step();
        Assert.Equal(3, RewardItems().Length);
        Assert.True(LocalDataService.GetDyChapterRewardsByChapterId(1)[0].gain);
        Assert.True(map["treasure1gained"].target.gameObject.activeSelf);
        CloseReward();
        // A second claim on the same chest only shows a message and no popup, so each chest pays
        // out once.
        map.GainChapterReward("1");
        Assert.Equal("奖励已领取!", Message());
        Assert.Null(Reward());
        // The second chest's message names 16 needed against the 8 held, so the held count comes
        // from the saved stars and not from claims.
        map.GainChapterReward("2");
        Assert.Equal("开启奖励需要16个星星!当前星星:8", Message());
        map.OpenItemPackagePopup();
        Assert.NotNull(GameObject.Find("ItemPackagePopup"));
    }

    [Fact]
    public void ClickingALevelNodeWalksThereAndOpensItsTargetsWhileALockedOneOnlyWiggles()
    {
        // Under the main menu the map is hidden: a touch where level 1's node sits does nothing.
        BootToMainMenu();
        // Closing the mask leaves the 3D map behind the menu; the node's collider is found even
        // while inactive and projected through the map's own camera, so the touch lands where
        // level 1 sits.
        MainMenuUIManager.instance.CloseMask();
        Camera mapCamera = UIManager.instance.Map3D.GetComponentInChildren<Camera>(true);
        Input.Click(mapCamera.WorldToScreenPoint(Map3DManager.instance.maps[0].GetComponentInChildren<Collider>(true).bounds.center));
        EngineLoop.Step();
        Assert.False(Map3DManager.instance.cameraIsLooking);
        Assert.Empty(EngineLoop.Errors);

        // Saving levels 2 and 3 with zero stars unlocks them, so the fourth level's node stays
        // locked.
        SaveMap(2, 0);
        SaveMap(3, 0);
        OpenMap();
        // maps is zero-based, so index 3 is the fourth level's node.
        Map3DCtrl locked = Map3DManager.instance.maps[3];
        // A touch on the locked node starts its label's rotation tween, but it neither moves the
        // camera nor changes the current level, which stays at 3.
        Click(4);
        Assert.True(locked["fontgrid"].target.GetComponent<TweenRotation>().enabled);
        Assert.False(Map3DManager.instance.cameraIsLooking);
        Assert.Equal(3, Map3DManager.instance.curDyMap.id);

        // An unlocked node makes the hero walk: the extra step lets the move begin, and three
        // seconds let it arrive before the configure panel is read.
        Click(1);
        EngineLoop.Step();
        Assert.True(Map3DManager.instance.playerIsMoving);
        EngineLoop.Run(3);
        Assert.False(Map3DManager.instance.playerIsMoving);
        Assert.Equal(1, Map3DManager.instance.curDyMap.id);
        ConfigureUIManager panel = GameObject.Find("ConfigurePanel").GetComponent<ConfigureUIManager>();
        StMap level = LocalDataService.GetStMapById(1);
        // Each target line joins a fixed label to the level's star1, star2 or star3 threshold from
        // its static row.
        Assert.Equal("关卡1", Text(panel, "levelinfoLabel"));
        Assert.Equal(level.target, Text(panel, "target"));
        Assert.Equal("血量高于" + level.star1 + "%", Text(panel, "target1"));
        Assert.Equal("时间少于" + level.star2 + "秒", Text(panel, "target2"));
        Assert.Equal("连击数高于" + level.star3, Text(panel, "target3"));
        Assert.Equal(level.coin.ToString(), Text(panel, "coin"));
        Assert.NotNull(GameObject.Find("LuckyCircle"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void StartGameNeedsSixSpAndGoesThroughTheLoadingSceneIntoTheLevel()
    {
        ConfigureUIManager panel = OpenLevelOne();
        // With 5 stamina the start is refused 1.5 seconds later, nothing is saved and the UI scene
        // stays active.
        UIManager.playerInfo.sp = 5;
        panel.StartGame();
        EngineLoop.Run(1.5f);
        Assert.Equal("体力不足!", Message());
        Assert.Equal(5, LocalDataService.GetPlayerInfo().sp);
        Assert.Equal("UI", SceneManager.GetActiveScene().name);

        // Starting from 30, the start leaves 24 saved, so one entry costs 6; the current level is
        // set, and the map panel is gone once the Loading scene is up.
        UIManager.playerInfo.sp = 30;
        panel.StartGame();
        EngineLoop.Run(1.2f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal(24, LocalDataService.GetPlayerInfo().sp);
        Assert.Equal(1, UIManager.gameData.CurrentLevel);
        Assert.NotNull(Object.FindObjectOfType<LoadingUIManager>());
        Assert.Null(GameObject.Find("MapPanel"));
        // The Loading scene holds for at least two more seconds, and within three more it has
        // loaded Shooting2D on level 1.
        EngineLoop.Run(2);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        EngineLoop.Run(3);
        Assert.Equal("Shooting2D", SceneManager.GetActiveScene().name);
        Assert.Equal(1, LevelManager.Instance.MCurrentLevel);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WheelSpinForCoinGrantsThePrizeUnderThePointerAndLevelsUp()
    {
        OpenLevelOne();
        LuckyCircle wheel = GameObject.Find("LuckyCircle").GetComponent<LuckyCircle>();
        // 40 coin is refused; at 1000 the next spin takes 50, saved as 950 at once rather than
        // after the spin.
        UIManager.playerInfo.coin = 40;
        wheel.TurnTheCircle();
        Assert.Equal("金币不足!", Message());

        UIManager.playerInfo.coin = 1000;
        // With 17 wheel experience, the spin is expected to raise luckycircleLv to 2 and the lv
        // label with it.
        UIManager.playerInfo.luckycircleExp = 17;
        wheel.TurnTheCircle();
        Assert.Equal(950, LocalDataService.GetPlayerInfo().coin);
        EngineLoop.Run(4);
        // The prize slot is read from where the wheel stopped, as six 60-degree slots counted back
        // from 360: a stop at 300 gives (360 - 300) / 60 = 1, and a stop at 0 gives 6 % 6 = 0.
        // That slot's name label must equal the single granted item's name plus count.
        float angle = wheel["circle"].target.transform.localEulerAngles.z;
        int index = Mathf.RoundToInt((360f - angle) / 60f) % 6;
        Transform item = RewardItems().Single();
        Assert.Equal(Text(wheel, "item" + (index + 1) + "name"),
            item.Find("name").GetComponent<UILabel>().text + item.Find("count").GetComponent<UILabel>().text);
        Assert.Equal(2, LocalDataService.GetPlayerInfo().luckycircleLv);
        Assert.StartsWith("level2", Text(wheel, "lv"));
    }

    [Fact]
    public void AdsAnswerTheWheelAndTheFreeItem()
    {
        ConfigureUIManager panel = OpenLevelOne();
        LuckyCircle wheel = GameObject.Find("LuckyCircle").GetComponent<LuckyCircle>();
        // The ad spin charges no coin, so the saved coin is still 1000, and its reward popup
        // appears only after the wheel has turned for a few seconds.
        wheel.TurnTheCircleByAD();
        EngineLoop.Run(0.1f);
        Assert.Equal(1000, LocalDataService.GetPlayerInfo().coin);
        Assert.Null(Reward());
        EngineLoop.Run(4);
        Assert.NotNull(Reward());
        CloseReward();

        // Closing the configure panel returns to the map, where the free item popup is opened by
        // the string id of item 2.
        panel.Close();
        EngineLoop.Step();
        int before = UIManager.playerInfo.item2;
        MapUIManager.instance.OpenFreeItemPopup("2");
        FreeItemPopup popup = GameObject.Find("FreeItemPopup").GetComponent<FreeItemPopup>();
        Assert.Equal("看广告 立即获得无敌药水!!", Text(popup, "info"));
        // The ad closes the popup at once and grants one item2, which is saved and also shown on
        // the map's label once the reward popup is closed.
        popup.PlayInterstitialAd();
        EngineLoop.Run(0.1f);
        Assert.Null(GameObject.Find("FreeItemPopup"));
        CloseReward();
        Assert.Equal(before + 1, LocalDataService.GetPlayerInfo().item2);
        Assert.Equal((before + 1).ToString(), Text(MapUIManager.instance, "item2"));
    }
}
