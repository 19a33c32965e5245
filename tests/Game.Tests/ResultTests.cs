using System.Linq;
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
        LevelManager.Instance.GameState = Game_State_Enum.S_Win;
        EngineLoop.Run(2);
        return Find<MainGameResultUIManager>("MainGameResultPanel");
    }

    /// <summary>The coin the chest reward popup grants.</summary>
    static int ChestCoin()
    {
        return GameObject.Find("GainRewardPopup").GetComponentsInChildren<UILabel>().Where(l => l.text == "金币")
            .Sum(l => int.Parse(l.transform.parent.Find("count").GetComponent<UILabel>().text.Substring(1)));
    }

    /// <summary>Kills the hero (a dodge only delays it) and gives the revive popup that opens.</summary>
    static RebornPopup KillHero()
    {
        for (int i = 0; i < 50 && !GameObject.Find("RebornPopup"); i++)
        {
            PlayerController.curPlayer.TakeDamage(null, 100000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        }
        return Find<RebornPopup>("RebornPopup");
    }

    [Fact]
    public void AWinGivesStarsCoinTheNextLevelAChestAndSettlesPuzzleAndCollection()
    {
        StartLevelOne();
        int coin = UIManager.playerInfo.coin;
        LevelManager.Instance.chestFound.AddRange(new[] { true, true });
        LevelManager.Instance.puzzlePiece.AddRange(new[] { 3, 12 });
        LevelManager.Instance.collectionFound.Add("2");
        LevelManager.Instance.buffManager.AddCoin(30);
        PlayerController.curPlayer.comboMax = 10;
        MainGameResultUIManager result = Win();

        Assert.True(Shown(result, "victory"));
        Assert.True(Shown(result, "star1") && Shown(result, "star2") && Shown(result, "star3"));
        Assert.Equal("完美", Text(result, "label_victory"));
        Assert.Equal("金币 x130", Text(result, "coin"));
        Assert.Equal(coin + 130 + ChestCoin(), LocalDataService.GetPlayerInfo().coin);
        Assert.Equal(3, LocalDataService.GetDyMapById(1).star);
        Assert.NotNull(LocalDataService.GetDyMapById(2));
        Assert.Single(LocalDataService.GetAllDyChests(), c => c.state == 0 && c.st_id > 0);
        Assert.False(Shown(result, "warning"));

        result.PuzzleSettle();
        EngineLoop.Run(6);
        Assert.True(LocalDataService.GetDyMapById(1).chest1 && LocalDataService.GetDyMapById(1).chest2);
        Assert.Equal(new[] { 3, 12 }, LocalDataService.GetAllDyPuzzles().Select(p => p.st_id).OrderBy(id => id));
        Assert.Equal(1f, result.puzzleMr[2].material.GetFloat("_Color"));
        Assert.Equal("0", Text(result, "puzzleCount"));

        result.CollecitonSettle();
        EngineLoop.Run(3);
        Assert.Equal("0,1,0,0,0", LocalDataService.GetDyCollectionById(1).count);
        CollectionSettlementCtrl item = result.GetComponentInChildren<CollectionSettlementCtrl>();
        Assert.Equal("1/1", Text(item, "item2count"));
        Assert.True(Shown(item, "item2icon"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ALossGivesSpBack()
    {
        StartLevelOne();
        int sp = UIManager.playerInfo.sp;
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
        UIManager.playerInfo.item3 = 1;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        PlayerController hero = PlayerController.curPlayer;

        RebornPopup popup = KillHero();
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
        KillHero().Reborn();
        Assert.NotNull(GameObject.Find("RebornPopup"));
        Find<RebornPopup>("RebornPopup").RebornByAD();
        EngineLoop.Run(0.1f);
        Assert.Null(GameObject.Find("RebornPopup"));
        Assert.Equal(hero.DataMaxHp, hero.DataHp);

        EngineLoop.Run(4);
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
