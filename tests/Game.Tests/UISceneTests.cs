/*
 * Boots the UI scene and steps simulated time through the opening story, the logo and the main
 * menu, checking what each stage leaves on screen and in LocalDataService. The second test edits
 * the save and then calls Boot again, so the menu is built from that data.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The UI scene's start: the opening story once, the logo, then the main menu from the saved data.
/// </summary>
public class UISceneTests : GameRun
{
    [Fact]
    public void NewPlayerSeesTheStoryThenTheLogoThenTheMainMenuWithTheDailyReset()
    {
        Boot();
        Story story = GameObject.Find("Story").GetComponent<Story>();
        Assert.NotNull(Map3DManager.instance);
        Assert.False(UIManager.instance.Map3D.activeSelf);
        // Ten story steps 3.5 s apart leave the Story object in place; the eleventh call ends it,
        // and it is gone after one step.
        for (int i = 0; i < 10; i++)
        {
            story.OpenningStoryAnimation();
            EngineLoop.Run(3.5f);
        }
        Assert.NotNull(GameObject.Find("Story"));
        story.OpenningStoryAnimation();
        EngineLoop.Step();
        Assert.Null(GameObject.Find("Story"));

        Logo logo = GameObject.Find("Logo").GetComponent<Logo>();
        // StartGame before 3 s have passed leaves the logo up; after 3 s it removes the logo and
        // opens the main menu and top bar.
        logo.StartGame();
        Assert.NotNull(GameObject.Find("Logo"));
        EngineLoop.Run(3f);
        logo.StartGame();
        EngineLoop.Step();

        Assert.Null(GameObject.Find("Logo"));
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
        Assert.NotNull(GameObject.Find("CommonPanel"));
        PlayerInfo saved = LocalDataService.GetPlayerInfo();
        // The first login of the day records today's day of year and sets the daily ad flag.
        Assert.Equal(DateTime.Now.DayOfYear, saved.lastLoginDay);
        Assert.True(saved.playDailyAD);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MainMenuShowsTheSavedHeroAndChestSlotsAndSkipsTheStoryOnALaterStart()
    {
        Boot();
        UIManager.playerInfo.characterid = 2;
        UIManager.playerInfo.lastLoginDay = DateTime.Now.DayOfYear;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        DyRole hero2 = LocalDataService.GetDyRoleByStId(2);
        hero2.unlock = true;
        LocalDataService.UpdateDyRole(hero2);
        var chests = LocalDataService.GetAllDyChests();
        // Slot 1 is locked holding chest 2, slot 2 is unlocked, and slot 3 keeps its saved state
        // and shows as empty below.
        chests[0].state = 0;
        chests[0].st_id = 2;
        chests[1].state = 2;
        chests[1].st_id = 1;
        chests.ForEach(LocalDataService.UpdateDyChest);

        // Booting again with saved data skips the story and goes straight to the logo.
        Boot();
        Assert.Null(GameObject.Find("Story"));
        EngineLoop.Run(3f);
        GameObject.Find("Logo").GetComponent<Logo>().StartGame();
        EngineLoop.Step();

        MainMenuUIManager menu = MainMenuUIManager.instance;
        Assert.Equal("pig2", menu["name"].target.GetComponent<UILabel>().text);
        Assert.False(menu["lock"].target.gameObject.activeSelf);
        Assert.True(menu["chestlocked1"].target.gameObject.activeInHierarchy);
        Assert.Equal(LocalDataService.GetStChestById(2).name, menu["chestlockedname1"].target.GetComponent<UILabel>().text);
        Assert.True(menu["chestunlock2"].target.gameObject.activeInHierarchy);
        Assert.True(menu["empty3"].target.gameObject.activeInHierarchy);
        Assert.False(menu["chest3"].target.gameObject.activeSelf);

        // ChangeRole changes only the shown hero: the lock appears for the new one while the saved
        // characterid stays 2.
        menu.ChangeRole("1");
        Assert.Equal("pig3", menu["name"].target.GetComponent<UILabel>().text);
        Assert.True(menu["lock"].target.gameObject.activeSelf);
        Assert.Equal(2, LocalDataService.GetPlayerInfo().characterid);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ComingBackFromALevelOpensTheMainMenuWithoutTheLogo()
    {
        BootToMainMenu();
        Assert.Null(GameObject.Find("Logo"));
        Assert.NotNull(GameObject.Find("MainMenuPanel"));
    }
}
