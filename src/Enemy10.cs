/*
 * Configures a ranged ground enemy whose bullet and animator attack trigger depend on its variant.
 * Init picks the bullet, builds the trigger name, activates the trigger object and registers stats
 * with LevelManager. For non-normal variants, Update starts one endless loop that fires the attack
 * trigger. SpeicalAICallBack performs the actual shot from the muzzle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy10 : EnemySpeicalAI
{
   

    [SerializeField]
    private string attackTriggerName;

    public GameObject trigger;
    public override void Init(Enemy_Speical_AI _enemySpeicalAI,Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemyGroundAI.enemyType = Enemy_Type.enemy_type10;
        enemyGroundAI.distanceByPlayer = 5f;
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_Normal)
        {
            // Normal variants whose GameObject name contains "27" or "28" shoot straight; every
            // other normal one uses the spread bullet.
            if(name.Contains("27") || name.Contains("28"))
            {
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletStraight";
            }
            else
            {
                enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletSpread2";
            }
        }
        else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1 || enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletStraight";
        }
        else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3)
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletSpread2";
        }

        // Appends the variant's integer enum value, so a value of 2 gives "attack2". The Animator
        // needs a trigger with exactly that name.
        attackTriggerName ="attack" + (int)enemySpeicalAIType;
        trigger.SetActive(true);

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
            if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI )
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
    /// Every 3 seconds fires the variant's attack trigger when no guide runs and the player is
    /// within 5 units, turning toward the target between shots. Setting specialAI first keeps
    /// Update from starting the loop again.
    /// </summary>
    IEnumerator SpeicalAction1()
    {
        enemyGroundAI.specialAI = true;
        while (true)
        {
            if (!GameGuideManager.isGuiding && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
            {
                enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger(attackTriggerName);
            }
            yield return new WaitForSeconds(1.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Spawns the configured m_Bullet at m_Muzzle. The loop above only sets animator triggers, so
    /// no bullet exists until this is called.
    /// </summary>
    public void SpeicalAICallBack()
    {
        enemyGroundAI.m_Shoot.Shoot(enemyGroundAI.m_EnemyControll, enemyGroundAI.m_Shoot.m_Muzzle);
    }
}
