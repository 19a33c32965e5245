/*
 * Plays level 1 to its end, entered either through GameRun's StartLevel or through the map and
 * configure panel, and then forces the outcome. Win sets S_Win and waits for the result panel,
 * while Lose and KillHero cover defeat. Each assertion reads both the result UI and
 * LocalDataService, so it confirms that the outcome was saved as well as shown. Win, ChestCoin and
 * KillHero find their panels by name, so they expect one level in play.
 */
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The level's end: the result on a win and a loss, its puzzle and collection settlement, the
/// revive popup, and the way back to the main menu.
/// </summary>
public class ResultTests : GameRun
{
    /// <summary>Level 1 of the story, loaded as the configure panel's start does.</summary>
    void StartLevelOne()
    {
        StartLevel(1, 0);
    }

    /// <summary>Ends the level in a win and gives the result once its stars are shown.</summary>
    static MainGameResultUIManager Win()
    {
        // Two seconds let the result panel open and show its stars before it is found.
        LevelManager.Instance.GameState = Game_State_Enum.S_Win;
        EngineLoop.Run(2);
        return Find<MainGameResultUIManager>("MainGameResultPanel");
    }

    /// <summary>The coin the chest reward popup grants.</summary>
    static int ChestCoin()
    {
        // Sums every coin line in the chest popup; each count label has one leading character
        // before the number, which Substring(1) drops, so a count of x200 adds 200.
        return GameObject.Find("GainRewardPopup").GetComponentsInChildren<UILabel>().Where(l => l.text == "金币")
            .Sum(l => int.Parse(l.transform.parent.Find("count").GetComponent<UILabel>().text.Substring(1)));
    }

    /// <summary>Kills the hero (a dodge only delays it) and gives the revive popup that opens.</summary>
    static RebornPopup KillHero()
    {
        // Gives up after 50 hits, and the Find that follows fails the test if no revive popup ever
        // opened.
        for (int i = 0; i < 50 && !GameObject.Find("RebornPopup"); i++)
        {
            PlayerController.curPlayer.TakeDamage(null, 100000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        }
        return Find<RebornPopup>("RebornPopup");
    }

    [Fact]
    public void PickupsFillTheHudAndAWinPaysTheirCoinGivesStarsAChestAndSettlesPuzzleAndCollection()
    {
        // Every collection drops its item, so level 1 places one; in from the map as a player goes.
        BootToMainMenu();
        // A drop rate of 1 on every collection row makes level 1 place a collection drop.
        SQLiteHelper.Execute<StCollection>("UPDATE st_collection SET droprate = @rate", new SqliteParameter("@rate", "1"));
        UIManager.playerInfo.playDailyAD = false;
        MainMenuUIManager.instance.OpenMapUI();
        EngineLoop.Run(1);
        MapUIManager.instance.StartGame(LocalDataService.GetStMapById(1));
        EngineLoop.Step();
        Find<ConfigureUIManager>("ConfigurePanel").StartGame();
        // Six seconds cover the configure delay, the Loading scene and the level start, and coin
        // is read only once the level is up.
        EngineLoop.Run(6);
        int coin = UIManager.playerInfo.coin;
        // Moving the hero onto each drop and stepping a frame picks it up, so no drop remains
        // afterwards.
        foreach (Dropout dropout in Object.FindObjectsOfType<Dropout>())
        {
            PlayerController.curPlayer.transform.position = dropout.transform.position;
            EngineLoop.Step();
        }
        Assert.Empty(Object.FindObjectsOfType<Dropout>());
        int picked = LevelManager.Instance.buffManager.Coin;
        Assert.True(picked > 0);
        Assert.Equal(picked.ToString(), Text(MainGameUIManager.Instance, "coin"));
        // Two puzzle pieces and one collection item are picked up; the item's id is kept so that
        // its saved slot can be found later.
        Assert.Equal("2", Text(MainGameUIManager.Instance, "puzzle"));
        Assert.Equal("1", Text(MainGameUIManager.Instance, "collection"));
        int item = int.Parse(LevelManager.Instance.collectionFound.Single());
        // Setting comboMax to 10 is what lets the combo star be met alongside the other two.
        PlayerController.curPlayer.comboMax = 10;
        MainGameResultUIManager result = Win();

        Assert.True(Shown(result, "victory"));
        Assert.True(Shown(result, "star1") && Shown(result, "star2") && Shown(result, "star3"));
        Assert.Equal("完美", Text(result, "label_victory"));
        // The result shows 100 plus the picked coin, and the saved coin also gains the chest's
        // coin: 30 picked and a 200 chest, for example, add 330.
        Assert.Equal("金币 x" + (100 + picked), Text(result, "coin"));
        Assert.Equal(coin + 100 + picked + ChestCoin(), LocalDataService.GetPlayerInfo().coin);
        Assert.Equal(3, LocalDataService.GetDyMapById(1).star);
        Assert.NotNull(LocalDataService.GetDyMapById(2));
        // The win unlocks level 2 and adds exactly one new chest in state 0.
        Assert.Single(LocalDataService.GetAllDyChests(), c => c.state == 0 && c.st_id > 0);
        Assert.False(Shown(result, "warning"));

        // Settling the puzzle saves pieces 1 and 2, marks both chests of map 1, sets the second
        // piece's material to 1 and counts the label down to 0.
        result.PuzzleSettle();
        EngineLoop.Run(6);
        Assert.True(LocalDataService.GetDyMapById(1).chest1 && LocalDataService.GetDyMapById(1).chest2);
        Assert.Equal(new[] { 1, 2 }, LocalDataService.GetAllDyPuzzles().Select(p => p.st_id).OrderBy(id => id));
        Assert.Equal(1f, result.puzzleMr[1].material.GetFloat("_Color"));
        Assert.Equal("0", Text(result, "puzzleCount"));

        result.CollecitonSettle();
        EngineLoop.Run(3);
        // Collections are saved in rows of five, each count being a comma list: item 7, for
        // example, lands in row (7 - 1) / 5 + 1 = 2 at position (7 - 1) % 5 = 1.
        Assert.Equal("1", LocalDataService.GetDyCollectionById((item - 1) / 5 + 1).count.Split(',')[(item - 1) % 5]);
        CollectionSettlementCtrl row = result.GetComponentInChildren<CollectionSettlementCtrl>();
        Assert.Equal("1/1", Text(row, "item" + ((item - 1) % 5 + 1) + "count"));
        Assert.Empty(EngineLoop.Errors);

        // Played again, the level places no chest that was found.
        StartLevel(1);
        Assert.DoesNotContain(Object.FindObjectsOfType<Dropout>(), d => d.resType == Resource_Type_Enum.E_Drop3);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ALossGivesSpBack()
    {
        StartLevelOne();
        int sp = UIManager.playerInfo.sp;
        // Stamina is read after the level has started, so the +4 comes back on top of what was
        // left; level 2 stays locked.
        LevelManager.Instance.Lose();
        EngineLoop.Step();
        MainGameResultUIManager result = Find<MainGameResultUIManager>("MainGameResultPanel");
        Assert.True(Shown(result, "defeat"));
        Assert.False(Shown(result, "victory"));
        Assert.Equal(sp + 4, LocalDataService.GetPlayerInfo().sp);
        Assert.Null(LocalDataService.GetDyMapById(2));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheRevivePopupRevivesWithItem3OrAnAdAndDecliningOpensTheDefeatResult()
    {
        StartLevelOne();
        // One item3 is saved before the hero dies, so the popup shows a count of 1.
        UIManager.playerInfo.item3 = 1;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        PlayerController hero = PlayerController.curPlayer;

        RebornPopup popup = KillHero();
        // The popup pauses with timeScale 0; Reborn spends the item3, restores full health,
        // resumes play and sets timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("x 1", Text(popup, "count"));
        popup.Reborn();
        EngineLoop.Step();
        Assert.Null(GameObject.Find("RebornPopup"));
        Assert.Equal(hero.DataMaxHp, hero.DataHp);
        Assert.Equal(Game_State_Enum.S_Play, LevelManager.Instance.GameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, LocalDataService.GetPlayerInfo().item3);

        EngineLoop.Run(4);
        // With no item3 left, Reborn leaves the popup open, and only the ad revives the hero.
        KillHero().Reborn();
        Assert.NotNull(GameObject.Find("RebornPopup"));
        Find<RebornPopup>("RebornPopup").RebornByAD();
        EngineLoop.Run(0.1f);
        Assert.Null(GameObject.Find("RebornPopup"));
        Assert.Equal(hero.DataMaxHp, hero.DataHp);

        EngineLoop.Run(4);
        // Declining closes the popup and ends the level as S_Over, with the defeat result.
        KillHero().Close();
        EngineLoop.Step();
        MainGameResultUIManager result = Find<MainGameResultUIManager>("MainGameResultPanel");
        Assert.Equal(Game_State_Enum.S_Over, LevelManager.Instance.GameState);
        Assert.True(Shown(result, "defeat"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void BackToMenuReturnsToTheMainMenuWithTheDataSaved()
    {
        StartLevelOne();
        MainGameResultUIManager result = Win();
        int coin = UIManager.playerInfo.coin;
        // Five seconds let the level unload and the menu load; coin is read before leaving so it
        // can be checked unchanged, and lastMapId points at the newly unlocked level 2.
        result.BackToMenu();
        EngineLoop.Run(5);
        Assert.NotNull(MainMenuUIManager.instance);
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
        Assert.Null(GameObject.Find("LevelManager"));
        Assert.Equal(coin, UIManager.playerInfo.coin);
        Assert.NotNull(LocalDataService.GetDyMapById(2));
        Assert.Equal(2, MainMenuUIManager.lastMapId);
        Assert.Empty(EngineLoop.Errors);
    }
}
