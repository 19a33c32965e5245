/*
 * Configures an enemy_type9 enemy as either a ground or a flying unit and, for ground units, runs
 * one of two attack loops chosen by the AI type. For ground units, Init picks the bullet name and
 * trigger radius per type and registers the stats with LevelManager; flying units only get their
 * type set. Update does nothing until LevelManager.gameIsBegin is true, then starts the AIType1 or
 * AIType2 loop once the player is within range. Each loop sets specialAI so it starts only once,
 * plays the particle system and fires its animation trigger every 3 seconds. The shots come from
 * the matching callbacks, at shootPos1 or shootPos2.
 */
using System.Collections;
using UnityEngine;

public class Enemy9 : EnemySpeicalAI
{
    [SerializeField]
    private ParticleSystem par;

    [SerializeField]
    private Transform shootPos1;

    [SerializeField]
    private Transform shootPos2;

    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        if (enemyGroundAI != null)
        {
            enemyGroundAI.enemyType = Enemy_Type.enemy_type9;
            // Any type other than the enum's zero value gets special walking and a 7f radius. The
            // zero value keeps its default AI, with straight bullets and a 5f radius.
            if (enemySpeicalAIType != 0)
            {
                enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
                // The straight bullet is set first; for AIType2 it is overwritten two lines later
                // with the following bullet, and the "lying" trigger is also fired.
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletStraight";
                if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
                {
                    enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("lying");
                    enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletFollow";
                }
                enemyGroundAI.distanceByPlayer = 7f;
            }
            else
            {
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletStraight";
                enemyGroundAI.distanceByPlayer = 5f;
            }
            // The stats are built and registered only on the ground branch.
            int enemyAttack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
            int enemyHp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
            enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(enemyAttack, 0, enemyHp, 0, 0));
            LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);
        }
        else
        {
            // The flying branch sets only the enemy type: it builds no stats and adds nothing to
            // LevelManager.enemies.
            enemyFlyAI.enemyType = Enemy_Type.enemy_type9;
        }
    }

    protected override void Update()
    {
        // Returning before base.Update means the base per-frame logic also waits until the game
        // has begun.
        if (!LevelManager.gameIsBegin)
        {
            return;
        }
        base.Update();
        // An object whose name contains "18" never starts either loop. Otherwise the type picks
        // the loop, and the distance and specialAI checks stop it from starting twice.
        if (!base.name.Contains("18") && enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
            {
                SpeicalAI1();
            }
        }
        else if (!base.name.Contains("18") && enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
        {
            SpeicalAI2();
        }
    }

    public override void SpeicalAI1()
    {
        StartCoroutine(SpeicalAction1());
    }

    private IEnumerator SpeicalAction1()
    {
        enemyGroundAI.specialAI = true;
        // The particle system is started once, when the loop begins, and is not stopped in this
        // class.
        par.Play();
        while (true)
        {
            if (!GameGuideManager.isGuiding && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
            {
                enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("attack1");
            }
            // One cycle takes 1.5 + 1.5 = 3 seconds. The trigger is skipped while a guide is
            // showing or the player is out of range.
            yield return new WaitForSeconds(1.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(1.5f);
        }
    }

    public void SpeicalAI1CallBack()
    {
        // Shoots with whichever bullet name Init placed in m_Shoot.m_Bullet.
        enemyGroundAI.m_Shoot.Shoot(enemyGroundAI.m_EnemyControll, shootPos1);
    }

    public override void SpeicalAI2()
    {
        StartCoroutine(SpeicalAction2());
    }

    private IEnumerator SpeicalAction2()
    {
        enemyGroundAI.specialAI = true;
        par.Play();
        while (true)
        {
            if (!GameGuideManager.isGuiding && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
            {
                // Same loop as SpeicalAction1, except that it fires "attack2".
                enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("attack2");
            }
            yield return new WaitForSeconds(1.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(1.5f);
        }
    }

    public void SpeicalAI2CallBack()
    {
        // shootPos2 is used as the launch point for the AIType2 attack.
        enemyGroundAI.m_Shoot.Shoot(enemyGroundAI.m_EnemyControll, shootPos2);
    }
}
