using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The boss level (level 8, "New/Level/Boss"): Boss5 comes in at its trigger, its four attacks,
/// its HP on the HUD and the win at its death; the turret and the force battle on the way.
/// </summary>
public class BossTests : GameRun
{
    private PlayerController StartLevel()
    {
        StartLevel(8);
        Random.InitState(1);
        Assert.True(EngineLoop.Errors.Count == 0, string.Join("\n", EngineLoop.Errors));
        return PlayerController.curPlayer;
    }

    private static Transform Layout(string path)
    {
        return LevelManager.Instance.sceneManager.transform.Find(path);
    }

    private static void Place(PlayerController hero, float x)
    {
        hero.transform.position = new Vector3(x, -11.9f, 0f);
        EngineLoop.Step();
    }

    /// <summary>The hero walks into the boss trigger and the boss ends its entrance.</summary>
    private static Boss5 BringBoss(PlayerController hero)
    {
        Place(hero, Layout("BossArea/BossSpawnTrigger_1_N").position.x);
        Boss5 boss = LevelManager.Instance.boss.GetComponent<Boss5>();
        Assert.True(EngineLoop.RunUntil(() => boss.showUpIsDone, 5f));
        return boss;
    }

    /// <summary>
    /// The values the boss picks its attacks from (one with no attack keeps it idle), after a
    /// second's rest.
    /// </summary>
    private static void Attacks(Boss5 boss, params int[] types)
    {
        typeof(BossAIBase).GetField("attackTypeList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boss, types.ToList());
        typeof(BossAIBase).GetField("idleTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boss, 1f);
    }

    /// <summary>
    /// The boss trigger's enemies follow the boss in, one a second; they are killed, and their
    /// bodies (which stop the hero's shots) go back to the pool.
    /// </summary>
    private static void ClearArena()
    {
        Assert.True(EngineLoop.RunUntil(() => Enemies(84.5f, 108.5f).Length == 2, 4f));
        foreach (EnemyAIData enemy in Enemies(84.5f, 108.5f))
        {
            Kill(enemy);
        }
        Assert.True(EngineLoop.RunUntil(() => Enemies(84.5f, 108.5f, true).Length == 0, 3f));
    }

    /// <summary>The live enemies (or all, dying ones too) out of the pool between these x.</summary>
    private static EnemyAIData[] Enemies(float from, float to, bool dying = false)
    {
        return UIManager.enemySpawnPool.transform.Cast<Transform>().Select(t => t.GetComponent<EnemyAIData>())
            .Where(e => e != null && e.gameObject.activeSelf && (dying || !e.isDead) && e.transform.position.x > from && e.transform.position.x < to).ToArray();
    }

    /// <summary>Hits the enemy until it dies (a new one ignores hits for a moment).</summary>
    private static void Kill(EnemyAIData enemy)
    {
        Assert.True(EngineLoop.RunUntil(() =>
        {
            enemy.GetComponent<ITakeDamage>().TakeDamage(null, 100000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
            return enemy.isDead;
        }, 2f));
    }

    private static BossAIBase.Boss_Action_Enum Action(Boss5 boss)
    {
        return (BossAIBase.Boss_Action_Enum)typeof(BossAIBase).GetField("currentAction", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(boss);
    }

    [Fact]
    public void BossComesInAtItsTriggerAndEachOfItsAttacksCanHurtTheHero()
    {
        PlayerController hero = StartLevel();
        Assert.Equal(100000000f, CameraFollow.Instance.curCameraHeight);
        Assert.Null(LevelManager.Instance.boss);
        Assert.DoesNotContain(EngineLoop.AllObjects(), g => g.activeInHierarchy && g.tag == "Boss");

        Boss5 boss = BringBoss(hero);
        Assert.True(boss.gameObject.activeInHierarchy);
        Assert.Equal("Boss", boss.tag);
        Assert.Equal(new Vector3(96.52f, -11.94f, 4.61f), boss.transform.position);
        Assert.Equal(3400, LevelManager.Instance.boss.DataHp);
        MainGameUIManager hud = MainGameUIManager.Instance;
        Assert.True(hud["boss"].target.gameObject.activeSelf);
        Assert.Equal("3400", Text(hud, "bosshp"));
        Assert.False(LevelManager.Instance.sceneManager.leftAirWall.gameObject.activeSelf);
        Assert.NotNull(Layout("BossRoot/LeftBossAirWall").GetComponentInChildren<BoxCollider>());
        Assert.NotNull(Layout("BossRoot/RightBossAirWall").GetComponentInChildren<BoxCollider>());
        // The camera moves to the boss camera position and stays there for the fight.
        Assert.True(EngineLoop.RunUntil(() => CameraFollow.Instance.isBossTime, 4f));
        Assert.True(Vector3.Distance(LevelManager.Instance.sceneManager.bossCameraPos.position, CameraFollow.Instance.transform.position) < 0.05f);
        ClearArena();

        // Where each attack reaches: the left laser, the slam, the sweep and the ground strike on
        // the hero's side.
        var reach = new Dictionary<int, float> { { 1, -5f }, { 2, -6.3f }, { 3, -3f }, { 4, -4f } };
        foreach (var attack in reach)
        {
            Attacks(boss, attack.Key);
            Place(hero, boss.transform.position.x + attack.Value);
            hero.DataHp = hero.DataMaxHp;
            Assert.True(EngineLoop.RunUntil(() => hero.DataHp < hero.DataMaxHp, 6f), "attack " + attack.Key);
            Assert.Equal(BossAIBase.Boss_Action_Enum.Attack1 + attack.Key - 1, Action(boss));
            EngineLoop.Run(1.5f);
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void HeroHitsLowerTheBossHpAndTheHudBarAndItsDeathWinsTheLevel()
    {
        PlayerController hero = StartLevel();
        Boss5 boss = BringBoss(hero);
        Attacks(boss, 0);
        ClearArena();
        EnemyAIData data = LevelManager.Instance.boss;
        MainGameUIManager hud = MainGameUIManager.Instance;

        Place(hero, boss.transform.position.x - 6f);
        GameObject.Find("BtnNormalAttack").SendMessage("OnPress", true);
        EngineLoop.Run(1f);
        Assert.InRange(data.DataHp, 1, 3399);
        Assert.Equal(data.DataHp.ToString(), Text(hud, "bosshp"));
        // The bar's cover moves in as the HP falls (356 across a fifth of it).
        Assert.True(hud["bosshpbar"].target.transform.localPosition.x > 0f);

        data.DataHp = 30;
        Assert.True(EngineLoop.RunUntil(() => data.isDead, 2f));
        Assert.Equal(Game_State_Enum.S_Win, LevelManager.Instance.GameState);
        Assert.Equal("0", Text(hud, "bosshp"));
        EngineLoop.Run(1.5f);
        Assert.True(LevelManager.gameIsOver);
        Assert.NotNull(GameObject.Find("MainGameResultPanel").GetComponent<MainGameResultUIManager>());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TurretFiresAtTheHeroInFrontOfItAndIsDestroyedAtZeroHp()
    {
        PlayerController hero = StartLevel();
        CannonTurret turret = Layout("CannonTurret_L_8_2").GetComponent<CannonTurret>();
        Assert.Equal(LevelManager.Instance.stMap.turretHp, turret.data.hp);
        Assert.Equal(SceneObjectBase.SceneObject_Direction.Left, turret.curDirection);
        int maxHp = hero.DataMaxHp;

        // Behind it, it holds its fire.
        Place(hero, turret.transform.position.x + 4f);
        EngineLoop.Run(2f);
        Assert.Equal(maxHp, hero.DataHp);
        Assert.DoesNotContain(UIManager.enemySpawnPool.transform.Cast<Transform>(), t => t.name.StartsWith("CannonBullet") && t.gameObject.activeSelf);

        // In front of it, its shell hurts the hero.
        Place(hero, turret.transform.position.x - 6f);
        Assert.True(EngineLoop.RunUntil(() => hero.DataHp < maxHp, 2f));

        // The hero's shots bring it to 0 HP: it is destroyed and stops firing.
        hero.DataHp = maxHp;
        GameObject.Find("BtnNormalAttack").SendMessage("OnPress", true);
        Assert.True(EngineLoop.RunUntil(() => turret.isDestroyed, 8f));
        GameObject.Find("BtnNormalAttack").SendMessage("OnPress", false);
        Assert.Equal(0, turret.data.hp);
        Assert.All(turret.GetComponents<BoxCollider>(), c => Assert.False(c.enabled));
        Assert.Contains(UIManager.enemySpawnPool.transform.Cast<Transform>(), t => t.name.StartsWith("Effect_TurretExplosion"));
        EngineLoop.Run(1f);
        hero.DataHp = maxHp;
        EngineLoop.Run(3f);
        Assert.Equal(maxHp, hero.DataHp);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ForceBattleHoldsTheCameraUntilItsEnemiesAreDead()
    {
        PlayerController hero = StartLevel();
        ForceBattleTrigger trigger = Layout("ForceBattleTrigger").GetComponent<ForceBattleTrigger>();
        Assert.Empty(Enemies(60f, 72f));

        // Its two enemies come in as the hero enters.
        Place(hero, trigger.transform.position.x);
        Assert.True(ForceBattleTrigger.isForceBattle);
        Assert.Same(trigger, LevelManager.Instance.forceBattleTrigger);
        Assert.NotNull(ForceBattleTrigger.warnning);
        Assert.Equal(2, trigger.needKilledEnemyList.Count);
        EnemyAIData[] enemies = trigger.needKilledEnemyList.Select(t => t.GetComponent<EnemyAIData>()).ToArray();
        Assert.Equal(enemies, Enemies(60f, 72f));

        // The camera holds, and the battle's walls keep the hero walking right in its view.
        Transform camera = CameraFollow.Instance.transform;
        float x = camera.position.x;
        float rightWall = trigger.walls.transform.Find("RightWall").position.x;
        GameObject.Find("BtnJoystick").SendMessage("OnPress", true);
        GameObject.Find("BtnJoystick").SendMessage("OnDrag", new Vector2(100, 0));
        EngineLoop.Run(3f);
        Assert.Equal(x, camera.position.x);
        Assert.InRange(hero.transform.position.x, rightWall - 1f, rightWall);

        Kill(enemies[0]);
        EngineLoop.Run(0.5f);
        Assert.True(ForceBattleTrigger.isForceBattle);
        Assert.Equal(x, camera.position.x);

        Kill(enemies[1]);
        Assert.False(ForceBattleTrigger.isForceBattle);
        Assert.Null(LevelManager.Instance.forceBattleTrigger);
        EngineLoop.Step();
        Assert.Null(GameObject.Find("Warning(Clone)"));
        Assert.False(trigger.walls.activeSelf);
        EngineLoop.Run(0.5f);
        Assert.True(camera.position.x > x);
        Assert.True(hero.transform.position.x > rightWall);
        Assert.Empty(EngineLoop.Errors);
    }
}
