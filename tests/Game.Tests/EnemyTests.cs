/*
 * Drives enemies through the shared engine loop. Each test enters level 2 with a fixed random
 * seed. It places enemies with Spawn, which takes a copy from the enemy pool and runs
 * EnemySpeicalAI.Init with a placement mode and special type. It then advances time with
 * EngineLoop.Run or RunUntil and checks AI states, positions, hit points, membership in
 * LevelManager's enemies list, and whether each copy is still spawned. Out counts the live clones
 * of a prefab, so bullets, effects and split copies can be detected. Each test ends by requiring
 * that the loop logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The enemies in a level: a ground enemy's patrol, sight, chase, melee hit and death back into the
/// pool; a flyer's follow and shot; each special type's action.
/// </summary>
public class EnemyTests : GameRun
{
    /// <summary>Level 2 (the shared layout, whose enemies stand from x 30 on), past the guide.</summary>
    private PlayerController StartLevel()
    {
        // Goes through GameRun's StartLevel with its default guide step 6, so level 2 loads with
        // the guide already past.
        StartLevel(2);
        // Seeding after the level has loaded means every random draw from here on, such as a range
        // drawn at spawn, follows the same sequence in each run.
        Random.InitState(5);
        return PlayerController.curPlayer;
    }

    /// <summary>Spawns an enemy from the pool and sets it up as the level layout does.</summary>
    private static Transform Spawn(string prefab, float x, float y, Enemy_Speical_AI mode, Enemy_Speical_AI_Type type)
    {
        // The pool may hand back a copy that was despawned earlier, rather than a new one; the
        // Assert.Same checks further down rely on this.
        Transform enemy = UIManager.enemySpawnPool.Spawn(prefab, new Vector3(x, y, 0f), Quaternion.identity);
        // Init must follow Spawn on every placement, because a reused copy keeps whatever its last
        // mode and type left behind until it is set up again.
        enemy.GetComponent<EnemySpeicalAI>().Init(mode, type);
        return enemy;
    }

    /// <summary>The copies of this prefab that are out of the enemy pool now.</summary>
    private static Transform[] Out(string prefab)
    {
        SpawnPool pool = UIManager.enemySpawnPool;
        // Despawned copies stay under the pool's transform, so the name match alone would count
        // them too. IsSpawned drops them. The "(Clone)" suffix is the name Unity gives
        // instantiated copies.
        return pool.transform.Cast<Transform>().Where(t => t.name == prefab + "(Clone)" && pool.IsSpawned(t)).ToArray();
    }

    private static string HpLabel()
    {
        // Reads the HUD label registered as "mission1num"; the first test reads the hero's HP text
        // from it.
        return ((UILabel)MainGameUIManager.Instance["mission1num"].target).text;
    }

    [Fact]
    public void AGroundEnemyPatrolsSeesChasesAndHitsTheHeroThenDiesBackIntoThePoolUnderItsFire()
    {
        PlayerController hero = StartLevel();
        // Placed on the ground at x 8 in normal mode with the normal type, so its plain patrol is
        // what the first checks see.
        Transform enemy = Spawn("Enemy1", 8f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal);
        EnemyLeftOrRightFind ai = enemy.GetComponent<EnemyLeftOrRightFind>();
        EnemyAIData data = enemy.GetComponent<EnemyAIData>();
        // Spawning alone registers the enemy with LevelManager and gives it the level's HP for the
        // normal enemy kind.
        Assert.Contains(data, LevelManager.Instance.enemies);
        Assert.Equal(LevelManager.Instance.GetEnemyHp(Enemy_Type_Enum.E_Normal), data.DataHp);

        float start = enemy.position.x;
        EngineLoop.Run(1f);
        Assert.Equal(Enemy_GROUND_AI.enemy_walk_normal, ai.enemyAI);
        // The precision argument 1 compares after rounding to one decimal, so the walker must have
        // moved at least about a tenth of a unit in the second.
        Assert.NotEqual(start, enemy.position.x, 1);
        Assert.Equal(0f, enemy.position.y, 1);

        int maxHp = hero.DataHp;
        // Puts the hero 2.2 units to the left. The enemy must leave its walk state within 0.2 s,
        // then close to within its own attackDistance, then lower the hero's HP.
        hero.transform.position = enemy.position + Vector3.left * 2.2f;
        Assert.True(EngineLoop.RunUntil(() => ai.enemyAI != Enemy_GROUND_AI.enemy_walk_normal, 0.2f));
        Assert.True(EngineLoop.RunUntil(() => Mathf.Abs(enemy.position.x - hero.transform.position.x) < data.attackDistance, 2f));
        Assert.True(EngineLoop.RunUntil(() => hero.DataHp < maxHp, 4f));
        // Any hit leaves the HUD HP label different from its full-health text.
        Assert.NotEqual("当前血量100%", HpLabel());

        int hp = data.DataHp;
        // A single attack input. The enemy's HP must fall within a second, and an active
        // DamageNumber label with a positive value must appear in the UI pool.
        hero.InputAttack();
        Assert.True(EngineLoop.RunUntil(() => data.DataHp < hp, 1f));
        Assert.Contains(UIManager.uiPool.transform.Cast<Transform>(), t => t.name.StartsWith("DamageNumber") && t.gameObject.activeSelf
            && int.Parse(t.GetComponent<UILabel>().text) > 0);
        // The order is checked step by step: first isDead, then removal from the enemies list,
        // then return to the pool within 2 s as an inactive object.
        Assert.True(EngineLoop.RunUntil(() => data.isDead, 8f));
        Assert.DoesNotContain(data, LevelManager.Instance.enemies);
        Assert.True(EngineLoop.RunUntil(() => !UIManager.enemySpawnPool.IsSpawned(enemy), 2f));
        Assert.False(enemy.gameObject.activeSelf);
        // Exactly one death effect clone is live, so a single death spawns the effect once.
        Assert.Single(Out("Effect_EnemyDeath1"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AFlyerPatrolsThenFollowsTheHeroAndShootsIt()
    {
        PlayerController hero = StartLevel();
        // Placed two units up at x 8, so the flyer starts airborne.
        Transform enemy = Spawn("Enemy2", 8f, 2f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal);
        EnemyFlyFollow ai = enemy.GetComponent<EnemyFlyFollow>();
        EngineLoop.Run(0.5f);
        Assert.Equal(Enemy_AIR_AI.air_ai_patrol, ai.enemyAI);

        int maxHp = hero.DataHp;
        // The hero goes three units left of the flyer at ground level. The gap is measured here,
        // before the flyer reacts, so the later distance check shows the flyer has moved closer.
        hero.transform.position = new Vector3(enemy.position.x - 3f, 0f, 0f);
        float gap = Vector2.Distance(enemy.position, hero.transform.position);
        Assert.True(EngineLoop.RunUntil(() => ai.enemyAI == Enemy_AIR_AI.air_ai_target, 0.2f));
        // A follow bullet from the flyer must be live within 3 s, and it or the flyer must then
        // lower the hero's HP.
        Assert.True(EngineLoop.RunUntil(() => Out("EnemyBulletFollow").Length > 0, 3f));
        Assert.True(Vector2.Distance(enemy.position, hero.transform.position) < gap);
        Assert.True(EngineLoop.RunUntil(() => hero.DataHp < maxHp, 3f));

        // Killed and built again several times, the copy patrols again, here placed in trigger
        // mode, with its range drawn afresh from the view's 3.
        ai.Dead();
        // Dead does not despawn at once: the copy leaves the pool's spawned set only some time
        // later, within 4 s.
        Assert.True(EngineLoop.RunUntil(() => !UIManager.enemySpawnPool.IsSpawned(enemy), 4f));
        // Each pass spawns and despawns at once, so every Spawn can take a pooled copy and the
        // killed flyer goes through several more lives.
        for (int i = 0; i < 4; i++)
        {
            UIManager.enemySpawnPool.Despawn(Spawn("Enemy2", 20f, 2f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal));
        }
        // The fifth placement hands back the very copy killed above, now in trigger mode.
        Assert.Same(enemy, Spawn("Enemy2", 20f, 2f, Enemy_Speical_AI.Enemy_SpeicalAI_Trigger, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal));
        // The range is read right after this Init, so it is the value set up for this life rather
        // than one kept from before.
        Assert.InRange(enemy.GetComponent<EnemyAIData>().attackDistance, 3.25f, 3.5f);
        Assert.True(enemy.GetComponent<EnemySpeicalAI>().enabled);
        float x = enemy.position.x;
        EngineLoop.Run(1f);
        Assert.Equal(Enemy_AIR_AI.air_ai_patrol, ai.enemyAI);
        // With precision 2, any move of about a hundredth of a unit during the second counts as
        // patrolling.
        Assert.NotEqual(x, enemy.position.x, 2);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TheHeroStompsAGroundEnemyFlatAndEnemy10HopsOverTheHerosBullets()
    {
        PlayerController hero = StartLevel();
        // Three units right of the hero on the ground; 0.6 s lets it settle before the stomp.
        Transform enemy = Spawn("Enemy1", 3f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal);
        EnemyAIData data = enemy.GetComponent<EnemyAIData>();
        EngineLoop.Run(0.6f);
        int hp = data.DataHp;
        // Dropped 1.4 units above the enemy. Within 0.5 s the enemy must be squashed below scale 1
        // in y, have lost HP, and the hero must be moving upward.
        hero.transform.position = enemy.position + Vector3.up * 1.4f;
        Assert.True(EngineLoop.RunUntil(() => enemy.localScale.y < 1f, 0.5f));
        Assert.True(data.DataHp < hp);
        Assert.True(hero.GetComponent<Rigidbody>().velocity.y > 0f);
        // Exact equality: the squash must return to precisely 1, not close to it.
        Assert.True(EngineLoop.RunUntil(() => enemy.localScale.y == 1f, 1f));
        // Returned to the pool by hand so it cannot touch the hero during the dodge check.
        UIManager.enemySpawnPool.Despawn(enemy);

        hero.transform.position = new Vector3(0f, 0f, 0f);
        Transform dodger = Spawn("Enemy10", 4f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal);
        EngineLoop.Run(0.6f);
        hero.InputAttack();
        // After the hero's shot, Enemy10 must rise above y 0.3 within a second.
        Assert.True(EngineLoop.RunUntil(() => dodger.position.y > 0.3f, 1f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Enemy1LiesInAmbushAndRisesWhenTheHeroComesNear()
    {
        PlayerController hero = StartLevel();
        // AIType1 on Enemy1 places it hidden, at x 5.
        Transform enemy = Spawn("Enemy1", 5f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1);
        EnemyLeftOrRightFind ai = enemy.GetComponent<EnemyLeftOrRightFind>();
        // The show-up effect exists right after Spawn. It is found by its clone name while still
        // active.
        GameObject birth = GameObject.Find("Effect_Enemy1ShowUp(Clone)");
        Assert.NotNull(birth);
        EngineLoop.Run(1f);
        // One second in with the hero far off, the hidden enemy has its collider, AI component and
        // first renderer all off, and is not yet counted among the level's enemies.
        Assert.False(ai.m_Collider.enabled || ai.enabled || ai.m_EnemyAIData.skinnedMeshRenderers[0].enabled);
        Assert.DoesNotContain(ai.m_EnemyAIData, LevelManager.Instance.enemies);

        // One unit from the hidden enemy. Within 0.1 s the effect's "Suprise" child shows; within
        // 2.5 s the enemy is fully on and registered.
        hero.transform.position = new Vector3(4f, 0f, 0f);
        EngineLoop.Run(0.1f);
        Assert.True(birth.transform.Find("Suprise").gameObject.activeSelf);
        Assert.True(EngineLoop.RunUntil(() => ai.m_Collider.enabled, 2.5f));
        Assert.True(ai.enabled && ai.m_EnemyAIData.skinnedMeshRenderers[0].enabled);
        Assert.Contains(ai.m_EnemyAIData, LevelManager.Instance.enemies);
        EngineLoop.Step();
        // Unity's overloaded == reports a destroyed object as null while the C# reference remains,
        // so Assert.Null would not see the removal.
        Assert.True(birth == null);

        // One in the air drops once the hero passes below, and lands though the hero walks on.
        Transform faller = Spawn("Enemy1", 10f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal);
        EngineLoop.Run(0.2f);
        // The hero stands under the faller for only 0.1 s before moving back to the origin. The
        // faller must still reach the ground within 2 s and be visible.
        hero.transform.position = new Vector3(10f, 0f, 0f);
        EngineLoop.Run(0.1f);
        hero.transform.position = Vector3.zero;
        EngineLoop.Run(2f);
        Assert.Equal(0f, faller.position.y, 1);
        Assert.True(faller.GetComponent<EnemyAIData>().skinnedMeshRenderers[0].enabled);

        // A hidden one back in the pool unrevealed falls when next placed in the open.
        Transform hidden = Spawn("Enemy1", 20f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Trigger, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal);
        // 0.3 s is short enough that the trigger-mode copy is despawned before anything reveals
        // it. It is then placed again in normal mode one unit up.
        EngineLoop.Run(0.3f);
        UIManager.enemySpawnPool.Despawn(hidden);
        Assert.Same(hidden, Spawn("Enemy1", 20f, 1f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal));
        EngineLoop.Run(1f);
        Assert.Equal(0f, hidden.position.y, 1);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Enemy2OfTheSelfDestructKindFliesAtTheHeroAndExplodes()
    {
        PlayerController hero = StartLevel();
        int maxHp = hero.DataHp;
        // Enemy12 with AIType1, three right of the hero and 1.5 up.
        Transform enemy = Spawn("Enemy12", 3f, 1.5f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1);
        EnemyAIData data = enemy.GetComponent<EnemyAIData>();
        // Nothing here damages it, yet it leaves the pool's spawned set within 4 s. It also leaves
        // the enemies list and leaves exactly one explosion effect.
        Assert.True(EngineLoop.RunUntil(() => !UIManager.enemySpawnPool.IsSpawned(enemy), 4f));
        Assert.DoesNotContain(data, LevelManager.Instance.enemies);
        Assert.Single(Out("Effect_Explosion"));
        // The hero's HP must drop within 0.4 s of the despawn.
        Assert.True(EngineLoop.RunUntil(() => hero.DataHp < maxHp, 0.4f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Enemy3OfTheExplodingKindBlowsUpWhenKilledAndStaggersTheHero()
    {
        PlayerController hero = StartLevel();
        Transform enemy = Spawn("Enemy3", 6f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1);
        EnemyLeftOrRightFind ai = enemy.GetComponent<EnemyLeftOrRightFind>();
        EngineLoop.Run(0.6f);
        // The hero stands 0.8 units left of the enemy, inside the blast.
        hero.transform.position = enemy.position + Vector3.left * 0.8f;
        int hp = hero.DataHp;
        float x = enemy.position.x;
        // 10000 damage kills outright. The despawn and the blast are checked with no step in
        // between, so both happen inside this call.
        ai.TakeDamage(hero.gameObject, 10000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        Assert.False(UIManager.enemySpawnPool.IsSpawned(enemy));
        Transform blast = Assert.Single(Out("Effect_Enemy3Explosion"));
        // The blast is centred, to one decimal, on where the enemy stood.
        Assert.Equal(x, blast.position.x, 1);
        EngineLoop.Step();
        // One step later the hero is invincible and its HP is unchanged.
        Assert.True(hero.invincible);
        Assert.Equal(hp, hero.DataHp);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Enemy5HealsItselfTwiceWhenItsHpRunsLow()
    {
        PlayerController hero = StartLevel();
        Transform enemy = Spawn("Enemy5", 6f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1);
        EnemyLeftOrRightFind ai = enemy.GetComponent<EnemyLeftOrRightFind>();
        EnemyAIData data = ai.m_EnemyAIData;
        EngineLoop.Run(0.6f);
        // A tenth of max HP, for example 100 of 1000. The one-point hit then starts the heal, and
        // the HP left after it becomes low.
        data.DataHp = data.DataMaxHp / 10;
        ai.TakeDamage(hero.gameObject, 1, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        int low = data.DataHp;
        Assert.True(data.invincible);
        // Within 0.1 s the enemy is invincible and its animator's layer 0 is in the "defence"
        // state.
        Assert.True(EngineLoop.RunUntil(() => enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("defence"), 0.1f));
        EngineLoop.Run(1f);
        // Each heal adds DataMaxHp / 5 by integer division. With max 1000 and low L, HP is L + 200
        // after 1 s and L + 400 after a further 1.5 s, when invincibility ends.
        Assert.Equal(low + data.DataMaxHp / 5, data.DataHp);
        Assert.Single(Out("Effect_AddHp"));
        EngineLoop.Run(1.5f);
        Assert.Equal(low + data.DataMaxHp / 5 * 2, data.DataHp);
        Assert.False(data.invincible);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Enemy6SplitsIntoTwoSmallerCopiesWithLessHpAsManyTimesAsItsNameSays()
    {
        PlayerController hero = StartLevel();
        // Enemy21 carries Enemy6 with splitCount 2 and spawns at x scale 1.8.
        Transform enemy = Spawn("Enemy21", 8f, 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1);
        Enemy6 splitter = enemy.GetComponent<Enemy6>();
        // Taken before any split; every later copy is compared against it.
        int hp = splitter.enemyGroundAI.m_EnemyAIData.DataMaxHp;
        Assert.Equal(2, splitter.splitCount);
        Assert.Equal(1.8f, enemy.localScale.x, 2);
        EngineLoop.Run(0.6f);
        splitter.enemyGroundAI.TakeDamage(hero.gameObject, 10000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        // A 10000 hit kills it, and the original leaves the pool within 2 s.
        Assert.True(EngineLoop.RunUntil(() => !UIManager.enemySpawnPool.IsSpawned(enemy), 2f));

        // The dead original is no longer spawned, so Out returns only the new copies.
        Transform[] halves = Out("Enemy21");
        Assert.Equal(2, halves.Length);
        Assert.All(halves, t => Assert.Equal(1, t.GetComponent<Enemy6>().splitCount));
        // Integer division: max HP 300 gives halves of 150 and quarters of 75, each registered as
        // level enemies.
        Assert.All(halves, t => Assert.Equal(hp / 2, t.GetComponent<EnemyAIData>().DataMaxHp));
        Assert.All(halves, t => Assert.Contains(t.GetComponent<EnemyAIData>(), LevelManager.Instance.enemies));

        EngineLoop.Run(0.6f);
        halves[0].GetComponent<EnemyLeftOrRightFind>().TakeDamage(hero.gameObject, 10000, DAMAGE_TYPE_ENUM.damage_type_normal, 0);
        Assert.True(EngineLoop.RunUntil(() => !UIManager.enemySpawnPool.IsSpawned(halves[0]), 2f));
        // halves[1] is excluded, so only the two copies born from halves[0] remain. They have
        // splitCount 0 and x scale 1.1.
        Transform[] quarters = Out("Enemy21").Where(t => t != halves[1]).ToArray();
        Assert.Equal(2, quarters.Length);
        Assert.All(quarters, t => Assert.Equal(0, t.GetComponent<Enemy6>().splitCount));
        Assert.All(quarters, t => Assert.Equal(hp / 4, t.GetComponent<EnemyAIData>().DataMaxHp));
        Assert.All(quarters, t => Assert.Equal(1.1f, t.localScale.x, 2));
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>Each shooter with its special type, how far from the hero it stands, and the bullet it fires.</summary>
    private static readonly (string prefab, int type, float gap, string bullet)[] shooters =
    {
        ("Enemy1", 3, 3f, "EnemyBulletFollow"), ("Enemy1", 4, 3f, "EnemyBulletSpread1"), ("Enemy2", 3, 3f, "EnemyBulletFollow"),
        ("Enemy4", 2, 3f, "EnemyBulletStab"), ("Enemy16", 3, 3f, "EnemyBulletClaw"), ("Enemy4", 4, 4f, "EnemyBulletBubble"),
        ("Enemy15", 3, 2.5f, "EnemyBulletSpoutFlame"), ("Enemy7", 2, 4f, "EnemyBulletBubble"), ("Enemy17", 2, 1.5f, "EnemyBulletFall"),
        ("Enemy9", 0, 2f, "EnemyBulletStraight"), ("Enemy9", 2, 4f, "EnemyBulletStraight"), ("Enemy9", 3, 4f, "EnemyBulletFollow"),
        ("Enemy18", 1, 3f, "EnemyBulletStraight"), ("Enemy10", 1, 2f, "EnemyBulletSpread2"), ("Enemy10", 2, 4f, "EnemyBulletStraight"),
        ("Enemy10", 4, 4f, "EnemyBulletSpread2"), ("Enemy27", 1, 2f, "EnemyBulletStraight"),
    };

    /// <summary>
    /// One pass per row of shooters. Each row places a prefab with its special type at its gap
    /// right of the hero, then requires its bullet within 3 s and a hit on the hero within 2 s.
    /// </summary>
    [Fact]
    public void EachShooterFiresItsBulletsAndTheyHurtTheHero()
    {
        PlayerController hero = StartLevel();
        foreach ((string prefab, int type, float gap, string bullet) in shooters)
        {
            LevelManager.Instance.UnloadSpawnPool();
            // The previous pass ended with a hit. The HP check would fail while the hero stays
            // invincible after it, so the loop waits for that to wear off. The result is not
            // asserted, so a hero that is not invincible passes straight on.
            EngineLoop.RunUntil(() => !hero.invincible, 1f);
            int hp = hero.DataHp;
            // The prefab asset is inspected before spawning: flyers, which carry EnemyFlyFollow,
            // go one unit up, and ground shooters stand at y 0.
            bool flies = Resources.Load<GameObject>("New/Enemy/" + prefab).GetComponent<EnemyFlyFollow>() != null;
            Spawn(prefab, hero.transform.position.x + gap, flies ? 1f : 0f, Enemy_Speical_AI.Enemy_SpeicalAI_Normal, (Enemy_Speical_AI_Type)type);
            // Names the row in failure messages, for example "Enemy9 of type 2".
            string name = prefab + " of type " + type;
            Assert.True(EngineLoop.RunUntil(() => Out(bullet).Length > 0, 3f), name + " fires " + bullet);
            Assert.True(EngineLoop.RunUntil(() => hero.DataHp < hp, 2f), bullet + " of " + name + " hurts the hero");
        }
        Assert.Empty(EngineLoop.Errors);
    }
}
