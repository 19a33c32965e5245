/*
 * Runs the UI scene through the GameRun base and checks the shared UI pieces against saved player
 * data and simulated time. Each test starts with BootToMainMenu, acts through static entry points
 * such as UIManager, LocalDataService and the controls' own methods, then advances frames with
 * EngineLoop.Run or EngineLoop.Step before asserting. Closing, fading and destroying only happen
 * as time passes. Saved state is read back through LocalDataService to confirm that changes were
 * written and not just shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The UI framework in the UI scene: screens' elements, the top bar, settings, message box,
/// reward popup and the UI pool.
/// </summary>
public class UIFrameworkTests : GameRun
{
    [Fact]
    public void SettingsFromTheTopBarToggleMusicAndSoundInTheSavedPlayerAndCloseAfterTheirTween()
    {
        BootToMainMenu();
        UIManager.currentCommonPanel.OpenSetting();
        SettingUIManager settings = GameObject.Find("SettingPanel").GetComponent<SettingUIManager>();

        // Each call flips one setting; the asserts below expect both off afterwards in the saved
        // player, the audio manager and the music label.
        settings.SwitchSettings("Music");
        settings.SwitchSettings("Sound");

        PlayerInfo saved = LocalDataService.GetPlayerInfo();
        Assert.False(saved.music);
        Assert.False(saved.sound);
        Assert.True(GameAudioManager.SoundLock);
        Assert.True(GameAudioManager.gamebgm.mute);
        Assert.Equal("音乐 关", settings["music"].target.GetComponent<UILabel>().text);

        // Closing is tweened: 0.2 s after the close call the panel still exists, and by 0.5 s it
        // is gone.
        EngineLoop.Run(0.5f);
        settings.CloseSettingPanel();
        EngineLoop.Run(0.2f);
        Assert.NotNull(GameObject.Find("SettingPanel"));
        EngineLoop.Run(0.3f);
        Assert.Null(GameObject.Find("SettingPanel"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RewardPopupGrantsEachKindOfRewardAndRunsOnCloseWhenClosed()
    {
        BootToMainMenu();
        PlayerInfo before = LocalDataService.GetPlayerInfo();
        int cards = LocalDataService.GetDyRoleByStId(1).card;
        int material = LocalDataService.GetDyMaterialByStId(2).num;
        bool closed = false;

        // Keys are reward ids and values are amounts; going by the asserts, 40 gives 100 coin, 41
        // gives 5 diamonds, 42 gives 6 sp, 39 gives 2 of item3, 5 gives three cards of role 1, 22
        // unlocks role 2 and 2 adds 4 of material 2. Rewards are granted when the popup opens, and
        // each entry gets one grid child.
        GameObject popup = GainRewardPopup.OpenGainRewardPopup(new Dictionary<int, int>
        {
            { 2, 4 }, { 5, 3 }, { 22, 1 }, { 39, 2 }, { 40, 100 }, { 41, 5 }, { 42, 6 }
        }, () => closed = true);

        PlayerInfo after = LocalDataService.GetPlayerInfo();
        Assert.Equal(before.coin + 100, after.coin);
        Assert.Equal(before.diamond + 5, after.diamond);
        Assert.Equal(before.sp + 6, after.sp);
        Assert.Equal(before.item3 + 2, after.item3);
        Assert.Equal(cards + 3, LocalDataService.GetDyRoleByStId(1).card);
        Assert.True(LocalDataService.GetDyRoleByStId(2).unlock);
        Assert.Equal(material + 4, LocalDataService.GetDyMaterialByStId(2).num);
        Assert.Equal(after.coin.ToString(), GameObject.Find("coin").GetComponent<UILabel>().text);
        Assert.Equal(7, popup.transform.Find("grid").childCount);

        popup.GetComponent<GainRewardPopup>().ClosePopup();
        // The close callback and the destroy only show after a frame step.
        EngineLoop.Step();
        Assert.True(closed);
        Assert.Null(GameObject.Find("GainRewardPopup"));
    }

    [Fact]
    public void MessageBoxShowsOneMessageAtATimeAndItsOkButtonRunsTheCallback()
    {
        BootToMainMenu();
        bool ok = false;
        // The second ShowUp replaces the first rather than stacking, so after a step only one box
        // exists and it shows the newer text.
        MessageBoxCtrl.ShowUp("first");
        MessageBoxCtrl.ShowUp("金币不足!", () => ok = true);
        EngineLoop.Step();

        Assert.Single(GameObject.Find("Popup Root").GetComponentsInChildren<MessageBoxCtrl>());
        Assert.Equal("金币不足!", GameObject.Find("messagelb").GetComponent<UILabel>().text);
        MessageBoxCtrl.instance.OkButton();
        EngineLoop.Step();
        Assert.True(ok);
        Assert.Null(GameObject.Find("MessageBox(Clone)"));
    }

    [Fact]
    public void PooledFlashGoesBackToTheUIPoolAndIsReused()
    {
        BootToMainMenu();
        Transform flash = UIManager.uiPool.Spawn("Effect_Flash");
        flash.GetComponent<Effect_Flash>().Build();
        // Midway through the fade the alpha sits between 0.1 and 0.9; after 0.6 s in total the
        // flash is deactivated and despawned, and the next Spawn of that name returns the same
        // transform.
        EngineLoop.Run(0.3f);
        Assert.InRange(flash.GetComponent<UISprite>().alpha, 0.1f, 0.9f);

        EngineLoop.Run(0.3f);
        Assert.False(flash.gameObject.activeSelf);
        Assert.False(UIManager.uiPool.IsSpawned(flash));
        Assert.Same(flash, UIManager.uiPool.Spawn("Effect_Flash"));
    }

    [Fact]
    public void ElementSetShowsEachKindOfValueOnItsTarget()
    {
        BootToMainMenu();
        GameObject panel = new GameObject("Panel");
        GameCtrlBase ctrl = panel.AddComponent<GameCtrlBase>();
        UILabel label = Child(panel, "label").AddComponent<UILabel>();
        UISprite sprite = Child(panel, "sprite").AddComponent<UISprite>();
        UISprite mask = Child(panel, "mask").AddComponent<UISprite>();
        mask.type = UISprite.Type.Filled;
        GameObject grid = Child(panel, "grid");
        grid.AddComponent<UIGrid>().cellWidth = 10;
        Child(grid, "a").transform.localPosition = new Vector3(50, 50, 0);
        Child(grid, "b");
        MeshRenderer renderer = Child(panel, "model").AddComponent<MeshRenderer>();
        Material gray = new Material();

        // Set picks its effect by value type and target component, and later calls overwrite
        // earlier ones, so the label ends as "7". The sprite takes a string as its sprite name and
        // a float as its width, and the Filled mask takes a float as its fill amount.
        ctrl["label"].Set("text");
        ctrl["sprite"].Set("icon");
        ctrl["sprite"].Set(230f);
        ctrl["mask"].Set(0.25f);
        ctrl["label"].Set(7);
        ctrl["sprite"].Set(Color.red);
        // With cellWidth 10, repositioning the grid puts the second child at (10, 0, 0).
        ctrl["grid"].Set(true);
        ctrl["label"].Set(new Vector2(3, 4));
        ctrl["model"].Set(gray);

        Assert.Equal("7", label.text);
        Assert.Equal("icon", sprite.spriteName);
        Assert.Equal(230, sprite.width);
        Assert.Equal(0.25f, mask.fillAmount);
        Assert.Equal(Color.red, sprite.color);
        Assert.Equal(new Vector3(10, 0, 0), grid.transform.Find("b").localPosition);
        Assert.Equal(new Vector3(3, 4, 0), label.transform.localPosition);
        Assert.Same(gray, renderer.sharedMaterial);
        ctrl["model"].Set(null);
        Assert.Null(renderer.sharedMaterial);
        Assert.Same(grid.transform, ctrl["grid"].target);
    }

    [Fact]
    public void SpComesBackOneEveryIntervalUpToTheCap()
    {
        BootToMainMenu();
        UIManager.playerInfo.sp = 10;
        DateTime now = DateTime.Now;
        // The last restore was three intervals plus 20 s ago, so three sp come back (10 to 13) and
        // about one interval minus 20 s remains until the next, with a second of slack either way.
        UIManager.playerInfo.lastRestoreSpTime = now.AddSeconds(-CommonUIManager.SpRestoreSeconds * 3 - 20).ToString();

        CommonUIManager.RestoreSp(now);
        Assert.Equal(13, LocalDataService.GetPlayerInfo().sp);
        Assert.InRange(UIManager.playerInfo.lastRestoreSpLeftTime, CommonUIManager.SpRestoreSeconds - 21, CommonUIManager.SpRestoreSeconds - 19);

        // A day-old timestamp would restore more than the cap, so sp stops at MaxSp.
        UIManager.playerInfo.lastRestoreSpTime = now.AddDays(-1).ToString();
        CommonUIManager.RestoreSp(now);
        Assert.Equal(CommonUIManager.MaxSp, LocalDataService.GetPlayerInfo().sp);
    }

    /// <summary>
    /// World position is not kept on parenting, so the local position is exactly what the test
    /// sets.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
