/*
 * Plays story levels from the HUD. Tests press the on-screen buttons by sending OnPress, OnDrag
 * and OnClick to their UI_GameBase handlers, then advance the engine loop and check the hero's
 * position, bullets in the player pool, the guide step as saved by LocalDataService, HP,
 * LevelManager's game state and the popups that appear. Level 2 with the guide already past is the
 * usual start. Level 1 from guide step 0 runs the guide itself, and one test loads a level without
 * StartLevel so the daily ad still applies.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A story level: the hero on the HUD's inputs, the first level's guide, damage, death and the
/// escape.
/// </summary>
public class MainGameTests : GameRun
{
    /// <summary>
    /// GameObject.Find sees active objects only, so pressing a hidden button fails with a null
    /// reference.
    /// </summary>
    private static UI_GameBase Button(string name)
    {
        return GameObject.Find(name).GetComponent<UI_GameBase>();
    }

    [Fact]
    public void JoystickMovesTheHeroJumpLiftsItAndHoldingAttackFiresBullets()
    {
        PlayerController hero = StartLevel(2);
        Assert.NotNull(GameObject.Find("MainGamePanel"));
        float x = hero.transform.position.x;

        Button("BtnJoystick").SendMessage("OnPress", true);
        // A 100-pixel drag to the right, held for a second, must carry the hero 4 to 6 units.
        Button("BtnJoystick").SendMessage("OnDrag", new Vector2(100, 0));
        EngineLoop.Run(1f);
        Assert.InRange(hero.transform.position.x - x, 4f, 6f);
        Button("BtnJoystick").SendMessage("OnPress", false);
        // After release, 0.2 s to come to rest; then x must hold to two decimals for the next 0.5
        // s.
        EngineLoop.Run(0.2f);
        x = hero.transform.position.x;
        EngineLoop.Run(0.5f);
        Assert.Equal(x, hero.transform.position.x, 2);

        Button("BtnJump").SendMessage("OnClick");
        EngineLoop.Run(0.3f);
        // 0.3 s after the jump the hero is above y 1, and within 2 more seconds it is back on the
        // ground.
        Assert.True(hero.transform.position.y > 1f);
        EngineLoop.Run(2f);
        Assert.Equal(0f, hero.transform.position.y, 1);

        Button("BtnNormalAttack").SendMessage("OnPress", true);
        EngineLoop.Run(1f);
        Button("BtnNormalAttack").SendMessage("OnPress", false);
        // Bullets from a held attack live in the player pool with names starting "Bullet2". At
        // least one must be active ahead of the hero.
        Transform[] bullets = UIManager.playerSpawnPool.transform.Cast<Transform>().Where(t => t.name.StartsWith("Bullet2")).ToArray();
        Assert.NotEmpty(bullets);
        Assert.Contains(bullets, b => b.gameObject.activeSelf && b.position.x > hero.transform.position.x);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void FirstLevelGuideShowsTheButtonsAsTheHeroFirstMovesJumpsAndAttacks()
    {
        // Guide step 0 starts the first level's guide from its beginning; only the joystick is
        // offered at first.
        StartLevel(1, 0);
        MainGameUIManager hud = MainGameUIManager.Instance;
        Assert.True(GameGuideManager.isGuiding);
        Assert.False(hud["jumpbtn"].target.gameObject.activeSelf);

        Button("BtnJoystick").SendMessage("OnPress", true);
        Button("BtnJoystick").SendMessage("OnDrag", new Vector2(50, 0));
        // The first drag saves guide step 2 and shows the jump button, but not yet the attack
        // button.
        Assert.Equal(2, LocalDataService.GetPlayerInfo().gameguidestep);
        Assert.True(hud["jumpbtn"].target.gameObject.activeSelf);
        Assert.False(hud["normalattackbtn"].target.gameObject.activeSelf);

        Button("BtnJump").SendMessage("OnClick");
        Assert.Equal(3, LocalDataService.GetPlayerInfo().gameguidestep);
        Button("BtnNormalAttack").SendMessage("OnPress", true);
        EngineLoop.Run(0.1f);

        // Jumping saves step 3. Pressing attack takes the guide to 6 within 0.1 s, shows the skill
        // button, ends guiding and removes the guide object.
        Assert.Equal(6, LocalDataService.GetPlayerInfo().gameguidestep);
        Assert.True(hud["skillbtn"].target.gameObject.activeSelf);
        Assert.False(GameGuideManager.isGuiding);
        Assert.Null(GameObject.Find("GameGuide"));
    }

    [Fact]
    public void DamageIsLoweredByDefenceAvoidedWhileInvincibleAndDeathAsksForARevive()
    {
        PlayerController hero = StartLevel(2);
        Random.InitState(1);
        int maxHp = hero.DataMaxHp;

        // The hit is reduced by hero 1's def through GetRealAttack. A second hit straight after
        // leaves HP unchanged, because the hero is invincible after the first.
        hero.TakeDamage(null, 50, DAMAGE_TYPE_ENUM.damage_type_enemy, 0, false);
        int afterHit = hero.DataHp;
        Assert.Equal(maxHp - GeneralFunction.GetRealAttack(50, LocalDataService.GetDyRoleByStId(1).def), afterHit);
        hero.TakeDamage(null, 50, DAMAGE_TYPE_ENUM.damage_type_enemy, 0, false);
        Assert.Equal(afterHit, hero.DataHp);

        // Waits out that invincibility so the lethal hit lands. Death pauses the game and opens
        // RebornPopup.
        EngineLoop.Run(1f);
        hero.TakeDamage(null, 100000, DAMAGE_TYPE_ENUM.damage_type_enemy, 0, false);
        Assert.True(hero.isDead);
        Assert.Equal(Game_State_Enum.S_Pause, LevelManager.Instance.GameState);
        Assert.NotNull(GameObject.Find("RebornPopup"));

        // Gives one revive item. Reborn spends it, so the saved count goes back to 0, and restores
        // full HP and play.
        UIManager.playerInfo.item3 = 1;
        GameObject.Find("RebornPopup").GetComponent<RebornPopup>().Reborn();
        EngineLoop.Step();
        Assert.False(hero.isDead);
        Assert.Equal(hero.DataMaxHp, hero.DataHp);
        Assert.Equal(Game_State_Enum.S_Play, LevelManager.Instance.GameState);
        Assert.Equal(0, LocalDataService.GetPlayerInfo().item3);

        // Item 2, the invincibility potion, shows its buff label over the hero.
        UIManager.playerInfo.item2 = 1;
        // The item is named by its id as a string.
        MainGameUIManager.Instance.UseItem("2");
        EngineLoop.Step();
        Assert.True(hero.specialInvincible);
        Assert.Equal("无敌", MainGameUIManager.Instance.temporaryBuff.GetComponent<UILabel>().text);
        Assert.True(MainGameUIManager.Instance.temporaryBuff.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ReachingTheEscapeWinsTheLevel()
    {
        PlayerController hero = StartLevel(2);
        // 0.1 above the escape; a single step is enough to win. Within a second the game-over flag
        // is set and the result panel is up.
        hero.transform.position = LevelManager.Instance.sceneManager.escape.transform.position + Vector3.up * 0.1f;
        EngineLoop.Step();
        Assert.Equal(Game_State_Enum.S_Win, LevelManager.Instance.GameState);
        EngineLoop.Run(1f);
        Assert.True(LevelManager.gameIsOver);
        Assert.NotNull(GameObject.Find("MainGameResultPanel"));
    }

    [Fact]
    public void TheDaysFirstLevelStopsOnTheInGameAdWhoseAdGivesItsBuffAndPlayGoesOn()
    {
        // Without StartLevel, playDailyAD stays true, because StartLevel switches it off.
        BootToMainMenu();
        Assert.True(UIManager.playerInfo.playDailyAD);
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.Play_Mode_Story;
        UIManager.gameData.CurrentLevel = 2;
        SceneManager.LoadScene("Shooting2D");
        EngineLoop.Run(1f);

        // Entering the level pauses it and clears the saved flag before the ad popup is answered.
        Assert.Equal(Game_State_Enum.S_Pause, LevelManager.Instance.GameState);
        Assert.False(LocalDataService.GetPlayerInfo().playDailyAD);
        // Within 0.1 s of the video ad the popup is gone, play resumes and the time scale is back
        // to 1.
        GameObject.Find("InGameADPopup").GetComponent<InGameADPopup>().PlayVideoAD();
        EngineLoop.Run(0.1f);

        Assert.Null(GameObject.Find("InGameADPopup"));
        Assert.Equal(Game_State_Enum.S_Play, LevelManager.Instance.GameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void OneEnemyOfTheLevelCarriesTheGoldChestAndDropsAnAdChestWhenKilled()
    {
        StartLevel(2);
        // Exactly one of the level's registered enemies holds an ad reference.
        EnemyAIData[] carriers = LevelManager.Instance.enemies.Where(e => e.ad != null).ToArray();
        Assert.Single(carriers);

        ((ITakeDamage)carriers[0].GetComponent(typeof(ITakeDamage))).TakeDamage(null, 100000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        // Killing it brings an ADChest into the scene within 3 s and clears the carrier's ad
        // reference.
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<ADChest>() != null, 3f));
        Assert.Null(carriers[0].ad);
    }
}
