/*
 * Exercises the main menu by calling its handlers and screen openers directly: unlocks, upgrades,
 * chests, rewards, sign-in, puzzles and the hero, equipment and collection panels. Results are
 * read from labels through Text and Shown, and from the save through LocalDataService. SavePlayer
 * writes a change to both the in-memory playerInfo and the save, so handlers reading either see
 * it. BillingSDK.AnswerPaid is static and outlives a test, so Dispose puts it back. Some screens
 * close into a newly built menu, which CloseBackToANewMenu confirms before the test picks up
 * MainMenuUIManager.instance again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's jobs through its handlers and the screens' openers: heroes, chests and the ad,
/// first-charge rewards, sign-in, puzzles, and the hero, equipment and collection screens.
/// </summary>
public class MainMenuTests : GameRun
{
    public override void Dispose()
    {
        // Reset before the base Dispose, so the paid answer from one test does not reach the next.
        BillingSDK.AnswerPaid = false;
        base.Dispose();
    }

    static MainMenuUIManager OpenMenu()
    {
        // The menu's instance is read only after one step.
        UIManager.OpenMainMenu();
        EngineLoop.Step();
        return MainMenuUIManager.instance;
    }

    static void SavePlayer(Action<PlayerInfo> change)
    {
        // Both the live object and the save get the change, since handlers read one or the other.
        change(UIManager.playerInfo);
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
    }

    /// <summary>Every count a reward adds to, as saved.</summary>
    static int SavedTotal()
    {
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        // Sums coins, diamonds, sp, items 1 to 3, each hero's cards plus one per unlocked hero,
        // and materials 1 to 4. Any reward raises the total by exactly its count.
        return p.coin + p.diamond + p.sp + p.item1 + p.item2 + p.item3
            + LocalDataService.GetAllDyRoles().Sum(r => r.card + (r.unlock ? 1 : 0))
            + Enumerable.Range(1, 4).Sum(i => LocalDataService.GetDyMaterialByStId(i).num);
    }

    static void CloseReward()
    {
        Find<GainRewardPopup>("GainRewardPopup").ClosePopup();
        EngineLoop.Step();
    }

    /// <summary>The screen's close button, then the new main menu after its 0.5 s.</summary>
    static void CloseBackToANewMenu(GameCtrlBase screen, MainMenuUIManager oldMenu)
    {
        screen.Close();
        EngineLoop.Run(0.6f);
        // After 0.6 s, just past the 0.5 s delay, the old menu reads as destroyed under Unity's
        // ==, and a different, active menu is up.
        Assert.True(oldMenu == null);
        Assert.True(MainMenuUIManager.instance != null && MainMenuUIManager.instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void UnlockingHeroesNeedsEnoughGoldOrDiamonds()
    {
        BootToMainMenu();
        MainMenuUIManager menu = MainMenuUIManager.instance;
        menu.SelectRole("2");
        menu.UnlockRole();
        // Hero 2 is priced in gold. With the starting gold the unlock shows a message and saves
        // nothing.
        Assert.Equal("金币不足!", Text(MessageBoxCtrl.instance, "messagelb"));
        Assert.False(LocalDataService.GetDyRoleByStId(2).unlock);

        // With 2500 gold the unlock costs 2000, leaving 500. It saves hero 2 as the selected
        // character and hides the buy button.
        SavePlayer(p => p.coin = 2500);
        menu.UnlockRole();
        Assert.True(LocalDataService.GetDyRoleByStId(2).unlock);
        Assert.Equal(500, LocalDataService.GetPlayerInfo().coin);
        Assert.Equal(2, LocalDataService.GetPlayerInfo().characterid);
        Assert.False(Shown(menu, "buyrole"));

        menu.ChangeRole("1");
        // Stepping on from hero 2 reaches hero 3, priced in diamonds. Exactly 300 unlocks it and
        // leaves 0.
        Assert.Equal("diamond", ((UISprite)menu["priceicon"].target).spriteName);
        menu.UnlockRole();
        Assert.Equal("钻石不足!", Text(MessageBoxCtrl.instance, "messagelb"));
        SavePlayer(p => p.diamond = 300);
        menu.UnlockRole();
        Assert.True(LocalDataService.GetDyRoleByStId(3).unlock);
        Assert.Equal(0, LocalDataService.GetPlayerInfo().diamond);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void UpgradingHero1SpendsCardsAndCoinAndThePaidLevelCapGoesTo40()
    {
        BootToMainMenu();
        MainMenuUIManager menu = MainMenuUIManager.instance;
        menu.UpgradeRole();
        CharacterUpgradePopup popup = Find<CharacterUpgradePopup>("CharacterUpgradePopup");
        // The upgrade popup shows the first level's price, 200.
        Assert.Equal("200", Text(popup, "price"));

        // The upgrade spends every card and 200 coin, leaving 800. Both the save and the menu
        // labels show level 2 and fight point 270.
        popup.Upgrade();
        DyRole hero = LocalDataService.GetDyRoleByStId(1);
        Assert.Equal(2, hero.level);
        Assert.Equal(0, hero.card);
        Assert.Equal(270, hero.fightpoint);
        Assert.Equal(800, LocalDataService.GetPlayerInfo().coin);
        Assert.Equal("LV.2", Text(menu, "lv"));
        Assert.Equal("270", Text(menu, "fightpoint"));
        popup.Upgrade();
        // With no cards left, a second upgrade shows a message and the level stays 2.
        Assert.Equal("材料不足!", Text(MessageBoxCtrl.instance, "messagelb"));
        Assert.Equal(2, LocalDataService.GetDyRoleByStId(1).level);

        BillingSDK.AnswerPaid = true;
        popup.UpgradeToMax();
        Find<LevelMaxPopup>("LevelMaxPopup").Purchase();
        EngineLoop.Run(0.1f);
        Assert.Equal(40, LocalDataService.GetDyRoleByStId(1).level);
        // 200 + 20 × 39 + 20 = 1000 HP at level 40, checked after 0.1 s once the upgrade popup has
        // closed and the max mark shows.
        Assert.Equal(200 + 20 * 39 + 20, LocalDataService.GetDyRoleByStId(1).hp);
        Assert.Null(GameObject.Find("CharacterUpgradePopup"));
        Assert.True(Shown(menu, "lvmax"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheFreeChestComesAfterTheAdAndItsUnlockCountsDownAlsoAcrossARestart()
    {
        BootToMainMenu();
        MainMenuUIManager menu = MainMenuUIManager.instance;
        menu.FreeChest("1");
        Find<FreeChestPopup>("FreeChestPopup").WatchAD();
        // The ad's reward is not applied within the call: state is -1 right after it and 0 with
        // tier 1 after 0.1 s.
        Assert.Equal(-1, LocalDataService.GetDyChestById(1).state);
        EngineLoop.Run(0.1f);
        Assert.Equal(0, LocalDataService.GetDyChestById(1).state);
        Assert.Equal(1, LocalDataService.GetDyChestById(1).st_id);
        Assert.Null(GameObject.Find("FreeChestPopup"));

        menu.UnlockChest("1");
        // Confirming starts the unlock, saving state 1 and a stamp within 5 s of the current time.
        Find<ChestPopup>("ChestPopup").Confirm();
        DyChest chest = LocalDataService.GetDyChestById(1);
        Assert.Equal(1, chest.state);
        Assert.InRange(DateTime.Now.Subtract(Convert.ToDateTime(chest.unlocktime)).TotalSeconds, 0, 5);
        EngineLoop.Run(1.5f);
        // Labels after 1.5 s and after a further 60 s, on the engine's clock.
        Assert.Equal("00:59", Text(menu, "chestunlockingtime1"));
        Assert.Equal("120", Text(menu, "chestunlockingprice1"));
        EngineLoop.Run(60);
        Assert.Equal("118", Text(menu, "chestunlockingprice1"));

        // The game ends (the menu saves its chest) and the phone is off for 10.5 minutes: the
        // restart counts from the saved stamp.
        EngineLoop.Reset(dataPath);
        // Read back from the save after the reset, then stamped 630 s earlier. On restart the menu
        // shows 00:49 and the chest is still unlocking.
        chest = LocalDataService.GetDyChestById(1);
        chest.unlocktime = Convert.ToDateTime(chest.unlocktime).AddSeconds(-630).ToString();
        LocalDataService.UpdateDyChest(chest);
        BootToMainMenu();
        menu = MainMenuUIManager.instance;
        Assert.Equal("00:49", Text(menu, "chestunlockingtime1"));
        Assert.Equal(1, LocalDataService.GetDyChestById(1).state);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AReadyChestOpensAndGrantsADrawFromItsTier()
    {
        // Boot, not BootToMainMenu: the chest is edited in the save before the menu is opened, so
        // the menu reads the edited chest.
        Boot();
        DyChest chest = LocalDataService.GetDyChestById(2);
        chest.st_id = 2;
        chest.state = 1;
        // Tier 2, unlocking, started four hours ago. Opening the menu must mark it ready (state 2)
        // and show its open button.
        chest.unlocktime = DateTime.Now.AddHours(-4).ToString();
        LocalDataService.UpdateDyChest(chest);
        MainMenuUIManager menu = OpenMenu();
        Assert.True(Shown(menu, "chestunlock2"));
        Assert.Equal(2, LocalDataService.GetDyChestById(2).state);
        int before = SavedTotal();

        menu.UnlockChest("2");
        ChestPopup popup = Find<ChestPopup>("ChestPopup");
        Assert.True(Shown(popup, "btn_gain"));
        popup.Confirm();
        Transform grid = Find<GainRewardPopup>("GainRewardPopup")["grid"].target.transform;
        // Tier 2 uses index 1 of the reward count tables, so the grid holds special plus normal
        // tiles.
        Assert.Equal(UIManager.ChestSpecialRewardCount[1] + UIManager.ChestNormalRewardCount[1], grid.childCount);
        // Each tile's count label has its first character dropped before parsing, and the numbers
        // are summed.
        int drawn = Enumerable.Range(0, grid.childCount).Sum(i => int.Parse(grid.GetChild(i).Find("count").GetComponent<UILabel>().text.Substring(1)));
        Assert.Equal(before + drawn, SavedTotal());
        // The chest is emptied (-1) once opened. After the reward popup closes, slot 2 shows
        // empty.
        Assert.Equal(-1, LocalDataService.GetDyChestById(2).state);
        CloseReward();
        Assert.True(Shown(menu, "empty2"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FirstChargeRewardsNeedTheirChargeAndGrantTheirHeroes()
    {
        BootToMainMenu();
        MainMenuUIManager menu = MainMenuUIManager.instance;
        menu.GainFirstChargeReward("6");
        // Charge money 0 does not qualify, so no reward popup opens.
        Assert.Null(GameObject.Find("GainRewardPopup"));

        // 12 charged qualifies for both rewards. Reward 6 unlocks hero 2, saves its flag and hides
        // its button; reward 12 unlocks heroes 4 and 5.
        SavePlayer(p => p.chargemoney = 12);
        menu.GainFirstChargeReward("6");
        Assert.True(LocalDataService.GetDyRoleByStId(2).unlock);
        CloseReward();
        Assert.True(LocalDataService.GetPlayerInfo().firstcharge6);
        Assert.False(Shown(menu, "firstcharge6"));
        menu.GainFirstChargeReward("12");
        CloseReward();
        Assert.True(LocalDataService.GetDyRoleByStId(4).unlock && LocalDataService.GetDyRoleByStId(5).unlock);
        Assert.True(LocalDataService.GetPlayerInfo().firstcharge12);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TodaysSignInGrantsOnceAndOpensByItselfAfterTheGuide()
    {
        BootToMainMenu();
        MainMenuUIManager menu = MainMenuUIManager.instance;
        // With UI guide step 30 saved, closing the mask opens the sign-up panel by itself, with
        // its 28 days.
        SavePlayer(p => p.uiguidestep = 30);
        menu.CloseMask();
        SignUpUIManager panel = Find<SignUpUIManager>("SignUpPanel");
        Assert.Equal(28, panel.GetComponentsInChildren<SignUpItem>().Length);
        int coin = UIManager.playerInfo.coin;

        panel.Gain();
        CloseReward();
        PlayerInfo saved = LocalDataService.GetPlayerInfo();
        // Signing in adds 200 coin, saves day 1 and the signed flag, closes the panel and hides
        // the reminder.
        Assert.Equal(coin + 200, saved.coin);
        Assert.Equal(1, saved.lastSignUpDay);
        Assert.True(saved.isSignUped);
        Assert.Null(GameObject.Find("SignUpPanel"));
        Assert.False(Shown(menu, "signupReminder"));

        menu = OpenMenu();
        menu.OpenSignUpUI();
        panel = Find<SignUpUIManager>("SignUpPanel");
        // Reopened on the same day, the panel shows the gained button. Gain grants nothing and the
        // coin stays put.
        Assert.True(Shown(panel, "btn_gained"));
        panel.Gain();
        Assert.Null(GameObject.Find("GainRewardPopup"));
        Assert.Equal(coin + 200, LocalDataService.GetPlayerInfo().coin);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AFullPuzzleWorldsRewardIsClaimedOnce()
    {
        Boot();
        for (int id = 1; id <= 8; id++)
        {
            // Eight of world 1's nine pieces. The menu reads UIManager.DyPuzzleList, so the list
            // is reloaded from the save after each insert.
            LocalDataService.InsertDyPuzzle(new DyPuzzle { st_id = id });
        }
        UIManager.DyPuzzleList = LocalDataService.GetAllDyPuzzles();
        MainMenuUIManager menu = OpenMenu();
        menu.OpenPuzzlePanel();
        PuzzleUIManager panel = Find<PuzzleUIManager>("PuzzlePanel");
        Assert.Equal("8/9", Text(panel, "world1count"));
        // At 8/9 Gain grants nothing.
        panel.Gain();
        Assert.Null(GameObject.Find("GainRewardPopup"));
        CloseBackToANewMenu(panel, menu);

        LocalDataService.InsertDyPuzzle(new DyPuzzle { st_id = 9 });
        UIManager.DyPuzzleList = LocalDataService.GetAllDyPuzzles();
        menu = OpenMenu();
        // The ninth piece makes a new menu show the puzzle reminder. Gain unlocks hero 2 and marks
        // the first reward gained.
        Assert.True(Shown(menu, "puzzleReminder"));
        menu.OpenPuzzlePanel();
        panel = Find<PuzzleUIManager>("PuzzlePanel");
        panel.Gain();
        Assert.True(LocalDataService.GetDyRoleByStId(2).unlock);
        Assert.True(LocalDataService.GetAllDyPuzzleRewards()[0].gain);
        CloseReward();
        // A second Gain grants nothing, and the button shows the btn_2 sprite.
        panel.Gain();
        Assert.Null(GameObject.Find("GainRewardPopup"));
        Assert.Equal("btn_2", ((UISprite)panel["btngain"].target).spriteName);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HeroEquipmentAndCollectionScreensShowTheSavedDataAndCloseBackToANewMenu()
    {
        BootToMainMenu();
        MainMenuUIManager menu = MainMenuUIManager.instance;
        menu.OpenCharacterPanel();
        CharacterUIManager heroes = Find<CharacterUIManager>("CharacterPanel");
        // Hero 1 starts at level 1 with fight point 240, skill label "技能1-1" and no lock. Stepping
        // back shows Pig8, which is locked.
        Assert.Equal("LV.1", Text(heroes, "lv"));
        Assert.Equal("240", Text(heroes, "fightpoint"));
        Assert.Equal("技能1-1", Text(heroes, "skill1"));
        Assert.False(Shown(heroes, "lock"));
        heroes.ChangeRole("-1");
        Assert.Equal("Pig8", Text(heroes, "name"));
        Assert.True(Shown(heroes, "lock"));
        CloseBackToANewMenu(heroes, menu);

        DyMaterial material = LocalDataService.GetDyMaterialByStId(1);
        // 12 of material 1 against 10 needed. Upgrading spends 10, leaving 2, plus 200 coin, and
        // raises hero 1's fight point from 240 to 250.
        material.num = 12;
        LocalDataService.UpdateDyMaterial(material);
        menu = MainMenuUIManager.instance;
        menu.OpenEquipmentPanel();
        EquipmentUIManager equipment = EquipmentUIManager.instance;
        Assert.Equal("12/10", Text(equipment, "equipment1card"));
        Assert.Equal("200", Text(equipment, "equipment1price"));
        equipment.Upgrade("1");
        Assert.Equal(2, LocalDataService.GetPlayerInfo().equipment1lv);
        Assert.Equal(2, LocalDataService.GetDyMaterialByStId(1).num);
        Assert.Equal(800, LocalDataService.GetPlayerInfo().coin);
        Assert.Equal(250, LocalDataService.GetDyRoleByStId(1).fightpoint);
        Assert.Equal("LV.2", Text(equipment, "equipment1lv"));
        equipment.Upgrade("2");
        // Equipment 2 has no material, so its upgrade shows a message.
        Assert.Equal("材料不足!", Text(MessageBoxCtrl.instance, "messagelb"));
        CloseBackToANewMenu(equipment, menu);

        // Item 2 of collection 1 now counts 2 against 1 needed, so the gain button shows. Gaining
        // adds 100 coin (800 to 900), saves loop 2 and hides the button.
        UIManager.DyCollectionList[0].count = "1,2,1,1,1";
        LocalDataService.UpdateDyCollection(UIManager.DyCollectionList[0]);
        menu = MainMenuUIManager.instance;
        menu.OpenCollectionPanel();
        CollectionUIManager collections = Find<CollectionUIManager>("CollectionPanel");
        Assert.Equal("2/1", Text(collections, "item2count"));
        Assert.True(Shown(collections, "btngain"));
        collections.Gain();
        CloseReward();
        Assert.Equal(900, LocalDataService.GetPlayerInfo().coin);
        Assert.Equal(2, LocalDataService.GetDyCollectionById(1).loop);
        Assert.False(Shown(collections, "btngain"));
        CloseBackToANewMenu(collections, menu);
        Assert.Empty(EngineLoop.Errors);
    }
}
