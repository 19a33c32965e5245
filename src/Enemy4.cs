/*
 * Ground enemy that is a melee walker in its normal variant and a ranged enemy on
 * enemy_walk_speical AI otherwise. Each ranged variant has its own muzzle transform and bullet.
 * Every variant builds stats and registers with LevelManager in Init. For ranged variants, Update
 * starts a single endless coroutine that fires the "attack" trigger and turns toward the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy4 : EnemySpeicalAI
{
   
    /// <summary>
    /// Muzzles for AIType1, AIType2 and AIType3, set in the inspector and copied into
    /// m_Shoot.m_Muzzle by Init.
    /// </summary>
    [SerializeField]
    private Transform shootPos1;
    [SerializeField]
    private Transform shootPos2;
    [SerializeField]
    private Transform shootPos3;

    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemyGroundAI.enemyType = Enemy_Type.enemy_type4;
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal)
        {
            enemyGroundAI.m_EnemyAIData.attackType = Enemy_AttackType_Enum.enemy_attacktype_melee;
        }
        else
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            enemyGroundAI.m_EnemyAIData.attackType = Enemy_AttackType_Enum.enemy_attacktype_remote;
            // Any other non-normal variant still becomes ranged but keeps whatever muzzle and
            // bullet m_Shoot already holds.
            if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
            {
                enemyGroundAI.m_Shoot.m_Muzzle = shootPos1;
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletStab";

            }
            else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
            {
                enemyGroundAI.m_Shoot.m_Muzzle = shootPos2;
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletClaw";
            }
            else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3)
            {
                enemyGroundAI.m_Shoot.m_Muzzle = shootPos3;
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletBubble";
            }

            // All ranged variants engage within 5 units; the normal variant keeps the base
            // distance.
            enemyGroundAI.distanceByPlayer = 5f;
        }
        
            // All variants, melee or ranged, take attack and HP from the level table for this
            // enemy index and join LevelManager.enemies.
            int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
            int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
            enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, hp, 0, 0));

            LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);

    }
    protected override void Update()
    {
        base.Update();
        if (enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal)
        {
            if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
            {
                SpeicalAI1();
            }
        }
    }
    
    public override void SpeicalAI1()
    {
        StartCoroutine(SpeicalAction1());
    }
    /// <summary>
    /// Runs a 3-second cycle: fire "attack" only when no guide runs and the player is in range,
    /// then turn toward the target halfway through. Setting specialAI first stops Update from
    /// launching it again.
    /// </summary>
    IEnumerator SpeicalAction1()
    {
        enemyGroundAI.specialAI = true;
        while (true)
        {
            if (!GameGuideManager.isGuiding && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
            {
                enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("attack");
            }
            yield return new WaitForSeconds(1.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(1.5f);
        }
    }
}
